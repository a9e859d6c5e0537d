/// <summary>Who asks UIInf.showNotePanel for a notice. No caller names one yet.</summary>
public enum NOTE_FROM
{
	NONE = 0,
}
