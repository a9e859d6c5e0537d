/// <summary>
/// When a map page plays its opening animation: once, always, or at random after the first time.
/// </summary>
public enum PlayAnimaType
{
    一次,
    总是,
    随机,
}
