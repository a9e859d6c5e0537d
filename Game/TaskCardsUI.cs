/*
 * Shows the current task card in a sliding panel. Show opens the panel through UIManager, then
 * refresh reads the card index, the card and its progress from TaskCardsManager before filling the
 * task rows, reward rows and stamps. The claim button appears only when every required count is
 * met. Claiming closes the panel, grants the rewards, moves on to the next card and zeroes the
 * progress. Closing plays the tween in reverse and hides the panel after the tween's duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskCardsUI : MonoBehaviour
{

    public const string c_name = "TaskCardsUI";

    /// <summary>
    /// Set in Awake; Show depends on it, so the panel must have awoken before Show is called.
    /// </summary>
    private static TaskCardsUI s_instance;
    public List<GameObject> m_objectTaskItems;
    public List<GameObject> m_objectReward;
    public UIButton m_buttonGetReward;
    public TweenPosition m_tweenPosition;

    private int m_task;
    private TaskCardsItem m_taskItem;

    private List<TaskCardsData> m_taskProgressList;

    public void Awake()
    {
        s_instance = this;
    }

    public void OnEnable()
    {
        // The slide-in plays each time the panel is enabled.
        m_tweenPosition.PlayForward();
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, 0);
        s_instance.refresh();
    }

    public void refresh()
    {
        m_taskProgressList = TaskCardsManager.intance.getCompleteTaskCardsProgressList();
        m_task = TaskCardsManager.intance.m_curTask;
        m_taskItem = TaskCardsManager.intance.getTaskCards(m_task);

        refreshTask();
        refreshReward();
        refreshTaskProgress();
    }

    private void refreshTaskProgress()
    {
        //按钮获取是否可以领取。
        bool reward = true;
        // Stamp objects and progress entries are indexed by the same i, so each list needs as many
        // entries as m_taskNumberList. A requirement of 5 with progress 5 shows the stamp, while 6
        // against 5 hides it and hides the button.
        for (int i = 0; i < m_taskItem.m_taskNumberList.Count; i++)
        {
            GameObject objectStamp = m_objectTaskItems[i].transform.FindChild("Spritestamp").gameObject;
            if (m_taskItem.m_taskNumberList[i] > m_taskProgressList[i].itemNumber)
            {
                objectStamp.SetActive(false);
                reward = false;
            }
            else
            {
                objectStamp.SetActive(true);
            }
        }
        m_buttonGetReward.gameObject.SetActive(reward);
    }

    private void refreshTask()
    {
        for (int i = 0; i < m_objectTaskItems.Count; i++)
        {
            UILabel label = m_objectTaskItems[i].transform.FindChild("Labeltask").GetComponent<UILabel>();
            // The label shows the task text, "==", then the stored progress count.
            label.text = m_taskItem.m_taskInfoList[i] + "==" + m_taskProgressList[i].itemNumber;
            UISprite iconSprite = m_objectTaskItems[i].transform.FindChild("taskIcon").GetComponent<UISprite>();
            Item item = ItemManager.instance.GetItem(m_taskItem.m_taskItemIDList[i]);
            iconSprite.spriteName = item.spriteName;
        }
    }

    private void refreshReward()
    {
        for (int i = 0; i < m_objectReward.Count; i++)
        {
            UISprite sprite = m_objectReward[i].transform.FindChild("Sprite").GetComponent<UISprite>();
            Item item = ItemManager.instance.GetItem(m_taskItem.m_rewardItemIDList[i]);
            sprite.spriteName = item.spriteName;

            UILabel label = m_objectReward[i].transform.FindChild("Label").GetComponent<UILabel>();
            // Shows the item name, "X", then the reward count.
            label.text = item.name + "X" + m_taskItem.m_rewardNumberList[i];
        }
    }

    public void onClickGotReward()
    {
        // The close coroutine only delays the hide, so the rewards below are granted straight
        // away.
        onClickClose();
        for (int i = 0; i < m_taskItem.m_rewardItemIDList.Count; i++)
        {
            //发放奖励。
            switch (m_taskItem.m_rewardItemIDList[i])
            { 
                case 1://钻石
                    ItemManager.instance.AddItem(ItemID.Diamond,m_taskItem.m_rewardNumberList[i]);
                    break;
                case 2://金币
                    ItemManager.instance.AddItem(ItemID.SYS_Gold,m_taskItem.m_rewardNumberList[i]);
                    break;
            }
        }

        // Advancing first and then resetting leaves the new card with zeroed progress.
        TaskCardsManager.intance.AddTaskID();
        TaskCardsManager.intance.resetCompleteTaskCardProgressList();
    }

    public void onClickClose()
    {
        m_tweenPosition.PlayReverse();
        StartCoroutine(close());
    }

    private IEnumerator close()
    {
        // Waiting for the tween's duration lets the reverse slide finish before the panel is
        // hidden; WaitForSeconds counts in scaled time.
        yield return new WaitForSeconds(m_tweenPosition.duration);
        UIManager.instance.HidePanel(c_name, false);
    }


}
