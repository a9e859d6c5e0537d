/*
 * Serializable holder classes that group the label, sprite and GameObject references of a guessing
 * screen so the Unity Inspector can fill them in as nested, foldable fields. They carry no logic
 * and no state beyond those references. Several panels are built by nesting one holder inside
 * another.
 */
using UnityEngine;
using System;

/// <summary>
/// Unity saves and shows a nested plain class field only when the class has this attribute; without
/// it, every reference assigned in the Inspector would be dropped.
/// </summary>
[System.Serializable]
public class GuessRefreshLine
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;
}
/// <summary>
/// Has the same two fields as GuessRefreshLine and GuessDaiBiInfo, but as a separate type it cannot
/// be assigned where either of those is expected.
/// </summary>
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

/// <summary>
/// Built from other holder classes, so each nested type must also stay Serializable for its fields
/// to persist.
/// </summary>
[System.Serializable]
public class GuessAlertPanel
{
    public GameObject AlertPanelObj;
    public AlertPanel_FirstLine FirstLine;
    public AlertPanel_HintLine HintLine;
    /// <summary>
    /// A bare GameObject, unlike the lose line below, which wraps its root object together with a
    /// label and a sprite.
    /// </summary>
    public GameObject SecondLine_Exit;
    public AlertPanel_SecondLine_Lose SecondLine_Lose;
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
public class GuessRewardInfo {
    public UISprite RewardItem;
    public UILabel RewardName;
    public UILabel NumLabel;
}

[System.Serializable]
public class GuessTopInfo {
    /// <summary>
    /// Two entries of the same shape, so the same code can fill either one.
    /// </summary>
    public GuessDaiBiInfo daibiInfo_1;
    public GuessDaiBiInfo daibiInfo_2;
}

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
