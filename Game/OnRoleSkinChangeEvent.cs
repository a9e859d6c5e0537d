/// <summary>Raised under "OnRoleSkinChangeEvent" when a role's selected skin changes (RoleAttr.SelectedSkin).</summary>
public class OnRoleSkinChangeEvent : GameEvent
{
	public const string EVENT_TYPE = "OnRoleSkinChangeEvent";
	public int roleId;
	public int preSkin;
	public int curSkin;

	public OnRoleSkinChangeEvent(int roleId, int preSkin, int curSkin)
		: base(EVENT_TYPE)
	{
		this.roleId = roleId;
		this.preSkin = preSkin;
		this.curSkin = curSkin;
	}
}
