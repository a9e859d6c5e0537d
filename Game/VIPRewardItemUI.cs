/*
 * Shows one reward's sprite and its count after an x, with the sprite sized to its pixels.
 */
using UnityEngine;

public class VIPRewardItemUI : MonoBehaviour
{
    public UILabel labNum;
    public UISprite spLogo;
    public void BindData(Item item)
    {
        spLogo.spriteName = item.spriteName;
        labNum.text = "x" + item.Count;

        spLogo.MakePixelPerfect();
    }
}
