/// <summary>Raised by RoleModelManager when a role's model has been downloaded (roleId: its item id).</summary>
public class OnRoleModelDownloadedEvent : GameEvent
{
	public const string EVENT_TYPE = "OnRoleModelDownloadedEvent";
	public int roleId;

	public OnRoleModelDownloadedEvent(int roleId)
		: base(EVENT_TYPE)
	{
		this.roleId = roleId;
	}
}
