/*
 * Groups of UI widget references, each a plain serializable class so its labels, sprites and
 * objects can be assigned in the Unity inspector; they hold no logic and no state beyond those
 * references.
 */
using UnityEngine;

/// <summary>
/// Without this attribute Unity does not serialize these fields, so the inspector could not assign
/// them.
/// </summary>
[System.Serializable]
public class GuessRefreshLine
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;
}
[System.Serializable]
public class GuessCostInfo
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;
}
[System.Serializable]
public class GuessWinPanel
{
    public GameObject BigWinPanelObj;
    public UISprite RewardItem_sprite;
    public UILabel RewardItemName;
}
[System.Serializable]
public class AlertPanel_HintLine
{
    public UILabel NotSaveLabel;
    public UILabel SaveLabel;
}
[System.Serializable]
public class AlertPanel_FirstLine
{
    public UILabel NeedStarNum;
    public UILabel RewardItemName;
}
[System.Serializable]
public class AlertPanel_SecondLine_Lose
{
    public GameObject SecondLine_LoseObj;
    public UILabel ContinueNum;
    public UISprite daibi_Sprite;
}
[System.Serializable]
public class BigOrSmallButton
{
    public GameObject ButtonObj;
    public UISprite MainSprite;
    public UISprite EdgeSprite;
}
[System.Serializable]
public class GuessRewardInfo
{
    public UISprite RewardItem;
    public UILabel  RewardName;
	public UILabel NumLabel;
}
/// <summary>
/// Same two fields as GuessRefreshLine and GuessCostInfo, kept as its own type.
/// </summary>
[System.Serializable]
public class GuessDaiBiInfo
{
	public UILabel daibi_num;
	public UISprite daibi_sprite;
}
[System.Serializable]
public class GuessBroadCastPanel
{
    public GameObject BroadCastPanelObj;
    public UILabel showInfo;
}


