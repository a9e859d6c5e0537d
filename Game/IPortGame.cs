/// <summary>
/// The game-side port: the type of PortMgr.portGame. No caller uses a member yet.
/// </summary>
public interface IPortGame
{
}
