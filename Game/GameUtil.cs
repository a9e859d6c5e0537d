using UnityEngine;

/// <summary>
/// Small helpers the screens share: whether the player opens a page for the first time; a model
/// moved to a layer with all its children.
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

    public static void SetGameObjectLayer(GameObject go, int layer)
    {
        NGUITools.SetLayer(go, layer);
    }
}
