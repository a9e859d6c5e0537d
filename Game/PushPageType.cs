/// <summary>
/// The kind of page PushUI shows: an offer after a run (or before one), or the revive page when the
/// player dies, which the runner asks for as GameFail.
/// </summary>
public enum PushPageType
{
	Normal,
	Resurrect,
	GameFail = Resurrect,
}
