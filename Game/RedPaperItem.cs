/// <summary>
/// Config row of reward ID, amount, goal and pay ID; init is empty.
/// </summary>
public class RedPaperItem
{
    public int ID = 1;
    public int rewardID = 1;
    public int rewardNumber = 1;
    public int goal = 1;
    public int payID = 0;

    public void init()
    {

    }
}
