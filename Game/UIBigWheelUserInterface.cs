/// <summary>
/// The screen a prize wheel is opened from, passed to UIBigWheelManager.init as the competition
/// version whose wheel tiers it shows (SelectModelUI passes 2 for the standby screen, UICalls and
/// the Test panel 1).
/// </summary>
public enum UIBigWheelUserInterface
{
	MainGame = 1,
}
