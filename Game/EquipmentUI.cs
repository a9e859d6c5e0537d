/*
 * Drives the equipment detail panel. For the selected equipment ID it shows buy or upgrade
 * details, prices, upgrade progress, stars, page dots and the 3D model, and it routes the buy,
 * upgrade and one-key buttons to EquipmentUpgradeManager.dealPay. Paging runs over IDs from 850
 * upward. Unless isZXJPackage is true, it also includes one extra treasure page past the last
 * equipment that offers a gift instead. showPage is the single refresh entry, and Show, paging,
 * upgrade events and the gift callback all end there. While enabled, the panel listens for upgrade
 * and coin/diamond count events so the display follows purchases that complete later.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentUI : MonoBehaviour {
	public const string Name = "EquipmentUI";

	/// <summary>
	/// Set in Awake; Show uses it, so the panel must have awoken before Show is called.
	/// </summary>
	public static EquipmentUI instance;
	public UISprite m_gradeSprite;

	public UILabel m_buyInfoName;
	public UILabel m_buyInfo;
	public GameObject m_buyObject;
	public GameObject m_upgradeObject;

	public List<UISprite> m_slidingPoint;
	public List<UILabel> m_upgradeInfo;
	public List<UISprite> m_payKind;
	public List<UILabel> m_payCost;
	public List<UISprite> m_starList;

	public UILabel m_equipmentName;
	public UILabel m_equipmentInfo;
	public UILabel m_equipmentSkillName;
	public UILabel m_equipmentSkillInfo;
	public UIButton m_buttonDownload;

	public UILabel m_coinNumber;
	public UILabel m_diamondNumber;

	public List<UISprite> m_bloods;

	public GameObject m_objectNextLevel;
	public TweenScale m_tweenMaxLevel;

	public GameObject m_objectTopInfo;

	public List<UIButton> m_buttonUpgrade;

	public UISprite m_spriteSkill;

	public UISlider m_sliderUpgradeProgress;
	public UILabel m_labelUpgradeProgress;

	public GameObject m_objectGift;
	public UIButton m_buttonBuy;

	/// <summary>
	/// True while the extra treasure page is shown; pay, item, download and progress refreshes are
	/// skipped then.
	/// </summary>
	private bool m_isTreasure = false;
	
	public void BackToRolePage () {
		UIManager.instance.HidePanel (Name, false);
		GameObject.Find ("Start").SendMessage ("cameraBackFromRole");
	}

	public void Awake () {
		instance = this;
	}

	public void OnDisable () {
		// Paired with OnEnable so the panel only reacts to events while it is active.
		GameEventDispatcher.removeListener ("ItemUpgradeEvent", onLevelEvent);
		GameEventDispatcher.removeListener ("ItemCountChangeEvent", onCountEvent);
	}

	public void OnEnable () {
		GameEventDispatcher.addListener ("ItemUpgradeEvent", onLevelEvent);
		GameEventDispatcher.addListener ("ItemCountChangeEvent", onCountEvent);
	}

	private void onLevelEvent (object sender, GameEvent evt) {
		ItemUpgradeEvent a = (ItemUpgradeEvent)evt;
		Item item = ItemManager.instance.GetItem (a.itemId);
		// Any equipment upgrade redraws the current page with the upgrade effect, not only an
		// upgrade of the shown item.
		if (item.tag.Equals ("equipment")) {
			showPage (m_item.itemId, true);
		}
	}

	private void onCountEvent (object sender, GameEvent evt) {
		ItemCountChangeEvent a = (ItemCountChangeEvent)evt;
		if (a.itemId == ItemID.DIAMOND || a.itemId == ItemID.COIN) {
			refreshCoinAndDiamond();
		}
	}

	private int m_equipmentCount;
	/// <summary>
	/// Always leaves the treasure page before showing the given item.
	/// </summary>
	public static void Show (int itemId, bool isEffect = false, int depth = 0) {
		Debug.Log("Upgrade UI Show");
		UIManager.instance.ShowPanel (Name, depth);
		instance.m_isTreasure = false;
		instance.showPage (itemId, isEffect);
	}

	private Item m_item;
	private int m_currentEquipmentID;

	public void showPage (int itemID, bool isEffect = false) {
		m_currentEquipmentID = itemID;
		m_item = ItemManager.instance.GetItem (m_currentEquipmentID);
		
		refreshInfo ();
		// The dots are rebuilt 0.1 seconds later through Invoke rather than in this call.
		Invoke ("refreshSlidingPoint", 0.1f);
		if (!m_isTreasure) {
			refreshPayInfo ();
			refreshItemInfo ();
			refreshDownLoad ();
			refreshUpgradeProgress();
		}

		m_objectTopInfo.SetActive (!m_isTreasure);

		refreshCoinAndDiamond ();
		this.refreshModel ();

		if (isEffect) {
			StartSceneCtrl.instance.PlayEquipmentUpgradeEffect();
		}
	}

	private void refreshUpgradeProgress () {
		// Progress is shown only below level 5, counted as the stored upgrade count minus one over
		// upgradeCounts[Level - 1]. For Level 2, a stored count of 3 and upgradeCounts[1] = 4, the
		// slider reads 0.5 and the label reads "2/4".
		if (m_item.Level < 5) {
			m_labelUpgradeProgress.gameObject.SetActive (true);
			m_sliderUpgradeProgress.gameObject.SetActive (true);
			Equipment equip =EquipmentManage.instance.getEquipment (m_item.itemId);
			int upgradeCount = (EquipmentManage.instance.getEquipmentUpgradeCount (m_item.itemId)-1);
			m_sliderUpgradeProgress.value = 1f*upgradeCount/equip.upgradeCounts[m_item.Level-1];
			// The fill is hidden at zero progress and switched back on in the max-level branch.
			m_sliderUpgradeProgress.foregroundWidget.gameObject.SetActive(upgradeCount == 0 ? false : true);
			m_labelUpgradeProgress.text = upgradeCount+"/"+equip.upgradeCounts[m_item.Level-1];
		} else {
			m_sliderUpgradeProgress.foregroundWidget.gameObject.SetActive(true);
			m_labelUpgradeProgress.gameObject.SetActive (false);
			m_sliderUpgradeProgress.gameObject.SetActive (false);
		}
	}

	private void refreshBloods () {
		Item item = ItemManager.instance.GetItem (m_currentEquipmentID);
		for (int i = 0; i < m_bloods.Count; i++) {
			m_bloods[i].spriteName = i < item.Level ? "blood_light" : "blood_dark";
		}
	}

	private void refreshModel () {	
		// Unlike the static overload, this one also places the gift object when the treasure page
		// has no model.
		if(EquipmentModelManager.instance.HasEquipmentModel(m_currentEquipmentID)){
			StartSceneCtrl.instance.addEquipmentToPos (m_currentEquipmentID);
		} else {
			StartSceneCtrl.instance.DestroyEquipmentObj(m_currentEquipmentID);
			if(m_isTreasure){
				StartSceneCtrl.instance.addEquipmentGiftTopos();
			}

		}
	}

	public static void refreshModel (int equipmentID) {	
		if(EquipmentModelManager.instance.HasEquipmentModel(equipmentID)){
			StartSceneCtrl.instance.addEquipmentToPos (equipmentID);
		} else {
			StartSceneCtrl.instance.DestroyEquipmentObj(equipmentID);
		}
	}

	private void refreshDownLoad () {
		// The download button appears only while no model is loaded for the current ID.
		m_buttonDownload.gameObject.SetActive (!EquipmentModelManager.instance.HasEquipmentModel (m_currentEquipmentID));
	}

	public void refreshCoinAndDiamond () {
		m_diamondNumber.text = ItemManager.instance.GetItem (ItemID.DIAMOND).Count.ToString ();
		m_coinNumber.text = ItemManager.instance.GetItem (ItemID.COIN).Count.ToString ();
	}

	public void ShowShop () {
		StoreUI.Show(null);
	}

	private void refreshItemInfo () {
		m_equipmentName.text = m_item.name;
		m_equipmentInfo.text = m_item.description;
		Equipment equipment = EquipmentManage.instance.getEquipment (m_currentEquipmentID);
		m_gradeSprite.spriteName = equipment.gradeSprite;
		
		SkillV2 skill = SkillConfigManager.getSkill (equipment.skillInfoID);
		Item skillItem = ItemManager.instance.GetItem (skill.itemID);
		m_equipmentSkillName.text = skillItem.name;
		m_equipmentSkillInfo.text = skillItem.description;

		m_spriteSkill.spriteName = skillItem.spriteName;
		m_spriteSkill.MakePixelPerfect ();
	}

	public void BuyEquipment () {
		LogSender.SaveIntentPayInfo( PayReason.BUY_INSTRUMENT, m_item.itemId, 1, -1, PayPos.INSTRUMENT_UPGRADE, "");
		Equipment equipment = EquipmentManage.instance.getEquipment (m_item.itemId);
		PayConfigItem item = PayConfigManager.getPayConfig (equipment.unlockPayConfigId);
		EquipmentUpgradeManager.dealPay (item, (ItemID)m_item.itemId, 1, DealEquipmentReason.Unlock, false);
	}

	private void refreshPayInfo () {
		if (m_item.Level < 5) {
			foreach (UIButton item in m_buttonUpgrade) {
				item.gameObject.SetActive(true);
			}
			EquipmentLevel level = EquipmentManage.instance.getEquipmentLevel (m_currentEquipmentID, m_item.Level+1);
			// An unowned item (Count 0) shows its unlock price, and an owned one shows the price
			// of the next level.
			int upgradePayConfigID = m_item.Count == 0 ? EquipmentManage.instance.getEquipment(m_currentEquipmentID).unlockPayConfigId : level.upgradePayConfigId;
			PayConfigItem payConfig = PayConfigManager.getPayConfig (upgradePayConfigID);
			bool isFree = false;
			ItemID kinditemID = ItemID.INVALID_ID;
			int cost = 0;
			// The price kind is chosen in the order fragments, coin, diamond, money. This must match
			// payForItem so that the button shows what will actually be charged.
			if (payConfig.buyInFragmentId > 0) {
				kinditemID = (ItemID)payConfig.buyInFragmentId;
				cost = payConfig.priceInFragment;
			} else if (payConfig.priceInCoin > 0) {
				kinditemID = ItemID.COIN;
				cost = payConfig.priceInCoin;
			} else if (payConfig.priceInDiamond > 0) {
				kinditemID = ItemID.DIAMOND;
				cost = payConfig.priceInDiamond;
			} else if (payConfig.priceInMoney > 0) {
				kinditemID = ItemID.INVALID_ID;
				cost = payConfig.priceInMoney;
			} else {
				isFree = true;
			}
			foreach (UISprite item in m_payKind) {
				// A free price still shows the coin sprite, with "x0" as the cost; a money price
				// looks up the sprite of ItemID.INVALID_ID.
				item.spriteName = isFree ? "tongyong_jingbi":ItemManager.instance.GetItem (kinditemID).spriteName;
			}
			foreach (UILabel item in m_payCost) {
				item.text = "x" + cost;
			}
		} else {
			foreach (UIButton item in m_buttonUpgrade) {
				item.gameObject.SetActive(false);
			}
		}
	}

	private void refreshSlidingPoint () {
		// One dot per equipment, plus one for the treasure page unless isZXJPackage is true.
		m_equipmentCount = CallsManager.instance.isZXJPackage () ? EquipmentManage.instance.getEquipmentCount () : EquipmentManage.instance.getEquipmentCount () + 1;
		float distance = (m_equipmentCount-1) * 40.0f;
		int i = 0;
		for (; i < m_equipmentCount; i++) {
			if(i >= m_slidingPoint.Count){
				// Extra dots are cloned from the first, which must exist, and are kept for later
				// calls.
				GameObject obj = Instantiate(m_slidingPoint[0].gameObject,Vector3.zero,Quaternion.identity) as GameObject;
				obj.transform.parent = m_slidingPoint[0].transform.parent;
				obj.transform.localScale = Vector3.one;
				m_slidingPoint.Add(obj.GetComponent <UISprite>());
			}
			m_slidingPoint [i].spriteName = (i + 850) == m_item.itemId ? "zhujiemian_8" : "zhujiemian_9";
			m_slidingPoint[i].gameObject.SetActive(true);
			// Dots are 40 units apart and centred on zero: three dots span 80 and sit at -40, 0
			// and 40.
			m_slidingPoint[i].transform.localPosition = new Vector3(i*40.0f-distance/2f,0,0);
		}
		i = m_equipmentCount;
		// Dots left over from a longer list are hidden, not destroyed.
		for (; i < m_slidingPoint.Count; i++) {
			m_slidingPoint[i].gameObject.SetActive(false);
		}
	}

	private void refreshInfo () {
		if (m_isTreasure) {
			refreshGift();
		}else{
			m_objectGift.SetActive(false);
			// An unowned item shows the buy view, and an owned one shows the upgrade view.
			if (m_item.Count == 0) {
				refreshBuyInfo();
			} else {
				refreshUpgradeInfo();
			}
		}
	}

	private void refreshBuyInfo () {
		m_buttonBuy.gameObject.SetActive (true);
		m_buyObject.SetActive (true);
		m_upgradeObject.SetActive (false);
		Equipment equipment = EquipmentManage.instance.getEquipment(m_item.itemId);
		m_gradeSprite.spriteName = equipment.gradeSprite;
		m_buyInfoName.text = m_item.name;
		SkillV2 skill = SkillConfigManager.getSkill (equipment.skillInfoID);
		Item skillItem = ItemManager.instance.GetItem (skill.itemID);
		m_buyInfo.text = skillItem.description;
	}

	private void refreshGift () {
		m_buyObject.SetActive (true);
		m_upgradeObject.SetActive (false);
		m_objectGift.SetActive (true);
		m_buttonBuy.gameObject.SetActive (false);
		// The treasure page text and icon come from item 123, not from the current ID.
		Item giftItem = ItemManager.instance.GetItem (123);
		m_buyInfo.text = giftItem.description;
		m_spriteSkill.spriteName = giftItem.spriteName;
		m_buyInfoName.text = giftItem.name;
		m_spriteSkill.MakePixelPerfect ();
	}

	private void refreshUpgradeInfo () {
		m_upgradeObject.SetActive (true);
		m_buyObject.SetActive (false);
		EquipmentLevel curlevel = EquipmentManage.instance.getEquipmentLevel (m_item.itemId, m_item.Level);
		// Each level lists two property additions. Below level 5 the next level's pair fills slots
		// 2 and 3; otherwise the max-level tween replays from its start.
		m_upgradeInfo [0].text = AdditionManager.instance.GetAddition (curlevel.propertyInfos [0]).desc;
		m_upgradeInfo [1].text = AdditionManager.instance.GetAddition (curlevel.propertyInfos [1]).desc;
		if (m_item.Level + 1 <= 5) {
			m_objectNextLevel.SetActive(true);
			m_tweenMaxLevel.gameObject.SetActive(false);
			EquipmentLevel nextlevel = EquipmentManage.instance.getEquipmentLevel (m_item.itemId, m_item.Level + 1);
			m_upgradeInfo [2].text = AdditionManager.instance.GetAddition (nextlevel.propertyInfos [0]).desc;
			m_upgradeInfo [3].text = AdditionManager.instance.GetAddition (nextlevel.propertyInfos [1]).desc;
		} else {
			m_objectNextLevel.SetActive(false);
			m_tweenMaxLevel.gameObject.SetActive(true);
			m_tweenMaxLevel.ResetToBeginning();
			m_tweenMaxLevel.Play(true);
		}
		// The first five stars light up to the level. Stars from index 5 on light while the index
		// is below Level + 6, so at Level 2 indices 5 to 7 are lit.
		for (int i = 0; i < 5; i++) {
			m_starList[i].spriteName = i < m_item.Level ? "star" : "star_colse";
		}
		for (int i = 5; i < m_starList.Count; i++) {
			m_starList [i].spriteName = i < m_item.Level + 6 ? "star" : "star_colse";
		}
	}

	public void OnClickPreEquipment(){
		// With three equipments (IDs 850 to 852) and isZXJPackage false, going back from 850 lands
		// on the treasure page at 853; with isZXJPackage true it wraps to 852.
		m_currentEquipmentID--;
		if(m_currentEquipmentID < 850){
			if(CallsManager.instance.isZXJPackage()){
				m_isTreasure = false;
				m_currentEquipmentID = 850+EquipmentManage.instance.getEquipmentCount()-1;
			}else{
				m_isTreasure = true;
				m_currentEquipmentID = 850 + EquipmentManage.instance.getEquipmentCount();
			}
		}else{
			m_isTreasure = false;
		}
		showPage (m_currentEquipmentID);
	}

	public void OnClickNextEquipment(){
		m_currentEquipmentID++;
		// Going forward from the last equipment leads to the treasure page at 850 plus the count,
		// and going forward again returns to 850; with isZXJPackage true it wraps straight to 850.
		if(m_currentEquipmentID >= ( 850 + EquipmentManage.instance.getEquipmentCount())){
			if(CallsManager.instance.isZXJPackage()){
				m_isTreasure = false;
				m_currentEquipmentID = 850;
			}else{
				if(!m_isTreasure){
					m_isTreasure = true;
					m_currentEquipmentID = 850 + EquipmentManage.instance.getEquipmentCount();
				}else{
					m_isTreasure = false;
					m_currentEquipmentID = 850;
				}
			}
		}else{
			m_isTreasure = false;
		}
		showPage (m_currentEquipmentID);
	}

	public void OnClickOneKey () {
		// The intent is logged even when the item is already at level 5 and nothing is bought.
		LogSender.SaveIntentPayInfo( PayReason.UPGRADE_INSTRUMENT, m_item.itemId, m_item.Level, EquipmentManage.instance.getEquipmentUpgradeCount(m_item.itemId), PayPos.INSTRUMENT_QUICK, "");
		if (m_item.Level < 5) {
			Equipment equipment = EquipmentManage.instance.getEquipment (m_item.itemId);
			PayConfigItem item = PayConfigManager.getPayConfig (equipment.quickUpgradePayConfigId);
			// A quick upgrade targets level 5 directly.
			EquipmentUpgradeManager.dealPay (item, (ItemID)m_item.itemId, 5, DealEquipmentReason.QuickUpgrade, false);
		}
	}

	public void onClickBuyGift () {
		StartSceneCtrl.instance.TreasurePlayAnimation();
		// buyGift runs once the treasure animation's length in seconds has passed.
		Invoke ("buyGift", StartSceneCtrl.instance.getTreasureAnimation());
	}

	private void buyGift () {
		// Cancels any other pending buyGift calls, so repeated clicks open the gift window only
		// once.
		CancelInvoke("buyGift");
		GiftUI.Show (GiftType.ZJGift, callback, false);//礼包购买的界面
		StartSceneCtrl.instance.TreasureStopAnimation();
	}

	private void callback (bool isSuccess) {
		if (isSuccess) {
			m_isTreasure = false;
			// After a successful gift purchase the panel jumps to the first equipment, ID 850.
			showPage(850);
		}
	}

	public void OnclickUpgrade () {
		LogSender.SaveIntentPayInfo( PayReason.UPGRADE_INSTRUMENT, m_item.itemId, m_item.Level+1, EquipmentManage.instance.getEquipmentUpgradeCount(m_item.itemId), PayPos.INSTRUMENT_UPGRADE, "");
		if (m_item.Level < 5) {
			EquipmentLevel level = EquipmentManage.instance.getEquipmentLevel (m_item.itemId, m_item.Level + 1);
			PayConfigItem item = PayConfigManager.getPayConfig (level.upgradePayConfigId);
			// Upgrades go one level at a time, using the next level's pay config.
			EquipmentUpgradeManager.dealPay (item, (ItemID)m_item.itemId, m_item.Level + 1, DealEquipmentReason.Upgrade, false);
		}
	}

	private void callback_func (bool bl) {
		if (bl) {
			Show(m_item.itemId, true);
		}
	}

	public void onClickDownLoad () {
		// Without internet only an alert is shown; otherwise the download window opens for the
		// current ID.
		if( !PaymentManager.instance.paymentSdk.isHaveInternet ){
			UIManager.instance.showAlertTip("网络异常，请检查网络");
			return;
		}else
		EquipmentDownloadUI.show (m_currentEquipmentID);
	}

	public void OnClose () {
		BackToRolePage ();
	}
}
