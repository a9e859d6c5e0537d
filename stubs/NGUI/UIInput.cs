// Stand-in for the NGUI plug-in: UIInput (a text field: value, default text, label, onChange and onSubmit).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>A text field. The value shows on the label (the default text when empty); changing it
/// runs onChange, Submit runs onSubmit, both with <see cref="current"/> set.</summary>
public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>The input whose delegates are running.</summary>
    public static UIInput current;
    /// <summary>The input that has the keyboard.</summary>
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public string savedAs;
    /// <summary>
    /// These three colours are stored but never drawn in this stub, unlike NGUI, which applies them
    /// to the label, the caret and the highlighted selection while the field is selected.
    /// </summary>
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 223f / 255f, 141f / 255f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    [SerializeField] protected string mValue = "";
    [System.NonSerialized] protected string mDefaultText;

    /// <summary>Shown on the label while the value is empty (the label's own text by default).</summary>
    public string defaultText
    {
        get { CacheDefaultText(); return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    /// <summary>Old name of <see cref="value"/>.</summary>
    public string text { get { return value; } set { this.value = value; } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (selection == this) UICamera.selectedObject = null;
        }
    }

    public bool selected { get { return isSelected; } set { isSelected = value; } }

    void CacheDefaultText() { if (mDefaultText == null) mDefaultText = label != null ? label.text : ""; }

    protected virtual void Start()
    {
        CacheDefaultText();
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) Set(PlayerPrefs.GetString(savedAs), false);
        else UpdateLabel();
    }

    protected void Set(string val, bool notify)
    {
        CacheDefaultText();
        val = Validate(val ?? "");
        if (mValue == val) { UpdateLabel(); return; }
        mValue = val;
        UpdateLabel();
        if (notify) ExecuteOnChange();
    }

    /// <summary>The text with characters the validation, onValidate and characterLimit refuse removed.</summary>
    public string Validate(string val)
    {
        var sb = new StringBuilder();
        foreach (char ch in val)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, ch) : Validate(sb.ToString(), sb.Length, ch);
            if (c != 0) sb.Append(c);
        }
        return sb.ToString();
    }

    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-"))) return ch;
                return (char)0;
            case Validation.Float:
                if (char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) || (ch == '.' && !text.Contains("."))) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                return char.IsLetterOrDigit(ch) && ch < 128 ? char.ToLowerInvariant(ch) : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch)) return pos == 0 || text[pos - 1] == ' ' ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                return ch == ' ' && pos > 0 && text[pos - 1] != ' ' ? ch : (char)0;
            default:
                return ch;
        }
    }

    /// <summary>Shows the value (or the default text) on the label.</summary>
    public void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = mDefaultText ?? label.text;
        else if (inputType == InputType.Password) label.text = new string('*', mValue.Length);
        else label.text = mValue;
    }

    protected void ExecuteOnChange()
    {
        if (!EventDelegate.IsValid(onChange)) return;
        UIInput prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }

    /// <summary>Saves the value (when savedAs names a key) and runs onSubmit.</summary>
    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        SaveValue();
        UIInput prev = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = prev; }
    }

    public void SaveValue()
    {
        if (string.IsNullOrEmpty(savedAs)) return;
        if (string.IsNullOrEmpty(mValue)) PlayerPrefs.DeleteKey(savedAs);
        else PlayerPrefs.SetString(savedAs, mValue);
    }

    public void LoadValue()
    {
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs);
    }

    public void RemoveFocus() { isSelected = false; }

    /// <summary>
    /// Selecting the field only records it as the selection in this stub; no keyboard, caret or
    /// typing follows, unlike NGUI, where a selected input takes the player's keystrokes and edits
    /// its value.
    /// </summary>
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }
}
