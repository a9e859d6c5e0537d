/// <summary>
/// The leaderboard: the board as the vendor's server last sent it (rankUsersInfo, with when the
/// period ends), and the player's own entry, whose score is the player's best (saved with the best
/// distance). The board comes from the server, which this build has no network to reach: a fetch
/// keeps the board it has (none) and refreshes the player's entry.
/// </summary>
public class RankManager
{
	const string BEST_SCORE = "rank_best_score";
	const string BEST_DISTANCE = "rank_best_distance";

	static RankManager s_instance;

	public static RankManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new RankManager();
			return s_instance;
		}
	}

	public AldeniaUserInfo[] rankUsersInfo;
	public AldeniaUserInfo mUserInfo = new AldeniaUserInfo();
	public string overTime = "";

	RankManager()
	{
		mUserInfo.score = PlayerUtils.GetInt(BEST_SCORE, 0);
	}

	/// <summary>Keeps the run's score so far when the player dies (the revive page may end the run).</summary>
	public void HandlePlayerScoreOnDie()
	{
		HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
	}

	/// <summary>Keeps the score when it beats the player's best.</summary>
	public void HandlePlayerScoreOnGameOver(int score)
	{
		if (score <= mUserInfo.score)
			return;
		mUserInfo.score = score;
		PlayerUtils.Save(BEST_SCORE, score);
	}

	/// <summary>Keeps the distance when it beats the player's best.</summary>
	public void SaveDistance(int distance)
	{
		if (distance > PlayerUtils.GetInt(BEST_DISTANCE, 0))
			PlayerUtils.Save(BEST_DISTANCE, distance);
	}

	/// <summary>Fetches the board (see the class notes) and calls back when it is in.</summary>
	public void GetGameRank(CallBack_Void callback)
	{
		mUserInfo.score = PlayerUtils.GetInt(BEST_SCORE, 0);
		if (callback != null)
			callback();
	}
}
