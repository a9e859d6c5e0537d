/*
 * A game event that carries the current mail count, tagged with the same string as EVT_TAG.
 */
using LitJson;

public class OnMailCountChangeEvent : GameEvent
{
	public const string EVT_TAG = "OnMailCountChangeEvent";

	public int curCount = -1;

	public OnMailCountChangeEvent(int count)
		: base("OnMailCountChangeEvent")
	{
		curCount = count;
	}
}
