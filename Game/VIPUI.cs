/*
 * Shows one VIP level page at a time (name, rewards, bound model and bonus text), and swipes move
 * between levels. Show raises the panel, then ShowPage subscribes to item upgrade events and calls
 * RefreshPage, which picks the level, rebuilds the page and ends with CheckArrow to set the button
 * text. The main button either buys the next level through VIPPayManager or grants the shown
 * level's daily rewards. After rewards are given, the page moves to the next level. Models are
 * cached in rlModes by bound item ID, and models of other items are destroyed on each refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class VIPUI : MonoBehaviour
{
    public const string Name = "VIPUI";

    public static VIPUI instance;
    public VUIUIInfo mUI;
    private Dictionary<int, GameObject> rlModes = new Dictionary<int, GameObject>();
    private VipMessage mShowMessage;
    /// <summary>
    /// The level on screen, which stays -1 until RefreshPage first runs.
    /// </summary>
    int vipLeveLToShow = -1;
    /// <summary>
    /// 显示进阶页面
    /// </summary>
    /// <param name="level"></param>
    /// <param name="depth"></param>
    public static void Show(int level = -1, int depth = -1)
    {
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(level);
    }

    private System.DateTime timeToCollect;

    float time = 0;
    float timeRemain = 0;
    
    private void ShowCloseBtn()
    {
        mUI.rlClose.SetActive(true);
    }

    private void ShowPage(int level)
    {
        Item i = ItemManager.instance.GetItem(ItemID.GOLD);
        UnityEngine.Debug.LogError("金币数量:" + i.Count);
        VIPDebugLog.SendPageLog(VIPPageID.VIP界面);
        // The listener added here is removed in OnClose.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnVIPLevelUp);
        // The interface decides whether the guiding finger shows and whether the full-screen
        // collider is enabled.
        mUI.rlFinger.SetActive(VIPManager.mInf.GetShowFingerInButton());
        mUI.colliderAll.enabled = !VIPManager.mInf.GetCloseAllColliderInVIPUI();
        RefreshPage(level);
    }

    private bool CanLeft()
    {
        // Left is allowed only above level 1 and only while the shown level is above the player's.
        // For example, a level-2 player viewing 4 may go to 3, but viewing 2 may not go to 1.
        if (vipLeveLToShow <= 1 || VIPManager.getVipLevel() >= vipLeveLToShow)
        {
            return false;
        }
        return true;
    }

    private bool CanRight()
    {
        // Right is allowed only when a next level exists and the player owns the shown level, so
        // browsing reaches at most one level past the player's own.
        if (!VIPManager.hasNextLevel(vipLeveLToShow) || VIPManager.getVipLevel() < vipLeveLToShow)
        {
            return false;
        }
        return true;
    }

    void CheckArrow()
    {
        mUI.rlLeft.SetActive(false);
        mUI.rlRight.SetActive(false);


        bool tJoyQiji = (GameDataManager.getValstr(G_DataType.LOGINING_TEST, false) == "0002351");
        // For these channels and SDK checks, when the shown level is above the player's and the
        // player's level has a next one, the button offers to buy: 享受特权 without VIP, 升 级 with VIP.
        if ((GameDataManager.getCurrentChannel() == GameChannel.YIJIEWANG || AldeniaManager.instance.aldeniaSDK.IsCX() ||
            (GameDataManager.getCurrentChannel() == GameChannel.IOSBASE && (GameDataManager.getVali(G_DataType.IS_BASE_IOS_GOLD, false) <= 0) || AldeniaManager.instance.aldeniaSDK.IsCMMM())) && 
            !(VIPManager.getVipLevel() >= vipLeveLToShow || !VIPManager.hasNextLevel(-1)))
        {
            if (!VIPManager.HasVip())
            {
                mUI.labBtn.text = "享受特权";
            }
            else
            {
                mUI.labBtn.text = "升 级";
            }
        }
        else if (VIPManager.HasVip())
        {
            // A VIP player viewing an owned level sees the collected or collect text, based on
            // today's flag for that level. Viewing a higher level shows the upgrade text unless
            // tJoyQiji is set.
            if (VIPManager.getVipLevel() >= vipLeveLToShow)
            {
                if (VIPManager.isTodayHasCollected(vipLeveLToShow))
                {
                    mUI.labBtn.text = "已领取";
                }
                else
                {
                    mUI.labBtn.text = "领 取";
                }
            }
            else
            {
                if (tJoyQiji)
                {
                    mUI.labBtn.text = "领 取";
                }
                else
                {
                    mUI.labBtn.text = "升 级";
                }
            }
        }
        else
        {
            mUI.labBtn.text = "享受特权";
        }
    }

    private void Awake()
    {
        // Show reaches the page only through this static, so it needs the panel to have been
        // created.
        instance = this;
        TouchListener listener = GetComponent<TouchListener>();
        // A swipe reported as left moves to the next level, and any other swipe moves to the
        // previous one.
        listener.mOnSliderListener += delegate(bool isLeft)
        {
            if (isLeft)
            {
                NextLevel();
            }
            else
            {
                PreLevel();
            }
        };

        // Integer Range excludes its maximum, so this picks 5 to 7 hours and scales it by 0.3 to
        // 0.8. For example, 6 * 0.5 = 3 hours, which time then holds as 10800 seconds.
        time = UnityEngine.Random.Range(5, 8);
        time *= UnityEngine.Random.Range(0.3f, 0.8f);
        timeToCollect = System.DateTime.Now.AddHours(time);
        time = time * 3600;
    }
    private void RefreshPage(int level)
    {
        // s is the player's level, at least 1. With no level requested, a VIP player who has
        // collected today sees s + 1 if it exists, and s otherwise; for example, level 3 with five
        // levels shows 4. A player without VIP sees level 1.
        int s = VIPManager.getVipLevel();
        if (s <= 0)
        {
            s = 1;
        }
        if (level <= 0)
        {
            if (VIPManager.HasVip())
            {
                if (VIPManager.isTodayHasCollected(s) && VIPManager.hasNextLevel(s))
                {
                    level = s + 1;
                }
                else
                {
                    level = s;
                }
            }
            else
            {
                level = 1;
            }
        }

        vipLeveLToShow = level;
        // The level must exist in the table, because mShowMessage is read below.
        mShowMessage = VIPManager.getMessage(vipLeveLToShow);
       IEnumerator<int>  it = rlModes.Keys.GetEnumerator();
       int itemId = -1;
       while (it.MoveNext())
        {
            itemId = it.Current;

            // Models of other items are destroyed but their keys stay in rlModes; RefreshModel
            // drops such a key when it meets the destroyed object.
            if (itemId != mShowMessage.bindItemId)
            {
                GameObject.Destroy(rlModes[it.Current]);
            }
        }


        mUI.labLevel.text = mShowMessage.vipName;
        List<Item> items = mShowMessage.getRewards();
        FillRewards(items);
        RefreshModel(mShowMessage.bindItemId,mShowMessage.bindItemLevel);
        FillAddition(mShowMessage.additionId, vipLeveLToShow > VIPManager.getVipLevel());
        CheckArrow();
    }

    private void FillRewards(List<Item> items)
    {
        // Fills as many slots as both lists allow and hides the rest; for example, 3 items and 5
        // slots show slots 0 to 2 and hide 3 and 4.
        int len = Math.Min(items.Count, mUI.rewards.Count);

        VIPRewardItemUI rewardItem;
        for (int i = 0; i < len; i++)
        {
            rewardItem = mUI.rewards[i];
            Item item = items[i];
            rewardItem.gameObject.SetActive(true);
            rewardItem.BindData(item);
        }
        len = mUI.rewards.Count;
        for (int i = items.Count; i < len; i++)
        {
            rewardItem = mUI.rewards[i];
            rewardItem.gameObject.SetActive(false);
        }
    }

    void RefreshModel(int itemId,int level)
    {
        GameObject mod = null;
        bool createMode = true;
        Item item = ItemManager.instance.GetItem(itemId);
        // A cached key whose model was destroyed is dropped so a new model is made, while a live
        // cached model is reused.
        if (rlModes.ContainsKey(itemId))
        {
            mod = rlModes[itemId];
            if (mod == null)
            {
                rlModes.Remove(itemId);
            }
            else
            {
                createMode = false;
            }
        }

        float scale = 1;
        Vector3 pos = Vector3.zero;
        Vector3 rotate = Vector3.zero;
        string iconName = "";
        bool isModle;
        // The interface always returns a model, and that model is destroyed below when the cached
        // one is reused. isModle chooses between the two transform sets for pets and riders.
        GameObject go = VIPManager.mInf.RefreshModel(itemId, level,createMode, out iconName, out isModle);
        // Scale, position and rotation come from the inspector values for the item's tag. An
        // unmatched tag keeps scale 1 at the origin with no rotation.
        if (item.tag == "role")
        {
            scale = mUI.roleScale;
            pos = mUI.rolePos;
            rotate = mUI.roleRotate;
        }
        else if (item.tag == "pet")
        {
            if (!isModle)
            {
                scale = mUI.petScale;
                pos = mUI.petPos;
                rotate = mUI.petRotate;
            }
            else
            {
                scale = mUI.defaultPetScale;
                pos = mUI.defaultPetPos;
                rotate = mUI.defaultPetRotate;
            }
        }
        else if (item.tag == "rider")
        {
            if (!isModle)
            {
                scale = mUI.riderScale;
                pos = mUI.riderPos;
                rotate = mUI.riderRotate;
            }
            else
            {
                scale = mUI.defaultRiderScale;
                pos = mUI.defaultRiderPos;
                rotate = mUI.defaultRiderRotate;
            }
        }
        else if (item.tag == "skin")
        {
            scale = mUI.roleScale;
            pos = mUI.rolePos;
            rotate = mUI.roleRotate;
        }
        else if (item.tag == "equipment")
        {
            scale = mUI.equipmentScale;
            pos = mUI.equipmentPos;
            rotate = mUI.equipmentRotate;
        }

        m_labelTitle.text = item.name;
        m_labelInfo.text = item.description;
        mUI.spLevel.spriteName = iconName;
        mUI.spLevel.MakePixelPerfect();
        if (createMode)
        {
            // Only a new model is parented, moved to the UI layer and placed; a reused model keeps
            // its earlier transform.
            mod = go;
            mod.transform.parent = mUI.modelContainer;
            NGUITools.SetLayer(mod, LayerMask.NameToLayer("UI"));
            mod.transform.localScale = scale * Vector3.one;
            mod.transform.localPosition = pos;
            mod.transform.localEulerAngles = rotate;
            rlModes.Add(itemId, mod);
        }
        else
        {
            GameObject.Destroy(go);
        }

        if (mod != null)
        {
            // Plays the selection animation if the model has a handler for it; otherwise nothing
            // happens.
            mod.SendMessage("playSelectRoleAni",0,SendMessageOptions.DontRequireReceiver);
        }
    }

    public UILabel m_labelTitle;
    public UILabel m_labelInfo;
    void FillAddition(int additionId, bool up)
    {
        string desc = "";
        string itemDesc = VIPManager.mInf.GetAdditionDesc(additionId);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            desc = itemDesc;
            // Commas become line breaks, so a,b shows on two lines. Empty text gives an empty
            // label.
            desc = desc.Replace(',', '\n');
        }

        mUI.labDesc.text = desc;
    }

    private bool lockButton = false;
    public void PreLevel()
    {
        // lockButton blocks further page changes for 0.5 seconds, until UnLockButton runs.
        if (!CanLeft() || lockButton)
        {
            return;
        }
        lockButton = true;
        Invoke("UnLockButton", 0.5f);
        RefreshPage(vipLeveLToShow - 1);
    }

    void UnLockButton()
    {
        lockButton = false;
    }

    public void NextLevel()
    {
        if (!CanRight() || lockButton)
        {
            return;
        }
        lockButton = true;
        Invoke("UnLockButton", 0.5f);
        RefreshPage(vipLeveLToShow + 1);
    }

    public void OnClose()
    {
        // Cancels any pending ShowCloseBtn call before hiding.
        CancelInvoke("ShowCloseBtn");
        UIManager.instance.HidePanel(Name, false);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnVIPLevelUp);
    }

    public void OnCollection()
    {
        VIPDebugLog.SendButtonLog(VIPButtonID.VIP领取按钮);
		Debug.LogError(VIPManager.getVipLevel()+"__"+vipLeveLToShow);
        // A shown level above the player's buys only the player's level plus one, not the shown
        // level.
        if (VIPManager.getVipLevel() < vipLeveLToShow)
        {
           
            VIPPayManager.Pay(VIPManager.getVipLevel() + 1, OnPayResult);
        }
        else
        {
            GiveVIPReward();
        }
    }


    private void GiveVIPReward()
    {
        // Rewards are given once per day for each shown level. A frame later, the page moves to
        // the next level if there is one.
        if (!VIPManager.isTodayHasCollected(vipLeveLToShow))
        {
            mUI.labBtn.text = "已领取";
            List<Item> rewards = mShowMessage.getRewards();
            int len = rewards.Count;
            Item reward = null;
            Item gold = ItemManager.instance.GetItem(ItemID.GOLD);
            UnityEngine.Debug.LogError("金币数量:" + gold.Count);
            // When this runs inside a purchase callback, the tip starts with VIPPayManager's
            // congratulation text; otherwise it starts empty.
            string str = VIPPayManager.m_vipInfoString;
            for (int i = 0; i < len; i++)
            {
                reward = rewards[i];
                ItemManager.instance.AddItem(reward.itemId, reward.Count);
                str = str + reward.name + " x " + reward.Count;
                // Line breaks go between entries and not after the last one.
                if (i != len - 1)
                {
                    str += "\n";
                }
            }
            UnityEngine.Debug.LogError("金币数量:" + gold.Count);
            UIManager.instance.showAlertTip(str);
            VIPManager.setTodayHasCollected(vipLeveLToShow, true);
            StartCoroutine(PlayItemAni());
        }
        else
        {
            UIManager.instance.showAlertTip("今日奖励已领取!");
        }
    }

    private void OnPayResult(bool result)
    {
        if (result)
        {
            // Gives the shown level's bound item if missing, raises it to the bound level if
            // lower, then grants the daily rewards. The item tip appears 1.5 seconds later.
            if (ItemManager.instance.GetItem(mShowMessage.bindItemId).Count <= 0)
            {
                ItemManager.instance.AddItem(mShowMessage.bindItemId, 1);
            }

            if (ItemManager.instance.GetItem(mShowMessage.bindItemId).Level < mShowMessage.bindItemLevel)
            {
                ItemManager.instance.UpgradeItemTo(mShowMessage.bindItemId, mShowMessage.bindItemLevel);
            }



            StartCoroutine(ShowReward(1.5f, "获得 " + ItemManager.instance.GetItem(mShowMessage.bindItemId).name));
            GiveVIPReward();
            CheckArrow();
        }
    }

    IEnumerator ShowReward(float time, string message)
    {
        yield return new WaitForSeconds(time);
        UIManager.instance.showAlertTip(message);
    }

    IEnumerator PlayItemAni()
    {
        yield return null;
        // hasNextLevel(-1) checks the player's own level, not the shown level.
        if (VIPManager.hasNextLevel(-1))
        {
            RefreshPage(vipLeveLToShow + 1);
        }
    }

    public void OnVIPLevelUp(object sender, GameEvent evt)
    {
        ItemUpgradeEvent eve = (ItemUpgradeEvent)evt;
        if ((int)eve.itemId == (int)ItemID.VIP)
        {
        }
    }
}


/// <summary>
/// Holds inspector-set references for the VIP screen, plus one scale, position and rotation set per
/// model kind.
/// </summary>
[System.Serializable]
public class VUIUIInfo
{
    public UILabel labLevel;
    public UILabel labDesc;
    public UILabel labBtn;

    public GameObject rlFinger;

    public BoxCollider colliderAll;
    public GameObject rlClose;
    public GameObject rlLeft;
    public GameObject rlRight;
    public List<VIPRewardItemUI> rewards;
    public Transform modelContainer;
    public UISprite spLevel;

    public UISprite spProgress;
    public GameObject rlEffect;

    public float roleScale;
    public Vector3 rolePos;
    public Vector3 roleRotate;

    public float equipmentScale;
    public Vector3 equipmentPos;
    public Vector3 equipmentRotate;


    public float defaultRiderScale;
    public Vector3 defaultRiderPos;
    public Vector3 defaultRiderRotate;

    public float riderScale;
    public Vector3 riderPos;
    public Vector3 riderRotate;

    public float defaultPetScale;
    public Vector3 defaultPetPos;
    public Vector3 defaultPetRotate;

    public float petScale;
    public Vector3 petPos;
    public Vector3 petRotate;
}
