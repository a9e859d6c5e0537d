/// <summary>The saved state of a balloon package's button (CallsManager.getBollonProgress).</summary>
public enum packageButtonType
{
	Close = 0,
	Open = 1,
}
