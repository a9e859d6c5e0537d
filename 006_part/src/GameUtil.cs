/// <summary>
/// Small helpers the screens share: whether the player opens a page for the first time.
/// </summary>
public class GameUtil
{
    public static bool isFirstEnterPage(string page)
    {
        return PlayerUtils.GetInt("first_enter_page_" + page, 0) == 0;
    }

    public static void SaveEnterPage(string page)
    {
        PlayerUtils.Save("first_enter_page_" + page, 1);
    }
}
