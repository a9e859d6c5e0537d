/*
 * Copies one LevelGiftItem's count, sprite, reward count and name into the bound widgets.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelGiftUIItem
{
    public UILabel labCount;
    public UISprite spLogo;
    public UILabel labRewardCount;
    public UILabel labShownName;

    public void Bind(LevelGiftItem item)
    {
        labCount.text = item.count.ToString();
        spLogo.spriteName = item.spriteName;
        labRewardCount.text = item.rewardCount.ToString();
        labShownName.text = item.showName;
        // The sprite is first reset to its native pixel size, then its parent is scaled by
        // item.size, so a size of 2 doubles it.
        spLogo.MakePixelPerfect();
        spLogo.transform.parent.localScale = Vector3.one * item.size;
    }
}
