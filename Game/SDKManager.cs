/// <summary>
/// The platform SDK the screens reach for ads, sign-in, the leaderboard, the pause and the exit
/// (sdkInstance: the channel SDK of this build).
/// </summary>
public class SDKManager
{
	static SDKManager s_instance;

	public static SDKManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new SDKManager();
			}
			return s_instance;
		}
	}

	public ChannelSDK sdkInstance = new ChannelSDK();
}
