/// <summary>
/// The sound port: the type of PortMgr.portSound. No caller uses a member yet.
/// </summary>
public interface IPortSound
{
}
