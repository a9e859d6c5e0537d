/*
 * Drives a rider selection panel built on BasicSelectItemUI. For each selectable index it loads
 * the item whose id is index plus 930 and that rider's config, then lays out unlock, upgrade,
 * equip and egg controls, star and property rows, and the model in the start scene. The index just
 * past the rider count is a gift node, handled by separate branches throughout. OnShowItem is the
 * central refresh, and the upgrade, download, drop-animation and gift-purchase callbacks call it
 * again for curSelectIndex. Awake sets one static instance for the static Show helpers and
 * registers event listeners, which OnDestroy removes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class RiderUI : BasicSelectItemUI
{
	public const string Name = "RiderUI";
	/// <summary>
	/// Set by Awake. Show and showPre use it right after ShowPanel, so the panel object must exist
	/// by then.
	/// </summary>
	public static RiderUI instance;
	public RiderUIInfo mRiderUI;
	/// <summary>
	/// Item for the last rider index shown by OnShowItem. Its Count (owned or not) and Level decide
	/// most layout branches, so the methods that read it assume a rider index has been shown first.
	/// </summary>
	private Item mRiderItem;
	private Rider mRider;
	/// <summary>
	/// Scene model returned by sceneCtrl. ShowPage clears it when a different rider id is
	/// requested.
	/// </summary>
	private GameObject riderModel;
	public List<UISprite> m_spriteStar;
	public GameObject m_bottomInfo;
	public UILabel m_bottomName;
	public UILabel m_bottomIntroduction;
	public GameObject m_bottomProperty;
	/// <summary>
	/// Entries 0 and 1 hold the current level's two property texts, and entries 2 and 3 hold the
	/// next level's, as refreshBottomInfo fills them.
	/// </summary>
	public List<UILabel> m_labelProperty;
	/// <summary>
	/// Needs ten sprites: 0 to 4 show the current level's stars and 5 to 9 the next level's.
	/// </summary>
	public List<UISprite> m_spriteBottomStar;
	public GameObject m_objectNextLevel;
	public UISlider m_sliderUpgradeProgress;
	public UILabel m_labelUpgradeProgress;
	public UISprite m_spriteSkill;
	/// <summary>
	/// Page dots. Entry 0 is the template cloned when more dots are needed, so the list must not be
	/// empty.
	/// </summary>
	public List<UISprite> m_listPreviewNodes;
	private Dictionary<int, GameObject> modelMap = new Dictionary<int, GameObject>();
	/// <summary>
	/// Index last passed to OnShowItem. The value -1 means none; OnRiderModelDownloaded resets it
	/// to that.
	/// </summary>
	private int preSelectIndex = -1;
	private bool needEnterUpgradePageAfterDownloaded;

	protected override void Awake()
	{
		RiderUI.instance = this;
		// OnDestroy removes these with newly built delegates. Delegate equality compares target
		// and method, so those removals match these registrations.
		GameEventDispatcher.addListener("OnRiderEquipChangeEvent", new OnGameEvent(this.OnRiderEquipChanged));
		GameEventDispatcher.addListener("OnRiderModelDownloadedEvent", new OnGameEvent(this.OnRiderModelDownloaded));
		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameEventDispatcher.removeListener("OnRiderEquipChangeEvent", new OnGameEvent(this.OnRiderEquipChanged));
		GameEventDispatcher.removeListener("OnRiderModelDownloadedEvent", new OnGameEvent(this.OnRiderModelDownloaded));
	}

	/// <summary>
	/// Opens the panel. Unless refresh is false, it also rebuilds the content for roleId.
	/// </summary>
	public static void Show(int roleId, bool refresh = true)
	{
		UIManager.instance.ShowPanel("RiderUI", 0);
		if (refresh)
		{
			RiderUI.instance.ShowPage(roleId);
		}
	}

	/// <summary>
	/// Opens the panel, builds it for roleId and hides it again at once, so its content is prepared
	/// while it stays hidden.
	/// </summary>
	public static void showPre(int roleId)
	{
		UIManager.instance.ShowPanel("RiderUI", 0);
		RiderUI.instance.ShowPage(roleId);
		UIManager.instance.HidePanel("RiderUI", false);
	}

	/// <summary>
	/// Resets all hint fingers and both breathing animators, then turns on exactly one hint. For an
	/// unowned rider a random draw picks either the pay group or the egg button; an owned rider
	/// gets the max-level finger.
	/// </summary>
	private void ShowBreath()
	{
		this.mRiderUI.rlFinger.SetActive(false);
		this.mRiderUI.rlFingerMax.SetActive(false);
		this.mPayInfo.rlFinger.SetActive(false);
		Animator payAnimator = this.mPayInfo.rlContent.GetComponent<Animator>();
		if (payAnimator != null)
		{
			payAnimator.enabled = false;
		}
		Animator eggAnimator = this.mRiderUI.rlOpenEgg.GetComponent<Animator>();
		if (eggAnimator != null)
		{
			eggAnimator.enabled = false;
		}
		if (this.mRiderItem.Count <= 0)
		{
			// Random.Range with ints excludes the maximum, so it yields 0 to 99. The values 51 to
			// 99 (49 of 100) pick the pay hint, and 0 to 50 pick the egg hint.
			if (UnityEngine.Random.Range(0, 100) > 50)
			{
				Animator animator = this.mPayInfo.rlContent.GetComponent<Animator>();
				if (animator != null)
				{
					this.mPayInfo.rlFinger.SetActive(true);
					animator.enabled = true;
				}
			}
			else
			{
				Animator animator = this.mRiderUI.rlOpenEgg.GetComponent<Animator>();
				if (animator != null)
				{
					this.mRiderUI.rlFinger.SetActive(true);
					animator.enabled = true;
				}
			}
		}
		else
		{
			this.mRiderUI.rlFingerMax.SetActive(true);
		}
	}

	/// <summary>
	/// Before the base class builds the page, this drops the cached model if another rider id is
	/// requested, copies the selected index from the scene controller, and hides the gift group if
	/// every rider is owned.
	/// </summary>
	protected override void ShowPage(int riderId)
	{
		DebugLog.SendPageLog(PageID.坐骑界面);
		if (this.mRider != null && this.mRider.itemId != riderId)
		{
			this.riderModel = null;
		}
		this.curSelectIndex = StartSceneCtrl.instance.curSelectIndex;
		this.CheckGift();
		base.ShowPage(riderId);
	}

	public override void OnTitleAnimaEnd()
	{
		// A null item name becomes an empty label rather than a null text.
		this.infoArea.namelabel.text = ((this.mRiderItem.name != null) ? this.mRiderItem.name : "");
		this.infoArea.desLabel.text = this.mRiderItem.description;
		Rider rider = RiderManager.instance.getRider(this.mRiderItem.itemId);
		// The skill's display name and text come from the item referenced by the skill config, not
		// from the skill record itself.
		SkillV2 skill = SkillConfigManager.getSkill(rider.skillId);
		Item item = ItemManager.instance.GetItem(skill.itemID);
		this.infoArea.skillName.text = item.name;
		this.infoArea.skillDesc.text = item.description;
	}

	private void updatePreviewNode()
	{
	}

	protected override void SetChoiceRole(int selectIndex)
	{
		// The base selection runs first, so isCurPackageNode and mRiderItem reflect the new choice
		// when the sound is chosen.
		base.SetChoiceRole(selectIndex);
		if (!this.isCurPackageNode)
		{
			MusicManager.instance.PlaySelectRider(this.mRiderItem.itemId);
		}
		else
		{
			MusicManager.instance.PlayRiderGift();
		}
	}

	/// <summary>
	/// Rebuilds every control for an index. The gift node hides the download, level and upgrade
	/// widgets and centres the pay group. A rider index picks one of three layouts: not owned (pay
	/// and egg buttons mirrored), owned at max level (equip and max badge only), or owned below max
	/// (upgrade price, quick upgrade, equip and before/after preview models).
	/// </summary>
	public override void OnShowItem(int index)
	{
		if (this.isCurPackageNode)
		{
			this.mBottomInfo.rlDownload.SetActive(false);
			this.mLevelInfoUI.rlContent.SetActive(false);
			this.infoArea.sliderGroup.SetActive(false);
			this.mRiderUI.rlMax.SetActive(false);
			this.mRiderUI.labDesc.gameObject.SetActive(false);
			base.ShowAsLabel("免费解锁");
			this.mRiderUI.btnEquip.gameObject.SetActive(false);
			this.mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
			this.mPayInfo.rlContent.SetActive(true);
			this.mPayInfo.rlContent.transform.localPosition = Vector3.zero;
			this.mRiderUI.rlOpenEgg.SetActive(false);
			this.riderModel = this.sceneCtrl.CreateRiderGift();
			this.UpdateNodes();
		}
		else
		{
			// Example: index 2 loads item id 932.
			this.mRiderItem = ItemManager.instance.GetItem((ItemID)(index + 930));
			// The download badge appears only while the rider's model is not available locally.
			if (RiderModelManager.Instance.HasRiderModel(this.mRiderItem.itemId))
			{
				this.mBottomInfo.rlDownload.SetActive(false);
			}
			else
			{
				this.mBottomInfo.rlDownload.SetActive(true);
			}
			this.mRider = RiderManager.instance.getRider(this.mRiderItem.itemId);
			RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level);
			AdditionItem addition = AdditionManager.instance.GetAddition(riderLevelCfg.additionId);
			this.mRiderUI.labDesc.gameObject.SetActive(true);
			// Each comma in the addition text becomes a line break. A skill line is appended only
			// when skillId is positive.
			string str = addition.desc.Replace(',', '\n');
			if (this.mRider.skillId > 0)
			{
				SkillV2 skill = SkillConfigManager.getSkill(this.mRider.skillId);
				Item item = ItemManager.instance.GetItem(skill.itemID);
				str = str + "\n技能:" + item.name;
			}
			this.mRiderUI.labDesc.text = str;
			this.infoArea.spGrade.spriteName = this.mRider.gradeSpriteName;
			// Ownership is read fresh from ItemManager here, not from the cached mRiderItem.
			if (ItemManager.instance.GetItem(this.mRiderItem.itemId).Count <= 0)
			{
				PayConfigItem payConfig = PayConfigManager.getPayConfig(this.mRider.unlockPayItemId);
				this.RefreshUnlockPayInfo(payConfig, "拥 有");
				this.mPayInfo.rlContent.SetActive(true);
				this.mRiderUI.btnEquip.gameObject.SetActive(false);
				this.mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
				this.mRiderUI.rlMax.SetActive(false);
				this.mPayInfo.rlContent.transform.localPosition = Vector3.zero;
				this.mRiderUI.rlOpenEgg.SetActive(true);
				// The pay group and egg button end up mirrored about the centre. For example,
				// btnPositionAtTwo at (100,0,0) puts the pay group at (-100,0,0) and the egg
				// button at (100,0,0).
				this.mPayInfo.rlContent.transform.localPosition = this.mRiderUI.btnPositionAtTwo * -1f;
				this.mRiderUI.rlOpenEgg.transform.localPosition = this.mRiderUI.btnPositionAtTwo;
				this.infoArea.sliderGroup.SetActive(true);
				this.mLevelInfoUI.rlContent.SetActive(false);
			}
			else
			{
				this.mRiderUI.rlOpenEgg.gameObject.SetActive(false);
				this.mPayInfo.rlContent.SetActive(true);
				this.mPayInfo.rlContent.transform.localPosition = this.mRiderUI.btnPositionAtTwo;
				this.infoArea.sliderGroup.SetActive(true);
				this.mLevelInfoUI.rlContent.SetActive(false);
				// At or above maxLevel no upgrade price exists, so the pay group is hidden and
				// only equip and the max badge remain.
				if (this.mRiderItem.Level >= this.mRider.maxLevel)
				{
					this.HidePayInfo();
					this.mRiderUI.btnEquip.gameObject.SetActive(true);
					this.mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
					this.mRiderUI.rlMax.SetActive(true);
					this.infoArea.sliderGroup.SetActive(true);
					this.mLevelInfoUI.rlContent.SetActive(false);
				}
				else
				{
					// The upgrade price shown belongs to the next level's config, Level + 1.
					RiderLevelConfig riderLevelCfg2 = RiderManager.instance.getRiderLevelCfg(this.mRider.itemId, this.mRiderItem.Level + 1);
					PayConfigItem payConfig2 = PayConfigManager.getPayConfig(riderLevelCfg2.upgradePayConfigId);
					this.RefreshPayInfoAsRider(payConfig2);
					this.mRiderUI.btnQuickUpgrade.transform.localPosition = this.mRiderUI.btnPositionAtTwo;
					this.mPayInfo.rlContent.transform.localPosition = -this.mRiderUI.btnPositionAtTwo;
					this.mRiderUI.btnEquip.gameObject.SetActive(true);
					this.mRiderUI.btnQuickUpgrade.gameObject.SetActive(true);
					this.mRiderUI.rlMax.SetActive(false);
					this.mLevelInfoUI.labName.text = this.mRiderItem.name;
					this.RefreshModels();
				}
			}
			// The scene model and equip flags follow curSelectIndex.
			this.UpdateRiderModel(this.curSelectIndex);
			this.CheckEquipStatue();
		}
		this.ShowBreath();
		// This is recorded after UpdateRiderModel, which compares against the previous value.
		this.preSelectIndex = index;
		this.refreshStar();
		if (this.isCurPackageNode)
		{
			this.m_bottomInfo.SetActive(true);
			this.m_bottomProperty.SetActive(false);
			// The gift node takes its bottom texts and skill sprite from item 123.
			Item item2 = ItemManager.instance.GetItem(123);
			this.m_bottomIntroduction.text = item2.description;
			this.m_bottomName.text = item2.name;
			this.m_spriteSkill.spriteName = item2.spriteName;
		}
		else
		{
			this.refreshBottomInfo();
		}
	}

	protected override void RefreshUnlockPayInfo1()
	{
		// The same note text is used for both unlock layouts.
		this.mPayInfo.labNote.text = "拥有";
	}

	protected override void RefreshUnlockPayInfo2()
	{
		this.mPayInfo.labNote.text = "拥有";
	}

	/// <summary>
	/// Places one page dot per selectable entry, centred on zero with 40 units between dots. Unless
	/// isZXJPackage is true, an extra dot is added for the gift node. Missing dots are cloned from
	/// entry 0 under the same parent, and any surplus dots are hidden.
	/// </summary>
	private void UpdateNodes1()
	{
		int nodeCount = (!CallsManager.instance.isZXJPackage()) ? (this.itemCount + 1) : this.itemCount;
		// On the gift node the selected id is 930 + nodeCount - 1, which matches the last dot in
		// the i + 930 test below.
		int selectedId = (!this.isCurPackageNode) ? this.mRiderItem.itemId : (930 + nodeCount - 1);
		// Example: 4 dots give totalWidth 120, so the x positions are -60, -20, 20 and 60.
		float totalWidth = (float)(nodeCount - 1) * 40f;
		for (int i = 0; i < nodeCount; i++)
		{
			if (i >= this.m_listPreviewNodes.Count)
			{
				GameObject node = UnityEngine.Object.Instantiate(this.m_listPreviewNodes[0].gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				node.transform.parent = this.m_listPreviewNodes[0].transform.parent;
				node.transform.localScale = Vector3.one;
				this.m_listPreviewNodes.Add(node.GetComponent<UISprite>());
			}
			// The sprite zhujiemian_8 marks the selected dot, and zhujiemian_9 is used for all
			// others.
			this.m_listPreviewNodes[i].spriteName = (((i + 930 != selectedId) ? "zhujiemian_9" : "zhujiemian_8"));
			this.m_listPreviewNodes[i].gameObject.SetActive(true);
			this.m_listPreviewNodes[i].transform.localPosition = new Vector3((float)i * 40f - totalWidth / 2f, 0f, 0f);
		}
		for (int j = nodeCount; j < this.m_listPreviewNodes.Count; j++)
		{
			this.m_listPreviewNodes[j].gameObject.SetActive(false);
		}
	}

	protected override void UpdateNodes()
	{
		// MonoBehaviour.Invoke finds the method by its name string, so renaming UpdateNodes1
		// silently stops the dots from updating. The 0.1 s delay means the dots change a moment
		// after the call.
		base.Invoke("UpdateNodes1", 0.1f);
	}

	/// <summary>
	/// Shows an upgrade price. It takes the first positive price in the order coin, diamond, money;
	/// if none is positive, noCurrency is set. A fragment price uses the second pay row when a
	/// currency price also exists, and the main row otherwise. A money price shows only a text
	/// label instead of a logo and amount.
	/// </summary>
	private void RefreshPayInfoAsRider(PayConfigItem mPayItem)
	{
		bool noCurrency = false;
		ItemID currencyId = ItemID.人民币;
		int price = 0;
		// Example: priceInCoin 0 and priceInDiamond 50 select diamonds with price 50, shown as
		// "x50".
		if (mPayItem.priceInCoin > 0)
		{
			currencyId = ItemID.金币;
			price = mPayItem.priceInCoin;
		}
		else if (mPayItem.priceInDiamond > 0)
		{
			currencyId = ItemID.钻石;
			price = mPayItem.priceInDiamond;
		}
		else if (mPayItem.priceInMoney > 0)
		{
			currencyId = ItemID.人民币;
			price = mPayItem.priceInMoney;
		}
		else
		{
			noCurrency = true;
		}
		if (mPayItem.buyInFragmentId > 0)
		{
			// With only a fragment price, the fragment logo and the bare count take over the main
			// row.
			if (noCurrency)
			{
				this.mPayInfo.rlPay2.SetActive(false);
				this.mPayInfo.labMoney.gameObject.SetActive(false);
				this.mPayInfo.labNote.gameObject.SetActive(true);
				this.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
				this.mPayInfo.labPrice.gameObject.SetActive(true);
				this.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
				this.mPayInfo.labPrice.text = mPayItem.priceInFragment.ToString();
			}
			else
			{
				this.mPayInfo.rlPay2.SetActive(true);
				this.mPayInfo.labPay2Price.text = mPayItem.priceInFragment.ToString();
				this.mPayInfo.spPay2CurrencyLogo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
				// A money price keeps the main row text-only, while fragments go in the second
				// row.
				if (currencyId == ItemID.人民币)
				{
					this.mPayInfo.labMoney.gameObject.SetActive(true);
					this.mPayInfo.labNote.gameObject.SetActive(false);
					this.mPayInfo.labMoney.text = "升  级";
					this.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
					this.mPayInfo.labPrice.gameObject.SetActive(false);
				}
				else
				{
					this.mPayInfo.labMoney.gameObject.SetActive(false);
					this.mPayInfo.labNote.gameObject.SetActive(true);
					this.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
					this.mPayInfo.labPrice.gameObject.SetActive(true);
					this.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(currencyId).spriteName;
					this.mPayInfo.labPrice.text = "x" + price;
				}
			}
		}
		else
		{
			// Without a fragment price the second row is always hidden.
			this.mPayInfo.rlPay2.SetActive(false);
			if (noCurrency)
			{
				this.mPayInfo.labMoney.gameObject.SetActive(true);
				this.mPayInfo.labNote.gameObject.SetActive(false);
				this.mPayInfo.labMoney.text = "升  级";
				this.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
				this.mPayInfo.labPrice.gameObject.SetActive(false);
			}
			else if (currencyId == ItemID.人民币)
			{
				this.mPayInfo.labMoney.gameObject.SetActive(true);
				this.mPayInfo.labNote.gameObject.SetActive(false);
				this.mPayInfo.labMoney.text = "升  级";
				this.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
				this.mPayInfo.labPrice.gameObject.SetActive(false);
			}
			else
			{
				// A coin or diamond price shows its currency logo and the amount prefixed with x.
				this.mPayInfo.rlPay1.gameObject.SetActive(true);
				this.mPayInfo.labUpgrade.text = "";
				this.mPayInfo.labMoney.gameObject.SetActive(false);
				this.mPayInfo.labNote.gameObject.SetActive(true);
				this.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
				this.mPayInfo.labPrice.gameObject.SetActive(true);
				this.mPayInfo.labNote.text = "升 级";
				this.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(currencyId).spriteName;
				this.mPayInfo.labPrice.text = "x" + price;
			}
		}
	}

	/// <summary>
	/// A rider with Count 0 shows its name, skill description and sprite. An owned rider shows two
	/// property lines for its level and, below level 5, two for the next level, plus both star rows
	/// and the upgrade progress. This needs at least two propertyInfos in each level config.
	/// </summary>
	private void refreshBottomInfo()
	{
		if (this.mRiderItem.Count == 0)
		{
			this.m_bottomInfo.SetActive(true);
			this.m_bottomProperty.SetActive(false);
			this.m_bottomName.text = this.mRiderItem.name;
			SkillV2 skill = SkillConfigManager.getSkill(this.mRider.skillId);
			Item item = ItemManager.instance.GetItem(skill.itemID);
			this.m_bottomIntroduction.text = item.description;
			this.m_spriteSkill.spriteName = this.mRiderItem.spriteName;
		}
		else
		{
			this.m_bottomInfo.SetActive(false);
			this.m_bottomProperty.SetActive(true);
			RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level);
			AdditionItem addition = AdditionManager.instance.GetAddition(riderLevelCfg.propertyInfos[0]);
			AdditionItem addition2 = AdditionManager.instance.GetAddition(riderLevelCfg.propertyInfos[1]);
			this.m_labelProperty[0].text = addition.desc;
			this.m_labelProperty[1].text = addition2.desc;
			for (int i = 0; i < 5; i++)
			{
				// Stars below Level light up; for example, Level 3 lights stars 0 to 2 and leaves
				// 3 and 4 closed.
				this.m_spriteBottomStar[i].spriteName = ((i >= this.mRiderItem.Level) ? "star_colse" : "star");
			}
			// Level 5 is treated as the top. At Level 4 the next-level row shows level 5 with all
			// five stars lit.
			if (this.mRiderItem.Level + 1 <= 5)
			{
				riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level + 1);
				this.m_objectNextLevel.SetActive(true);
				AdditionItem addition3 = AdditionManager.instance.GetAddition(riderLevelCfg.propertyInfos[0]);
				AdditionItem addition4 = AdditionManager.instance.GetAddition(riderLevelCfg.propertyInfos[1]);
				this.m_labelProperty[2].text = addition3.desc;
				this.m_labelProperty[3].text = addition4.desc;
				for (int j = 0; j < 5; j++)
				{
					this.m_spriteBottomStar[j + 5].spriteName = ((j >= this.mRiderItem.Level + 1) ? "star_colse" : "star");
				}
			}
			else
			{
				this.m_objectNextLevel.SetActive(false);
			}
			this.refreshUpgradeProgress();
		}
	}

	private void refreshStar()
	{
		for (int i = 0; i < this.m_spriteStar.Count; i++)
		{
			// The gift node shows all stars dark. Otherwise stars with an index below Level are
			// light.
			this.m_spriteStar[i].spriteName = ((!this.isCurPackageNode) ? ((i >= this.mRiderItem.Level) ? "blood_dark" : "blood_light") : "blood_dark");
		}
	}

	/// <summary>
	/// Three states: not owned hides both the flag and the button; equipped shows the flag only;
	/// owned but not equipped shows the equip button only.
	/// </summary>
	private void CheckEquipStatue()
	{
		if (this.mRiderItem.Count <= 0)
		{
			this.infoArea.spEquipFlag.gameObject.SetActive(false);
			this.mRiderUI.btnEquip.gameObject.SetActive(false);
		}
		else if (this.IsEquiped(this.mRiderItem.itemId))
		{
			this.infoArea.spEquipFlag.gameObject.SetActive(true);
			this.mRiderUI.btnEquip.gameObject.SetActive(false);
		}
		else
		{
			this.infoArea.spEquipFlag.gameObject.SetActive(false);
			this.mRiderUI.btnEquip.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Builds the before/after upgrade preview pair, cached in topModelMap by item id. A cached
	/// pair is reused only when its level equals the item's Level. Otherwise the old pair is
	/// destroyed and two models are loaded, skinned to Level and Level + 1, and placed with either
	/// the prefab or the texture transform from mLevelInfoUI. The labels for both levels are
	/// refreshed in every case.
	/// </summary>
	private void RefreshModels()
	{
		this.ClearTopModels(this.mRider.itemId, false);
		TopModelInfo topModelInfo = null;
		if (this.topModelMap.ContainsKey(this.mRider.itemId))
		{
			topModelInfo = this.topModelMap[this.mRider.itemId];
		}
		if (topModelInfo == null || topModelInfo.level != this.mRiderItem.Level)
		{
			if (topModelInfo != null)
			{
				UnityEngine.Object.Destroy(topModelInfo.rlBefore);
				UnityEngine.Object.Destroy(topModelInfo.rlAfter);
				this.topModelMap.Remove(this.mRiderItem.itemId);
			}
			GameObject beforeModel = null;
			GameObject afterModel = null;
			float scale = 0f;
			Vector3 position = Vector3.zero;
			Vector3 rotation = Vector3.zero;
			RiderModelItem riderModelItem = RiderModelManager.Instance.loadRiderModel(this.mRiderItem.itemId);
			// Prefab models get their skin set by message and their particles stopped. Non-prefab
			// items fall back to defaultObj with the texture sizing.
			if (riderModelItem.isPrefab)
			{
				beforeModel = riderModelItem.prefab;
				beforeModel.SendMessage("UpdateSkin", this.mRiderItem.Level, SendMessageOptions.DontRequireReceiver);
				beforeModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
				scale = this.mLevelInfoUI.modelSize;
				position = this.mLevelInfoUI.modelPos;
				rotation = this.mLevelInfoUI.modelRotate;
			}
			else
			{
				beforeModel = riderModelItem.defaultObj.gameObject;
				scale = this.mLevelInfoUI.textureSize;
				position = this.mLevelInfoUI.texturePos;
				rotation = this.mLevelInfoUI.textureRotate;
			}
			NGUITools.SetLayer(beforeModel, LayerMask.NameToLayer("UI"));
			beforeModel.transform.parent = this.mLevelInfoUI.traBeforeContainer;
			beforeModel.transform.localScale = Vector3.one * scale;
			beforeModel.transform.localPosition = position;
			beforeModel.transform.localEulerAngles = rotation;
			// A second load supplies the after-upgrade model, which is skinned one level higher
			// below.
			riderModelItem = RiderModelManager.Instance.loadRiderModel(this.mRiderItem.itemId);
			if (riderModelItem.isPrefab)
			{
				afterModel = riderModelItem.prefab;
				afterModel.SendMessage("UpdateSkin", this.mRiderItem.Level + 1, SendMessageOptions.DontRequireReceiver);
				afterModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
				scale = this.mLevelInfoUI.modelSize;
				position = this.mLevelInfoUI.modelPos;
				rotation = this.mLevelInfoUI.modelRotate;
			}
			else
			{
				afterModel = riderModelItem.defaultObj.gameObject;
				scale = this.mLevelInfoUI.textureSize;
				position = this.mLevelInfoUI.texturePos;
				rotation = this.mLevelInfoUI.textureRotate;
			}
			NGUITools.SetLayer(afterModel, LayerMask.NameToLayer("UI"));
			afterModel.transform.parent = this.mLevelInfoUI.traAfterContainer;
			afterModel.transform.localScale = Vector3.one * scale;
			afterModel.transform.localPosition = position;
			afterModel.transform.localEulerAngles = rotation;
			topModelInfo = new TopModelInfo();
			topModelInfo.rlAfter = afterModel;
			topModelInfo.rlBefore = beforeModel;
			this.topModelMap.Add(this.mRiderItem.itemId, topModelInfo);
		}
		RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level);
		// Needs a config for Level + 1, which holds only because this runs on the below-max
		// branch.
		RiderLevelConfig riderLevelCfg2 = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level + 1);
		this.mLevelInfoUI.labDesc1.text = riderLevelCfg.desc;
		this.mLevelInfoUI.spGrade1.spriteName = riderLevelCfg.gradeSpriteName;
		this.mLevelInfoUI.labDesc2.text = riderLevelCfg2.desc;
		this.mLevelInfoUI.spGrade2.spriteName = riderLevelCfg2.gradeSpriteName;
	}

	/// <summary>
	/// Both branches recreate the scene model for index. When the cached model exists and the index
	/// is unchanged, the skin is also set explicitly to Level. Index 0 uses scale 0.7 and all
	/// others 1.
	/// </summary>
	private void UpdateRiderModel(int index)
	{
		if (this.sceneCtrl != null)
		{
			if (this.riderModel == null || this.preSelectIndex != index)
			{
				this.riderModel = this.sceneCtrl.CreateRider(index + 930, this.mRiderItem.Level, (index == 0) ? 0.7f : 1f);
				this.PlaySelect();
			}
			else
			{
				this.riderModel = this.sceneCtrl.CreateRider(index + 930, this.mRiderItem.Level, (index == 0) ? 0.7f : 1f);
				this.PlaySelect();
				this.riderModel.SendMessage("UpdateSkin", this.mRiderItem.Level, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// A static variant that reads Level from ItemManager, so it works without a panel instance and
	/// only needs StartSceneCtrl.
	/// </summary>
	public static void UpdateRiderModels(int index)
	{
		if (StartSceneCtrl.instance != null)
		{
			Item item = ItemManager.instance.GetItem(index + 930);
			GameObject gameObject = StartSceneCtrl.instance.CreateRider(index + 930, item.Level, (index == 0) ? 0.7f : 1f);
			if (gameObject != null)
			{
				gameObject.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public override int GetItemCount()
	{
		return RiderManager.instance.RiderCount;
	}

	private bool IsEquiped(int riderId)
	{
		// The equipped state is held only as RiderManager.curRiderId.
		return riderId == RiderManager.instance.curRiderId;
	}

	/// <summary>
	/// If the rider is already equipped, this only refreshes the flags. Otherwise the model must be
	/// local: a missing model starts a download and returns without equipping or refreshing.
	/// </summary>
	public override void Equip()
	{
		if (this.IsEquiped(this.mRider.itemId))
		{
		}
		else
		{
			if (!RiderModelManager.Instance.HasRiderModel(this.mRider.itemId))
			{
				this.DownloadRider();
				return;
			}
			RiderManager.instance.curRiderId = this.mRider.itemId;
		}
		this.CheckEquipStatue();
	}

	public void DownloadRider()
	{
		// Without internet the user only gets an alert, and no download is queued.
		if (!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络异常，请检查网络");
			return;
		}
		DownRiderModelUI.DownloadRider(this.mRider.itemId, LayerMask.NameToLayer("UI"), new CallBack_Void_B(this.BackFromDownload), -1);
	}

	private void BackFromDownload(bool result)
	{
	}

	/// <summary>
	/// Reacts only to the rider on screen. The sound plays only while the panel is active, and the
	/// page is rebuilt for curSelectIndex before the scene upgrade effect plays.
	/// </summary>
	public override void OnItemUpgrade(Item item)
	{
		if (item.itemId == this.mRiderItem.itemId)
		{
			if (base.gameObject.activeSelf)
			{
				MusicManager.instance.PlayUpgradeRider(item.itemId);
			}
			this.PlayUpgrade();
			this.OnShowItem(this.curSelectIndex);
			this.sceneCtrl.PlayRiderUpgradeEffect();
		}
	}

	/// <summary>
	/// On the gift node this plays the treasure animation and opens the gift dialog once it
	/// finishes. An unowned rider goes to the unlock payment at minLevel, and an owned one to the
	/// upgrade payment for Level + 1.
	/// </summary>
	public override void OnUpgradeClick()
	{
		DebugLog.SendButtonLog(ButtonID.坐骑界面升级按钮, "");
		if (this.isCurPackageNode)
		{
			// The delay is the animation length from getTreasureRiderAnimation. ShowDialog cancels
			// any further pending calls of itself.
			base.Invoke("ShowDialog", (float)StartSceneCtrl.instance.getTreasureRiderAnimation());
			StartSceneCtrl.instance.TreasureRiderPlayAnimation();
		}
		else
		{
			PayConfigItem pConfig;
			if (this.mRiderItem.Count <= 0)
			{
				LogSender.SaveIntentPayInfo(PayReason.圣兽解锁, this.mRider.itemId, 1, -1, PayPos.Rider, "");
				pConfig = PayConfigManager.getPayConfig(this.mRider.unlockPayItemId);
				RiderUpgradeManager.dealPay(pConfig, (ItemID)this.mRiderItem.itemId, this.mRider.minLevel, DealRiderReason.Unlock, false);
			}
			else
			{
				LogSender.SaveIntentPayInfo(PayReason.圣兽升级, this.mRider.itemId, this.mRiderItem.Level + 1, -1, PayPos.Rider, "");
				RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRiderItem.itemId, this.mRiderItem.Level + 1);
				pConfig = PayConfigManager.getPayConfig(riderLevelCfg.upgradePayConfigId);
				RiderUpgradeManager.dealPay(pConfig, (ItemID)this.mRiderItem.itemId, this.mRiderItem.Level + 1, DealRiderReason.Upgrade, false);
			}
		}
	}

	/// <summary>
	/// Below level 5 this shows progress toward the next level, using upgradeCounts indexed by
	/// Level - 1, so Level must be at least 1. Example: getRiderUpgradeCount returns 3 and
	/// upgradeCounts[1] is 4 at Level 2, giving 2/4, a slider value of 0.5 and the label "2/4". At
	/// a count of 0 the foreground is hidden.
	/// </summary>
	private void refreshUpgradeProgress()
	{
		if (this.mRiderItem.Level < 5)
		{
			this.m_sliderUpgradeProgress.gameObject.SetActive(true);
			this.m_labelUpgradeProgress.gameObject.SetActive(true);
			int upgradeCount = RiderManager.instance.getRiderUpgradeCount(this.mRiderItem.itemId) - 1;
			this.m_sliderUpgradeProgress.value = 1f * (float)upgradeCount / (float)this.mRider.upgradeCounts[this.mRiderItem.Level - 1];
			this.m_sliderUpgradeProgress.foregroundWidget.gameObject.SetActive(upgradeCount != 0);
			this.m_labelUpgradeProgress.text = string.Concat(new object[]
			{
				upgradeCount,
				"/",
				this.mRider.upgradeCounts[this.mRiderItem.Level - 1]
			});
		}
		else
		{
			this.m_sliderUpgradeProgress.gameObject.SetActive(false);
			this.m_labelUpgradeProgress.gameObject.SetActive(false);
			this.m_sliderUpgradeProgress.foregroundWidget.gameObject.SetActive(true);
		}
	}

	public void QuickUpgrade()
	{
		LogSender.SaveIntentPayInfo(PayReason.圣兽升级, this.mRiderItem.itemId, 1, -1, PayPos.Rider, "");
		PayConfigItem payConfig = PayConfigManager.getPayConfig(this.mRider.quickPayItemId);
		// Quick upgrade always targets level 5 with the rider's quickPayItemId price.
		RiderUpgradeManager.dealPay(payConfig, (ItemID)this.mRiderItem.itemId, 5, DealRiderReason.QuickUpgrade, false);
	}

	public void BuyGift()
	{
		LogSender.SaveIntentPayInfo(PayReason.圣兽解锁, -930, 1, -1, PayPos.Rider, "");
		// The purchase result arrives in OnBuyGiftResult.
		PaymentManager.instance.StartPayByTag(-1, "ridergift", -1, new CallBack_Void_BII(this.OnBuyGiftResult));
	}

	/// <summary>
	/// Any exception in this handler is caught and dropped, so a failure leaves the UI partly
	/// updated instead of propagating.
	/// </summary>
	public override void OnItemCountChanged(Item item)
	{
		try
		{
			// When the count of the selected rider's item changes, the sound and drop animation
			// play. The rider is then equipped if its model is local; otherwise the upgrade price
			// is refreshed and a download starts.
			if (item.itemId == this.curSelectIndex + 930)
			{
				if (base.gameObject.activeSelf)
				{
					MusicManager.instance.PlayUpgradeRider(item.itemId);
				}
				this.PlayDownAnima();
				if (RiderModelManager.Instance.HasRiderModel(this.mRider.itemId))
				{
					this.Equip();
				}
				else
				{
					RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(this.mRider.itemId, this.mRiderItem.Level + 1);
					PayConfigItem payConfig = PayConfigManager.getPayConfig(riderLevelCfg.upgradePayConfigId);
					this.RefreshPayInfoAsRider(payConfig);
					this.needEnterUpgradePageAfterDownloaded = true;
					// The download starts only when this panel is the top panel, so a change while
					// another panel covers it does not start one.
					if (UIManager.instance.GetTopPanel() == base.gameObject)
					{
						this.DownloadRider();
					}
				}
			}
			else if (item.tag == "fragment" && this.mRiderItem.Count <= 0)
			{
				this.mRiderItem = ItemManager.instance.GetItem((ItemID)(this.curSelectIndex + 930));
				this.mRider = RiderManager.instance.getRider(this.mRiderItem.itemId);
				PayConfigItem payConfig2 = PayConfigManager.getPayConfig(this.mRider.unlockPayItemId);
				this.RefreshUnlockPayInfo(payConfig2, "拥 有");
			}
			if (item.tag == "role")
			{
				this.CheckGift();
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// This only ever hides the gift group; nothing here shows it again.
	/// </summary>
	private void CheckGift()
	{
		if (RiderManager.instance.isAllRiderGot())
		{
			if (this.mRiderUI.rlGift != null)
			{
				this.mRiderUI.rlGift.SetActive(false);
			}
		}
	}

	protected override void OnDownAnimaEnd()
	{
		base.OnDownAnimaEnd();
		this.OnShowItem(this.curSelectIndex);
		// When IsAllUnlocked is true, the end of the drop animation is handled as a successful
		// gift purchase.
		if (this.IsAllUnlocked())
		{
			this.OnBuyGiftResult(true, -1, -1);
		}
	}

	/// <summary>
	/// A false result does nothing. On success it equips rider 930 if no rider is set (curRiderId
	/// of 0 or less), moves the selection from the gift node to index 0, marks the list dirty, and
	/// refreshes the dots and the page.
	/// </summary>
	public void OnBuyGiftResult(bool result, int param1, int param2)
	{
		if (result)
		{
			MusicManager.instance.PlayGetReward();
			if (RiderManager.instance.curRiderId <= 0)
			{
				RiderManager.instance.curRiderId = 930;
			}
			this.isDirty = true;
			if (this.isCurPackageNode)
			{
				this.curSelectIndex = 0;
				this.isCurPackageNode = false;
			}
			this.UpdateNodes();
			this.OnShowItem(this.curSelectIndex);
		}
	}

	public override BasicSelectItemUI.UpdateModel GetItemModelByIndex(int index, Transform container)
	{
		GameObject model = null;
		RiderModelItem riderModelItem;
		// The index equal to the rider count is the gift node unless IsAllUnlocked, and loads
		// model id -1. All other indexes load 930 + index.
		if (!this.IsAllUnlocked() && index == this.GetItemCount())
		{
			riderModelItem = RiderModelManager.Instance.loadRiderModel(-1);
		}
		else
		{
			riderModelItem = RiderModelManager.Instance.loadRiderModel(930 + index);
		}
		if (riderModelItem.isPrefab)
		{
			model = riderModelItem.prefab;
			model.transform.parent = container;
			model.transform.localScale = Vector3.one * 0.8f;
			model.transform.localPosition = new Vector3(0f, 0f, 0f);
			model.transform.localEulerAngles = new Vector3(0f, 45f, 0f);
			model.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
			// The integer Random.Range(1, 3) yields 1 or 2, so one of two idle animations is
			// picked at random.
			model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3), SendMessageOptions.DontRequireReceiver);
			model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			model = riderModelItem.defaultObj.gameObject;
			model.transform.parent = container;
			model.transform.localScale = Vector3.one * 0.5f;
			model.transform.localPosition = new Vector3(0f, 1.31f, 0f);
			model.transform.localEulerAngles = Vector3.one;
		}
		// The returned callback captures this model and replays a random idle on it each time it
		// is invoked.
		return new BasicSelectItemUI.UpdateModel(delegate(object sender)
		{
			model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3), SendMessageOptions.DontRequireReceiver);
		});
	}

	protected override string getGradeSpriteNameByIndex(int index)
	{
		// Indexes at or beyond the rider count are the gift node, shown with grade_S.
		if (index >= this.GetItemCount())
		{
			return "grade_S";
		}
		Rider rider = RiderManager.instance.getRider(930 + index);
		return rider.gradeSpriteName;
	}

	protected override bool showGrade()
	{
		return true;
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel("RiderUI", false);
		// GameObject.Find needs an active object named Start in the scene, or the SendMessage call
		// has nothing to run on.
		GameObject.Find("Start").SendMessage("cameraBackFromRider");
	}

	public void OnRiderEquipChanged(object sender, GameEvent evt)
	{
		this.CheckEquipStatue();
	}

	public void OnRiderModelDownloaded(object sender, GameEvent evt)
	{
		// Only a download for the rider on screen matters. Resetting preSelectIndex makes the next
		// refresh treat the selection as new; an owned rider is then equipped before the page is
		// rebuilt.
		OnRiderModelDownloadedEvent onRiderModelDownloadedEvent = (OnRiderModelDownloadedEvent)evt;
		if (onRiderModelDownloadedEvent.riderId == this.mRider.itemId)
		{
			this.preSelectIndex = -1;
			this.isDirty = true;
			this.UpdateNodes();
			if (ItemManager.instance.GetItem((ItemID)(930 + this.curSelectIndex)).Count > 0)
			{
				this.Equip();
			}
			this.OnShowItem(this.curSelectIndex);
		}
	}

	private void PlaySelect()
	{
		// Does nothing when no scene model exists yet.
		if (this.riderModel != null)
		{
			this.riderModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void PlayUpgrade()
	{
		if (this.riderModel != null)
		{
			this.riderModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override bool IsAllUnlocked()
	{
		// The all-unlocked state comes only from the package check, not from which riders are
		// owned.
		return CallsManager.instance.isZXJPackage();
	}

	protected override void ShowNoteBuyGift()
	{
	}

	protected void ShowDialog()
	{
		// Cancels any repeated pending call. It returns early if the selection left the gift node
		// or the panel was hidden during the animation.
		base.CancelInvoke("ShowDialog");
		if (!this.isCurPackageNode || !base.gameObject.activeSelf)
		{
			return;
		}
		StartSceneCtrl.instance.TreasureRiderStopAnimation();
		GiftUI.Show(GiftType.ZJGift, new CallBack_Void_B(this.OnNoteBuyGiftResult), false);
	}

	private void OnNoteBuyGiftResult(bool result)
	{
		// Only a successful dialog purchase continues into the normal gift-reward flow.
		if (result)
		{
			this.OnBuyGiftResult(true, -1, -1);
		}
	}

	protected override void FillInfo(LogoItem item, int index)
	{
		// Indexes at or beyond the rider count show the gift logo with grade_S. Rider entries take
		// their grade and small logo from config.
		if (index >= this.GetItemCount())
		{
			item.spGrade.spriteName = "grade_S";
			item.spLogo.spriteName = "pet_gift";
		}
		else
		{
			Rider rider = RiderManager.instance.getRider(930 + index);
			item.spGrade.spriteName = rider.gradeSpriteName;
			item.spLogo.spriteName = rider.smallLogo;
			item.spLogo.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Opens the egg dialog for the rider on screen with the number of fragments still needed.
	/// Example: priceInFragment 30 with 12 owned passes 18. With no fragment id, owned counts as 0,
	/// and the result is not clamped, so owning 40 would pass -10.
	/// </summary>
	public void ShowOpenEgg()
	{
		DebugLog.SendButtonLog(ButtonID.坐骑界面冒险按钮, "");
		Rider rider = RiderManager.instance.getRider(this.mRiderItem.itemId);
		PayConfigItem payConfig = PayConfigManager.getPayConfig(rider.unlockPayItemId);
		int ownedFragments = 0;
		if (payConfig.buyInFragmentId > 0)
		{
			ownedFragments = ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count;
		}
		OpenEggUI.Show(OpenEggFrom.圣兽界面, this.mRiderItem.itemId, payConfig.buyInFragmentId, payConfig.priceInFragment - ownedFragments, 0);
	}
}
