/*
 * Shows the all-star screen: a preview model of one role whose allStar flag is set, a row of page
 * dots and a start button. Show opens the panel and calls showUI on the instance stored by Awake.
 * showUI picks the current role or the next all-star role, and RefreshRole then sets the button
 * text, swaps the preview model and redraws the dots after a short delay. Starting either enters
 * model level m_modelLevel with an owned role, uses one of five free Tifflyra entries, or opens
 * the unlock view, whose callback retries the start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 全明星界面
/// </summary>
public class AllStarUI : MonoBehaviour
{
    public const string c_name = "AllStarUI";
    public static AllStarUI s_instance;
    /// <summary>
    /// Looks up the role's attributes and indexes its skinIds list with the skin ID that
    /// RoleManager reports for the role, so that ID must be a valid index into skinIds.
    /// </summary>
    private int m_skinsID
    {
        get
        {
            var attr = RoleManager.instance.getRoleAttr(m_roleID);
            return attr.skinIds[RoleManager.instance.getSkinIDWithRoleID(m_roleID)];
        }
    }

    /// <summary>
    /// Level ID written to the level manager and to game data when a match starts.
    /// </summary>
    public int m_modelLevel = 5;

    public GameObject m_objectContainer;
    public List<PreData> m_listPreviewNodes;
    public int m_lengthNodes;//显示个数
    public GameObject m_objectFinger;
    public GameObject m_objectFree;
    public UILabel m_labelButton;

    public static void Show(bool isFinger = true)
    {
        UIManager.instance.ShowPanel(c_name);
        s_instance.showUI(isFinger);

    }

    private int m_roleID;//当前显示的角色id

    private GameObject m_roleModle;
    /// <summary>
    /// Destroys the preview model when the panel is disabled, so the next show sets up a fresh one.
    /// </summary>
    public void OnDisable()
    {
        if (m_roleModle != null)
        {
            Destroy(m_roleModle);
        }
    }

    public void Awake()
    {
        // Show relies on this static reference, so the panel must be awake before Show reaches
        // showUI.
        s_instance = this;
    }

    public void showUI(bool isFinger)
    {
        m_objectFinger.SetActive(isFinger);


        // Registers the item count handler; OnClose removes it.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
        m_roleID = RoleManager.instance.curRoleID;
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_roleID);
        if (roleAttr.allStar == 0)//当前选中的角色，但是没有全明星
        {
            // Steps forward through role IDs until one has a nonzero allStar, wrapping to EmmyBear
            // once the ID reaches 100 plus the role count; the loop ends only if at least one role
            // is an all-star.
            do
            {
                m_roleID++;
                if (m_roleID >= 100 + RoleManager.instance.getRoleCount())
                {
                    m_roleID = (int)ItemID.EmmyBear;
                }
                roleAttr = RoleManager.instance.getRoleAttr(m_roleID);
            } while (roleAttr.allStar == 0);
        }
        initNodes();
        this.RefreshRole();
    }

    private void initNodes()
    {
        m_lengthNodes = RoleManager.instance.getAllStarCount();
    }

    /// <summary>
    /// 刷新角色节点选中
    /// </summary>
    private void refreshNodes()
    {
        // Width of the dot row at 40 units per gap, used to centre it: with three dots it is 80,
        // giving x positions -40, 0 and 40.
        float fLengthNodes = (m_lengthNodes - 1) * 40;
        int index = 0;
        for (int i = 0; i < RoleManager.instance.getRoleCount(); i++)
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr((int)ItemID.EmmyBear + i);
            if (roleAttr.allStar == 1)
            {
                UISprite node;
                // When there are more all-star roles than nodes, clones the first node under the
                // same parent and records the role ID on it; nodes that already exist keep the
                // itemID set on them.
                if (index >= m_listPreviewNodes.Count)
                {
                    node = Instantiate(m_listPreviewNodes[0].node) as UISprite;
                    node.transform.parent = m_listPreviewNodes[0].node.transform.parent;
                    node.transform.localScale = Vector3.one;
                    node.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    PreData data = new PreData();
                    data.node = node;
                    data.itemID = (int)ItemID.EmmyBear + i;
                    m_listPreviewNodes.Add(data);
                }

                UISprite spriteNode = m_listPreviewNodes[index].node.GetComponent<UISprite>();
                spriteNode.transform.localPosition = new Vector3(index * 40 - fLengthNodes / 2, 0, 0);
                // The dot whose itemID matches the shown role gets the selected sprite, and every
                // other dot gets the plain one.
                spriteNode.spriteName = m_listPreviewNodes[index].itemID == m_roleID ? "zhujiemian_8" : "zhujiemian_9";
                index++;
            }
        }
    }

    /// <summary>
    /// 点击升级
    /// </summary>
    public void onClickUpgrade()
    {
        var item = ItemManager.instance.GetItem(m_roleID);
        // An owned role goes to the upgrade view; otherwise the unlock view opens, and its
        // callback starts the game on success.
        if (item.Count > 0)
        {
            UpgradeInGame.Show(m_roleID,false);
        }
        else
        {
            LockRoleViewUI.Show(m_roleID, callback_startGame, true);
        }
    }
    
    /// <summary>
    /// 点击开始
    /// </summary>
    public void onClickStartGame()
    {

        // Number of free entries used so far, read from saved player data.
        int u9started = PlayerUtils.GetInt("all_star_enter_times___");
        var item = ItemManager.instance.GetItem(m_roleID);
        if (item.Count > 0)
        {
            
            // Owned role: hides the menu panels, saves the role choice, and sets the UFO type,
            // level and view type before entering the model level.
            UIManager.instance.HidePanel("MainPanel");
            CallsManager.instance.setCountryID(MODELLEVEL_COUNTRY.MODEL_MARS);
            UIManager.instance.HidePanel(AllStarUI.c_name);
            UIManager.instance.HidePanel("SelectModelUI");
            DataController.instance.SaveGameData(m_roleID);

            GameDataManager.setVal(G_DataType.UfoType, 2);
            ModelLevelManager.instance.CurLevelID = this.m_modelLevel;
			ModelLevelManager.instance.CurBearStandAt = this.m_modelLevel;
            GameDataManager.setVal(G_DataType.CurModelLevel, this.m_modelLevel);
            GameDataManager.setVal(G_DataType.ModelViewType, 5);
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
        }
        // 前5次玩全明星免费给缇芙莱亚
        else if (m_roleID == (int)ItemID.Tifflyra && u9started < 5)
        {
            // The counter is saved before entering, so each free start uses up one of the five
            // entries; RefreshRole reads the same key to decide whether to show the free label.
            PlayerUtils.Save("all_star_enter_times___", u9started + 1);
            UIManager.instance.HidePanel("MainPanel");
            CallsManager.instance.setCountryID(MODELLEVEL_COUNTRY.MODEL_MARS);
            UIManager.instance.HidePanel(AllStarUI.c_name);
            UIManager.instance.HidePanel("SelectModelUI");
            DataController.instance.SaveGameData(m_roleID);

            GameDataManager.setVal(G_DataType.UfoType, 2);
            ModelLevelManager.instance.CurLevelID = this.m_modelLevel;
			ModelLevelManager.instance.CurBearStandAt = this.m_modelLevel;
            GameDataManager.setVal(G_DataType.CurModelLevel, this.m_modelLevel);
            GameDataManager.setVal(G_DataType.ModelViewType, 5);
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
        }
        else
        {
            // Neither owned nor free: opens the unlock view, whose callback reruns this method on
            // success, together with the all-star purchase view.
            LockRoleViewUI.Show(m_roleID, callback_startGame, true );
            UIBuyAllStar.Show();
        }
    }

    private void callback_startGame(bool bl)
    {
        // Only a true result retries the start; false leaves the screen unchanged.
        if (bl)
        {
            this.onClickStartGame();
        }
    }

    bool CheckRoleModel()
    {
        var item = ItemManager.instance.GetItem(m_roleID);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_roleID);
        // For an item tagged role whose model is not yet present, asks whether to fetch it and
        // returns false; the download starts only on confirm.
        if (item.tag == "role" && !RoleModelManager.Instance.HasRoleModel(roleAttr.roleId))
        {
            Debug.LogError("提示下载人物");
            NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadRoleCallBack);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 确定下载回调
    /// </summary>
    /// <param name="result"></param>
    private void OnConfirmDownloadRoleCallBack(bool result)
    {
        if (result)
        {
            DownRoleModelUI.DownloadRole(m_roleID);
        }
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    public void onClickClose()
    {
        UIManager.instance.HidePanel(c_name);
        ExcitingEventsUI.Show(ExcitEnterFrom.NONE);
    }

    public void onClickNext()
    {
        RoleAttr attr = null;
        do
        {
            m_roleID++;
            // Past the last ID the search wraps to EmmyBear, and roles whose allStar is zero are
            // skipped.
            if (m_roleID >= 100 + RoleManager.instance.getRoleCount())
            {
                m_roleID = (int)ItemID.EmmyBear;
            }

            attr = RoleManager.instance.getRoleAttr(m_roleID);

        } while (attr.allStar == 0);

        this.RefreshRole();
    }

    public void onClickPre()
    {
        RoleAttr attr = null;
        do
        {
            m_roleID--;
            // Going below EmmyBear wraps to EmmyBear plus the role count minus one.
            if (m_roleID < (int)ItemID.EmmyBear)
            {
                m_roleID = (int)ItemID.EmmyBear + RoleManager.instance.getRoleCount() - 1;
            }

            attr = RoleManager.instance.getRoleAttr(m_roleID);

        } while (attr.allStar == 0);
        this.RefreshRole();
    }

    private void RefreshRole()
    {
        int u9started = PlayerUtils.GetInt("all_star_enter_times___");
        var item = ItemManager.instance.GetItem(ItemID.Tifflyra);
        // The free label shows only while Tifflyra is displayed, not owned, and fewer than five
        // free entries have been used.
        if (item.Count <= 0 && m_roleID == (int)ItemID.Tifflyra && u9started < 5)
        {
            this.m_objectFree.SetActive(true);
            this.m_labelButton.text = "免费比赛";
        }
        else
        {
            this.m_objectFree.SetActive(false);
            this.m_labelButton.text = "开始比赛";
        }
        this.SetRoleModel(m_roleID, m_skinsID);
        // The dots are redrawn 0.1 seconds later through Invoke by method name, so renaming
        // refreshNodes would stop this call from finding it.
        Invoke("refreshNodes", 0.1f);
    }

    private void RepeatSendMessge()
    {
        if (m_roleModle != null)
        {
            // Runs every 10 seconds: stores the role's equipment value, then resends the skin and
            // selection animation messages to the current model; receivers are optional.
            int equipV = EquipmentManage.instance.getEquipmentStream(m_roleID);
            GameDataManager.setVal(G_DataType.TargetStrenState, equipV);
            m_roleModle.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID(m_roleID), SendMessageOptions.DontRequireReceiver);
            m_roleModle.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(m_roleID), SendMessageOptions.DontRequireReceiver);
            m_roleModle.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID(m_roleID), SendMessageOptions.DontRequireReceiver);
            int retult = RoleManager.instance.getSkinIDWithRoleID(m_roleID);
            Debug.LogError("RepeatSendMessge:" + retult);
        }
    }

    private void SetRoleModel(int roleId, int skinId)
    {
        GameObject obj = null;
        RoleModelItem roleItem = RoleManager.instance.getRoleModel(roleId, skinId);
        // Uses the role model's prefab when flagged as one, otherwise its default object.
        if (roleItem.isPrefab)
        {
            obj = roleItem.prefab;
        }
        else
        {
            obj = roleItem.defaultObj.gameObject;
        }
        // The equipment value is stored in game data before the messages are sent to the model.
        int equipV = EquipmentManage.instance.getEquipmentStream(m_roleID);
        GameDataManager.setVal(G_DataType.TargetStrenState, equipV);

        obj.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID(m_roleID), SendMessageOptions.DontRequireReceiver);
        obj.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(m_roleID), SendMessageOptions.DontRequireReceiver);
        // The old model is destroyed before the new one is assigned, so m_roleModle holds a single
        // preview.
        if (m_roleModle != null)
        {
            Destroy(m_roleModle);
        }
        m_roleModle = obj;
        // Puts the model on the UI layer and parents it to the container at the origin, with unit
        // scale and no rotation.
        NGUITools.SetLayer(m_roleModle, LayerMask.NameToLayer("UI"));
        m_roleModle.transform.parent = m_objectContainer.transform;
        m_roleModle.transform.localScale = Vector3.one;
        m_roleModle.transform.localPosition = Vector3.zero;
        m_roleModle.transform.localRotation = Quaternion.Euler(Vector3.zero);

        // Cancels any earlier repeat before scheduling a new one, first after 10 seconds and then
        // every 10 seconds.
        CancelInvoke("RepeatSendMessge");
        InvokeRepeating("RepeatSendMessge", 10, 10);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_roleID);
        int exEquipment = EquipmentManage.instance.getExclusiveEquipID(roleAttr.roleId);
        // The value is 1 when the role has an exclusive equipment ID above zero and owns at least
        // one of it, otherwise 0; together with the role ID minus 100, it picks the sound.
        int exgl = exEquipment > 0 ? ItemManager.instance.GetItem(exEquipment).Count > 0 ? 1 : 0 : 0;
        MusicManager.instance.PlayerRoleSound(m_roleID - 100, exgl);
    }

    public void onClickWheels()
    {
        UIBigWheelManager.SharedUIBigWheelManager().init((int)UIBigWheelUserInterface.MainGame, 1, false);
        UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
    }

    public void OnClose()
    {
        // Removes the handler added in showUI before closing.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
        onClickClose();
    }

    private void OnItemCountEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent myEvt = (ItemCountChangeEvent)evt;
        var item = ItemManager.instance.GetItem(myEvt.itemId);

        // When the shown role's item count changes while the panel is active, the start is retried
        // at once.
        if (gameObject.activeSelf && (int)myEvt.itemId == this.m_roleID)
        {
            this.onClickStartGame();//立即开始游戏;
        }
    }
}

/// <summary>
/// Pairs a preview dot with the role ID it marks; itemID stays -1 until set.
/// </summary>
[System.Serializable]
public class PreData
{
    public UISprite node = null;
    public int itemID = -1;
}
