using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The picker screens' common page (pets, riders, skins): a row of nodes, one per item and one more
/// for the gift package while not everything is unlocked, paged by the arrow buttons or a swipe; the
/// info area, the pay button and the before/after level previews. The screens fill the page for the
/// chosen node (OnShowItem) and answer the inventory's item events.
/// </summary>
public abstract class BasicSelectItemUI : MonoBehaviour
{
	public delegate void UpdateModel(object sender);

	[Serializable]
	public class InfoArea
	{
		public UILabel namelabel;
		public UILabel desLabel;
		public UILabel skillName;
		public UILabel skillDesc;
		public UISprite spGrade;
		public UISprite spEquipFlag;
		public GameObject sliderGroup;
	}

	//付费按钮信息
	[Serializable]
	public class PayInfo
	{
		public GameObject rlContent;
		public GameObject rlFinger;
		public GameObject rlPay1;
		public UILabel labNote;
		public UISprite spCurrencyLogo;
		public UILabel labPrice;
		public UILabel labMoney;
		public UILabel labUpgrade;
		public GameObject rlNums;
		public UILabel labNum;
		public GameObject rlPay2;
		public UILabel labPay2Price;
		public UISprite spPay2CurrencyLogo;
	}

	[Serializable]
	public class BottomInfo
	{
		public GameObject rlDownload;
	}

	//升级前后的对比信息
	[Serializable]
	public class LevelInfo
	{
		public GameObject rlContent;
		public UILabel labName;
		public float modelSize = 1;
		public Vector3 modelPos;
		public Vector3 modelRotate;
		public float textureSize = 1;
		public Vector3 texturePos;
		public Vector3 textureRotate;
		public Transform traBeforeContainer;
		public Transform traAfterContainer;
		public UILabel labDesc1;
		public UISprite spGrade1;
		public UILabel labDesc2;
		public UISprite spGrade2;
	}

	public class TopModelInfo
	{
		public int level;
		public bool isPrefab;
		public GameObject rlBefore;
		public GameObject rlAfter;
	}

	public InfoArea infoArea;
	public PayInfo mPayInfo;
	public BottomInfo mBottomInfo;
	public LevelInfo mLevelInfoUI;
	public StartSceneCtrl sceneCtrl;

	//节点: nodes[0] is the prefab's node, the others are its clones
	public List<Transform> nodes;
	public float nodeSpace = 120;
	public LTAnimation titleAnima;
	public LTAnimation downAnima;

	protected int curSelectIndex;
	protected bool isCurPackageNode;
	protected int itemCount;
	protected bool isDirty = true;
	protected Dictionary<int, TopModelInfo> topModelMap = new Dictionary<int, TopModelInfo>();
	private List<UpdateModel> nodeModels = new List<UpdateModel>();
	private List<GameObject> nodeObjects = new List<GameObject>();
	private string unlockNote = "";

	protected virtual void Awake()
	{
		if (sceneCtrl == null)
		{
			GameObject go = GameObject.Find("Start");
			if (go != null)
			{
				sceneCtrl = go.GetComponent<StartSceneCtrl>();
			}
		}
		TouchListener touch = GetComponent<TouchListener>();
		if (touch != null)
		{
			touch.mOnSliderListener += delegate(bool isLeft)
			{
				if (isLeft)
				{
					OnNext();
				}
				else
				{
					OnPre();
				}
			};
		}
		if (titleAnima != null)
		{
			titleAnima.callback += delegate(LTAnimation anima, bool intro, bool finish)
			{
				if (intro && finish && !isCurPackageNode)
				{
					OnTitleAnimaEnd();
				}
			};
		}
		if (downAnima != null)
		{
			downAnima.callback += delegate(LTAnimation anima, bool intro, bool finish)
			{
				if (intro && finish)
				{
					OnDownAnimaEnd();
				}
			};
		}
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
	}

	protected virtual void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
	}

	// The events reach a screen once it has shown a page.
	private void OnItemCountEvent(object sender, GameEvent evt)
	{
		if (itemCount > 0)
		{
			OnItemCountChanged(ItemManager.instance.GetItem(((ItemCountChangeEvent)evt).itemId));
		}
	}

	private void OnItemUpgradeEvent(object sender, GameEvent evt)
	{
		if (itemCount > 0)
		{
			OnItemUpgrade(ItemManager.instance.GetItem(((ItemUpgradeEvent)evt).itemId));
		}
	}

	/// <summary>
	/// Shows the page at curSelectIndex, which the screen has chosen before calling this.
	/// </summary>
	protected virtual void ShowPage(int id)
	{
		itemCount = GetItemCount();
		isDirty = true;
		SetChoiceRole(curSelectIndex);
	}

	protected int GetNodeCount()
	{
		return IsAllUnlocked() ? itemCount : itemCount + 1;
	}

	protected virtual void SetChoiceRole(int selectIndex)
	{
		curSelectIndex = selectIndex;
		isCurPackageNode = selectIndex >= itemCount;
		UpdateNodes();
		OnShowItem(selectIndex);
		if (isCurPackageNode)
		{
			ShowNoteBuyGift();
		}
		else if (titleAnima != null)
		{
			titleAnima.startIntro();
		}
		else
		{
			OnTitleAnimaEnd();
		}
	}

	public void OnNext()
	{
		SetChoiceRole((curSelectIndex + 1) % GetNodeCount());
	}

	public void OnPre()
	{
		int count = GetNodeCount();
		SetChoiceRole((curSelectIndex - 1 + count) % count);
	}

	/// <summary>
	/// Rebuilds the nodes when they are dirty (a model, a count or the gift node changed), then marks
	/// the chosen one.
	/// </summary>
	protected virtual void UpdateNodes()
	{
		int count = GetNodeCount();
		if (isDirty || nodeModels.Count != count)
		{
			isDirty = false;
			nodeModels.Clear();
			foreach (GameObject model in nodeObjects)
			{
				model.transform.parent = null;
				Destroy(model);
			}
			nodeObjects.Clear();
			while (nodes.Count < count)
			{
				GameObject go = Instantiate(nodes[0].gameObject) as GameObject;
				go.transform.parent = nodes[0].parent;
				nodes.Add(go.transform);
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				Transform node = nodes[i];
				node.gameObject.SetActive(i < count);
				if (i >= count)
				{
					continue;
				}
				node.localPosition = new Vector3(i * nodeSpace - (count - 1) * nodeSpace / 2, 0, 0);
				LogoItem logo = node.GetComponentInChildren<LogoItem>();
				if (Use3DNode())
				{
					// What the screen puts into the node is its model, taken away at the next rebuild.
					int first = node.childCount;
					nodeModels.Add(GetItemModelByIndex(i, node));
					for (int j = first; j < node.childCount; j++)
					{
						nodeObjects.Add(node.GetChild(j).gameObject);
					}
					if (logo != null)
					{
						logo.spLogo.gameObject.SetActive(false);
						logo.spGrade.spriteName = getGradeSpriteNameByIndex(i);
					}
				}
				else
				{
					nodeModels.Add(null);
					if (logo != null)
					{
						FillInfo(logo, i);
					}
				}
				if (logo != null)
				{
					logo.spGrade.gameObject.SetActive(showGrade());
				}
			}
		}
		for (int i = 0; i < count; i++)
		{
			nodes[i].localScale = i == curSelectIndex ? new Vector3(1.3f, 1.3f, 1.3f) : Vector3.one;
		}
		if (SlideTop() && count > 0)
		{
			// The row slides so that the chosen node stands in the middle.
			Transform row = nodes[0].parent;
			row.localPosition = new Vector3(-nodes[curSelectIndex].localPosition.x, row.localPosition.y, row.localPosition.z);
		}
		if (curSelectIndex < nodeModels.Count && nodeModels[curSelectIndex] != null)
		{
			nodeModels[curSelectIndex](this);
		}
	}

	/// <summary>
	/// Hides the level previews of every item but itemId (destroyed when destroy is set) and shows
	/// those of itemId.
	/// </summary>
	protected void ClearTopModels(int itemId, bool destroy = false)
	{
		List<int> keys = new List<int>(topModelMap.Keys);
		foreach (int key in keys)
		{
			TopModelInfo info = topModelMap[key];
			if (key != itemId && destroy)
			{
				Destroy(info.rlBefore);
				Destroy(info.rlAfter);
				topModelMap.Remove(key);
			}
			else
			{
				info.rlBefore.SetActive(key == itemId);
				info.rlAfter.SetActive(key == itemId);
			}
		}
	}

	/// <summary>
	/// The pay button as a caption alone.
	/// </summary>
	protected void ShowAsLabel(string text)
	{
		mPayInfo.rlContent.SetActive(true);
		mPayInfo.rlPay1.SetActive(true);
		mPayInfo.rlPay2.SetActive(false);
		mPayInfo.rlNums.SetActive(false);
		mPayInfo.labUpgrade.text = "";
		mPayInfo.labMoney.gameObject.SetActive(true);
		mPayInfo.labMoney.text = text;
		mPayInfo.labNote.gameObject.SetActive(false);
		mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
		mPayInfo.labPrice.gameObject.SetActive(false);
	}

	/// <summary>
	/// The unlock price: coin before diamond before money; a fragment price takes the main slot when
	/// there is no other price, else the second one.
	/// </summary>
	protected void RefreshUnlockPayInfo(PayConfigItem payItem, string note)
	{
		ItemID currency = ItemID.人民币;
		int price = 0;
		if (payItem.priceInCoin > 0)
		{
			currency = ItemID.金币;
			price = payItem.priceInCoin;
		}
		else if (payItem.priceInDiamond > 0)
		{
			currency = ItemID.钻石;
			price = payItem.priceInDiamond;
		}
		else if (payItem.priceInMoney > 0)
		{
			price = payItem.priceInMoney;
		}
		bool hasFragment = payItem.buyInFragmentId > 0;
		unlockNote = note;
		ShowAsLabel(note);
		if (hasFragment && price > 0)
		{
			mPayInfo.rlPay2.SetActive(true);
			mPayInfo.labPay2Price.text = payItem.priceInFragment.ToString();
			mPayInfo.spPay2CurrencyLogo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
		}
		if (hasFragment || (price > 0 && currency != ItemID.人民币))
		{
			mPayInfo.labMoney.gameObject.SetActive(false);
			mPayInfo.labNote.gameObject.SetActive(true);
			mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
			mPayInfo.labPrice.gameObject.SetActive(true);
			if (price > 0)
			{
				mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(currency).spriteName;
				mPayInfo.labPrice.text = "x" + price;
			}
			else
			{
				mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
				mPayInfo.labPrice.text = payItem.priceInFragment.ToString();
			}
		}
		if (mPayInfo.rlPay2.activeSelf)
		{
			RefreshUnlockPayInfo2();
		}
		else
		{
			RefreshUnlockPayInfo1();
		}
	}

	/// <summary>
	/// The pay button beside the equip button.
	/// </summary>
	protected void ShowEquip()
	{
		mPayInfo.rlContent.SetActive(true);
		mPayInfo.rlPay1.SetActive(false);
		mPayInfo.rlPay2.SetActive(false);
		mPayInfo.labUpgrade.gameObject.SetActive(true);
	}

	/// <summary>
	/// The upgrade button with the levels left.
	/// </summary>
	protected void RefreshUpgradePayInfo(int levelsLeft)
	{
		ShowEquip();
		mPayInfo.labUpgrade.text = "升  级";
		mPayInfo.rlNums.SetActive(true);
		mPayInfo.labNum.text = levelsLeft.ToString();
	}

	protected void HidePayInfo()
	{
		mPayInfo.rlContent.SetActive(false);
	}

	/// <summary>
	/// The animation of a newly got item; OnDownAnimaEnd follows it.
	/// </summary>
	protected void PlayDownAnima()
	{
		if (downAnima != null)
		{
			downAnima.startIntro();
		}
		else
		{
			OnDownAnimaEnd();
		}
	}

	protected virtual void OnDownAnimaEnd()
	{
		isDirty = true;
		UpdateNodes();
	}

	// The caption of the unlock button with one way to pay.
	protected virtual void RefreshUnlockPayInfo1()
	{
		mPayInfo.labNote.text = unlockNote;
	}

	// The caption of the unlock button with two ways to pay.
	protected virtual void RefreshUnlockPayInfo2()
	{
		mPayInfo.labNote.text = unlockNote;
	}

	protected virtual bool Use3DNode()
	{
		return true;
	}

	protected virtual bool SlideTop()
	{
		return true;
	}

	public abstract int GetItemCount();
	public abstract void OnShowItem(int index);
	public abstract void OnTitleAnimaEnd();
	public abstract void Equip();
	public abstract void OnUpgradeClick();
	public abstract void OnItemUpgrade(Item item);
	public abstract void OnItemCountChanged(Item item);
	public abstract UpdateModel GetItemModelByIndex(int index, Transform container);
	protected abstract string getGradeSpriteNameByIndex(int index);
	protected abstract bool showGrade();
	protected abstract bool IsAllUnlocked();
	protected abstract void ShowNoteBuyGift();
	protected abstract void FillInfo(LogoItem item, int index);
}
