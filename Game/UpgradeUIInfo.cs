using UnityEngine;
using System;
using System.Collections.Generic;

//升级界面基础信息
[System.Serializable]
public class UpgradeUITopInfo {
	public UILabel labCoin;					//花费的金币
	public UILabel labDiamond;				//花费的钻石
}

//升级界面能力信息
[System.Serializable]
public class UpgradeUILevelInfo {
	public GameObject rlContent;			//能力展示信息
	public List<UISprite> spBloods;			//血量图片列表
	public UISprite spGrade;				//等级品质图片
	public List<UISprite> spStars;			//星级
}

//购买按钮上的信息
[System.Serializable]
public class UpgradeUIPayButtonInfo {
	public GameObject rlContent;			//按钮内容容器
	public GameObject rlPay1;				//方法1
	public UILabel labPrice;				//方法1价钱
	public UISprite spCurrencyLogo;			
	public UILabel labNote;					//文本描述
	public UILabel labMoney;				//人民币价格
	public GameObject rlNums;			
	public UILabel labNum;					//需要的道具数量
	public GameObject rlPay2;				//方法2
	public UILabel labPay2Price;			//方法2价钱
	public UISprite spPay2Logo;				//货币Logo
}

//升级界面主体信息
[System.Serializable]
public class UpgradeUIPropertyInfo {
	/// <summary>
	/// The same level layout is used twice, for before and after the upgrade.
	/// </summary>
	public UpgradeUILevelInfo rlBefore;
	public UpgradeUILevelInfo rlAfter;
	public UpgradeUIPayButtonInfo mPayInfo;	//付费按钮信息
	/// <summary>
	/// Pay-button content, with two payment methods: rlPay1 with price and note, rlPay2 with its
	/// own price and currency logo.
	/// </summary>
	public GameObject rlButtonContent;		//关闭投放界面按钮容器
	public GameObject stampPic;				//满级状态标签
	public UILabel labName;					//名称
	public UILabel labDesc;					//简略介绍
}
