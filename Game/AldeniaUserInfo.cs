/// <summary>
/// A player on the vendor's leaderboard (RankManager): rank, score and nickname.
/// </summary>
public class AldeniaUserInfo
{
	public int rank;
	public int score;
	public string nickName = "";
}
