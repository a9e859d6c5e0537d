/// <summary>
/// Whether the road the player is on lets a mount be ridden (its obstacle group's canUseDriver):
/// sent when the player enters a segment; the run screen shows or hides the skill button.
/// </summary>
public class GroundDriverEvent : GameEvent
{
	public const string EVT_TAG = "GROUND_DRIVER_EVNET";
	public bool isCanUseDriver;

	public GroundDriverEvent(bool isCanUseDriver) : base(EVT_TAG)
	{
		this.isCanUseDriver = isCanUseDriver;
	}
}
