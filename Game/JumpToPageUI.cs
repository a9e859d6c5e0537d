/// <summary>
/// The page that offers a jump from the role screen to another screen: how many times it has been
/// shown, which caps MainUI's offers (DataController.GetJumpPageShowTimes).
/// </summary>
public class JumpToPageUI
{
	public static int jumpCount = 0;
}
