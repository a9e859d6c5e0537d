/// <summary>Why UIInf.showNotePanel shows a notice (no network, ...). No caller names one yet.</summary>
public enum NOTE_REASON
{
	NONE = 0,
}
