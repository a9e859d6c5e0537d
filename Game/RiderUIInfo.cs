/*
 * Serializable holder for inspector-assigned rider panel widgets: quick-upgrade and equip buttons,
 * state overlays, a two-button position, and status and description elements.
 */
using UnityEngine;
[System.Serializable]
public class RiderUIInfo
{



	public UIButton btnQuickUpgrade;

    public GameObject rlMax;
	public GameObject rlOpenEgg;
	public GameObject rlGift;

	public GameObject rlFinger;
	public GameObject rlFingerMax;
	//显示两个按钮的位置
	public Vector3 btnPositionAtTwo;

    public GameObject btnEquip;

    public UILabel labStatue;
    public UISprite spStatue;
    public UILabel labDesc;
}
