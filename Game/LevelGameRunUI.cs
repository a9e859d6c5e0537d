using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level HUD's widgets (UI_ModelLevelGamePanel.mUI), in three groups: the countdown and fail
/// banner on top, the goal with its progress bar and stars, and the time row with its own bar.
/// </summary>
[Serializable]
public class LevelGameRunUI
{
    public LevelGameTopUI mTop;
    public LevelGameTopProgressUI mTopProgress;
    public LevelGameProgressUI mProgress;
}

/// <summary>The last seconds' countdown (digit sprites jf0..jf11) and the fail banner.</summary>
[Serializable]
public class LevelGameTopUI
{
    public GameObject rlContent;
    public GameObject rlTime;
    public GameObject rlFail;
    public LTAnimation anima;
    public LTAnimation failedAnima;
    public List<UISprite> spNums;
}

/// <summary>
/// The goal: its text, the progress label and bar, the three stars above it and those along it,
/// and the goal icon that flies from the screen's centre to the bar.
/// </summary>
[Serializable]
public class LevelGameTopProgressUI
{
    public UILabel labTarget;
    public UILabel labProgress;
    public GameObject rlTopInfo;
    public GameObject rlLeftInfo;
    public GameObject rlCenterInfo;
    public GameObject rlLogo;
    public UISlider mSlider;
    public float sliderHeight;
    public List<UISprite> spStars;
    public List<UISprite> spStarsAtProgress;
    public UISprite spTargetLogo;
    public UISprite spLogo;
    public UISprite spFloatStar;
    public GameObject starEffect;
    public GameObject testObj;
    public int tarAniCount;
    public List<LTAnimation> anis;
    public Transform tranCache;
    public Transform tranTargetLogoContainer;
}

/// <summary>The time (or distance) row: goal, time left, its bar and the stars won.</summary>
[Serializable]
public class LevelGameProgressUI
{
    public UILabel labTarget;
    public UILabel labTimeMsg;
    public UILabel labTimeType;
    public GameObject rlProgress;
    public GameObject rlTime;
    public UISlider slider;
    public UISprite spTimeProgress;
    public List<LevelProgressStar> stars;
}

/// <summary>A star of the time row: lit once won.</summary>
public class LevelProgressStar : MonoBehaviour
{
    public UISprite spStar;

    public void setStatue(bool isGet, int index)
    {
        spStar.spriteName = (isGet ? "ye_light_" : "ye_dark_") + 1;
    }
}
