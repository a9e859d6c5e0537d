using UnityEngine;

/// <summary>
/// What the SDK side (AldeniaManager) may ask of the game's UI: a notice, an alert tip, opening a
/// panel, finding a panel. The game registers its implementation (DataController); until then
/// EmptyGameDataInf answers.
/// </summary>
public interface UIInf
{
	/// <summary>Shows the notice for `reason`, asked for by `from`, with optional data for its text.</summary>
	void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "");

	/// <summary>Shows a short message (UIManager.showAlertTip).</summary>
	void ShowAlertTip(string message);

	/// <summary>Opens the panel at that depth (UIManager.ShowPanel).</summary>
	void ShowPanel(string panelName, int depth = 0);

	/// <summary>The panel with that name, or null (UIManager.GetPanel).</summary>
	GameObject getPanel(string panelName);
}
