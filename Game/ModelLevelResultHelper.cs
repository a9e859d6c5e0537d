/*
 * Fills the reward slots of a result panel from a random reward list each time it is enabled or
 * refreshed. Each wheel button handles the reward at a fixed index 0, 1 or 2. If the stored
 * REDPAPER_COLLECT_GOAL value already meets that reward's goal, the goal is spent. Otherwise the
 * big wheel panel opens for that reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelLevelResultHelper : MonoBehaviour {
    public List<RedPaperItemData> m_listItem;
    public List<RedPaperItem> m_listRedPer;
    public UIButton btnRefresh;

    public void OnEnable() {
        refresh();
    }
    private void refresh() {
        int nowEndTime = GameDataManager.getVali(G_DataType.REDPAPER_COLLECT_GOAL);
        int i = 0;
        // i is filled by getRandomRedPaperReward and only decides whether the refresh button shows
        // (above 3).
        m_listRedPer = CallsManager.instance.getRandomRedPaperReward(nowEndTime, ref i);
        // Fills as many slots as both lists allow, then the second loop hides the rest. With 4
        // slots and 2 rewards, slots 0–1 are filled and slots 2–3 are hidden.
        int len = Mathf.Min(m_listItem.Count, m_listRedPer.Count);
        int j = 0;
        for (; j < len; ++j) {
            RedPaperItem item = m_listRedPer[j];
            m_listItem[j].m_objectItem.SetActive(true);
            Item shareItems = ItemManager.instance.GetItem(item.rewardID);
            m_listItem[j].m_spriteIcon.spriteName = shareItems.spriteName;
            m_listItem[j].m_labelDescription.text = shareItems.description;
            m_listItem[j].m_labelName.text = shareItems.name;
        }
        len = m_listItem.Count;
        for (; j < len; ++j) {
            m_listItem[j].m_objectItem.SetActive(false);
        }
        if (btnRefresh != null) {
            btnRefresh.gameObject.SetActive(i > 3);
        }
    }

    public void onClickRefresh() {
        refresh();
    }

    public void onClickWheels0() {
        int nowEndTime = GameDataManager.getVali(G_DataType.REDPAPER_COLLECT_GOAL);
        // Meeting the goal subtracts it from the stored value and updates the panel title instead
        // of opening the wheel; m_listRedPer must hold at least index 0.
        if (nowEndTime >= m_listRedPer[0].goal) {
            nowEndTime = nowEndTime - m_listRedPer[0].goal;
            GameDataManager.setVal(G_DataType.REDPAPER_COLLECT_GOAL, nowEndTime);
            UI_ModelLevelResultPanel.instance.refreshTitleString();
        } else {
            UIBigWheelManager.SharedUIBigWheelManager().init(this.getEndlessType(), m_listRedPer[0].rewardID,
                m_listRedPer[0].rewardNumber);
            UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
        }
    }

    public void onClickWheels1() {
        int nowEndTime = GameDataManager.getVali(G_DataType.REDPAPER_COLLECT_GOAL);
        if (nowEndTime >= m_listRedPer[1].goal) {
            nowEndTime = nowEndTime - m_listRedPer[1].goal;
            GameDataManager.setVal(G_DataType.REDPAPER_COLLECT_GOAL, nowEndTime);
            UI_ModelLevelResultPanel.instance.refreshTitleString();
        } else {
            UIBigWheelManager.SharedUIBigWheelManager().init(this.getEndlessType(), m_listRedPer[1].rewardID,
                m_listRedPer[1].rewardNumber);
            UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
        }
    }

    private int getEndlessType() {
        // The 3 is always overwritten: 0 and -1 map to 0, and any other value passes through.
        int type = 3;
        switch (UI_ModelLevelResultPanel.instance.getEndlessType()) {
        case 0:
        case -1:
            type = 0;
            break;
        default:
            type = UI_ModelLevelResultPanel.instance.getEndlessType();
            break;
        }
        return type;
    }

    public void onClickWheels2() {
        int nowEndTime = GameDataManager.getVali(G_DataType.REDPAPER_COLLECT_GOAL);
        if (nowEndTime >= m_listRedPer[2].goal) {
            nowEndTime = nowEndTime - m_listRedPer[2].goal;
            GameDataManager.setVal(G_DataType.REDPAPER_COLLECT_GOAL, nowEndTime);
            UI_ModelLevelResultPanel.instance.refreshTitleString();
        } else {
            UIBigWheelManager.SharedUIBigWheelManager().init(this.getEndlessType(), m_listRedPer[2].rewardID,
                m_listRedPer[2].rewardNumber);
            UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
        }
    }
}
