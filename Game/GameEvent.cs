/// <summary>
/// Base class of the game's events. Each event carries the tag it is dispatched under
/// (GameEventDispatcher routes by it); subclasses pass their tag to the constructor and add the
/// fields their listeners read.
/// </summary>
public class GameEvent
{
	/// <summary>The name listeners registered with GameEventDispatcher.addListener.</summary>
	public readonly string tag;

	public GameEvent(string tag)
	{
		this.tag = tag;
	}

	public override string ToString()
	{
		return GetType().Name + "(" + tag + ")";
	}
}
