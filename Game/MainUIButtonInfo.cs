using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The role screen's (MainUI) buttons: the row of role dots, the pay button's layouts (one price,
/// a second fragment price, the upgrade caption with the levels left), the download mark and the
/// screen's other buttons.
/// </summary>
[Serializable]
public class MainUIButtonInfo
{
	public List<UISprite> nodes = new List<UISprite>();

	public GameObject rlPay1;
	public UILabel labNote;
	public UISprite spCurrencyLogo;
	public UILabel labPrice;
	public UILabel labMoney;
	public GameObject rlPay2;
	public UILabel labPay2Price;
	public UISprite spPay2Logo;
	public GameObject rlPayUpgrade;
	public UILabel labUpgrade;
	public GameObject rlNums;
	public UILabel labNum;
	public GameObject rlDownload;

	public UILabel labDebugPetUnlockNum;
	public UILabel labSkinUnlockNum;
	public UIButton btnDebugPet;
	public UIButton btnDebugSkin;
	public UIButton btnSkin;
	public UIButton btnPet;
	public UIButton btnUpgrade;
	public UIButton btnPK;
	public UIButton btnStartGame;
}
