/*
 * Keeps the task cards loaded from config in a dictionary keyed by card ID. The current card index
 * and the task progress are kept in PlayerUtils storage. m_curTask cycles through 0 to count - 1
 * and is used directly as a dictionary key, so card lookups succeed only for cards whose IDs fall
 * in that range. Progress is stored in three indexed slots that pair with the first three task
 * item IDs of the current card. The single instance is created lazily through intance, and
 * Initialize must run before any card lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskCardsManager
{
    private static TaskCardsManager s_instance;

    public static TaskCardsManager intance
    {
        get
        {
            // The instance is created on first access and then reused.
            if (s_instance == null) s_instance = new TaskCardsManager();
            return s_instance;
        }
    }

    private const string c_task_cards_attrs = "taskCardAttrs";

    /// <summary>
    /// Cards are keyed by their ID, so a later card with the same ID replaces the earlier one.
    /// </summary>
    private Dictionary<int, TaskCardsItem> m_taskCardsManager = new Dictionary<int, TaskCardsItem>();

    public int m_curTask
    {
        set
        {
            // The index is saved immediately and defaults to 0 when nothing has been stored.
            PlayerUtils.Save("task_cur_order", value);
        }
        get
        {
            return PlayerUtils.GetInt("task_cur_order", 0);
        } 
    }

    public void AddTaskID()
    {
        // This advances while the next value is a card index, otherwise it wraps to 0: with 3 cards
        // the sequence is 0, 1, 2, 0.
        if (m_curTask + 1 < m_taskCardsManager.Count)
        {
            m_curTask++;
        }
        else
        {
            m_curTask = 0;
        }
    }

    public void Initialize()
    {
        loadTaskCardsManager();
    }

    /// <summary>
    /// 加载任务卡数据。
    /// </summary>
    private void loadTaskCardsManager()
    {
        List<TaskCardsItem> cards = new List<TaskCardsItem>();
        // The dictionary is not cleared first, so a reload overwrites entries by ID and keeps any
        // others.
        FileUtil.loadConfig<List<TaskCardsItem>>(c_task_cards_attrs, ref cards, OnCfgUpdateResult, false);
        foreach (TaskCardsItem item in cards)
        {
            item.init();
            m_taskCardsManager[item.ID] = item;
        }
    }

    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName.Equals(c_task_cards_attrs))
        {  
            loadTaskCardsManager();
        }
    }
    /// <summary>
    /// 根据ID获取卡牌类型
    /// </summary>
    public TaskCardsItem getTaskCards(int id)
    {
        // An ID that is not present throws a KeyNotFoundException.
        return m_taskCardsManager[id];
    }

    public void initTaskCardsData(TaskCardsData tcd)
    {
        tcd.itemID = -1;
        tcd.itemNumber = 0;
    }

    /// <summary>
    /// 根据道具ID返回道具完成类型
    /// </summary>
    public TaskCardsData getCurrentTaskCardsWithID(int itemID)
    {
        TaskCardsData tcd = new TaskCardsData();
        initTaskCardsData(tcd);

        // itemID stays -1 whether or not there is a match. Only itemNumber changes, to the
        // required count, and an unlisted item leaves it at 0.
        TaskCardsItem item = getTaskCards(m_curTask);
        for (int i = 0; i < item.m_taskItemIDList.Count; i++)
        {
            if (itemID == item.m_taskItemIDList[i])
            {
                tcd.itemNumber = item.m_taskNumberList[i];
                break;
            }
        }
        return tcd;
    }

    public void saveTaskCardsData(TaskCardsData tcd)
    {
        PlayerUtils.Save("taskcardsData_itemid", tcd.itemID);
        PlayerUtils.Save("taskcardsData_itemNumber", tcd.itemNumber);
    }

    public void getTaskCardsData(TaskCardsData tcd)
    {
        // The defaults, -1 and 0, match initTaskCardsData.
        tcd.itemID = PlayerUtils.GetInt("taskcardsData_itemid",-1);
        tcd.itemNumber = PlayerUtils.GetInt("taskcardsData_itemNumber", 0);
    }

    /// <summary>
    /// 只取一组数据，若需要不同关卡可以做修改。
    /// </summary>
    public List<TaskCardsData> getCompleteTaskCardsProgressList()
    {
        List<TaskCardsData> dataList = new List<TaskCardsData>();
        

        TaskCardsItem item = m_taskCardsManager[m_curTask];
        // Exactly three slots are read, so the current card needs at least three task item IDs.
        // Slot i's progress is paired with m_taskItemIDList[i].
        for (int i = 0; i < 3; i++)
        {
            TaskCardsData testData = new TaskCardsData();
            testData.itemID = item.m_taskItemIDList[i];
            testData.itemNumber = PlayerUtils.GetInt("task_cards_data_progress_" + i, 0);
            dataList.Add(testData);
        }

        return dataList;
    }

    public void saveCopmleteTaskCardsProgressList(List<TaskCardsData> result)
    {
        // Slots are written by list position and only itemNumber is saved, so the list order must
        // match the slots that getCompleteTaskCardsProgressList reads.
        for (int i = 0; i < result.Count; i++)
        {
            PlayerUtils.Save("task_cards_data_progress_" + i, result[i].itemNumber);
        }
    }

    public void resetCompleteTaskCardProgressList()
    {
        // Zeroes the same three slots that getCompleteTaskCardsProgressList reads.
        for (int i = 0; i < 3; i++)
        {
            PlayerUtils.Save("task_cards_data_progress_" + i, 0);
        }
    }

    public bool getCompleteTaskCardsWithItemID(int id)
    {
        // This returns true when the ID is among the current card's first three task items,
        // regardless of progress.
        bool result = false;
        List<TaskCardsData> resault = getCompleteTaskCardsProgressList();
        for (int i = 0; i < resault.Count; i++)
	    {
            if (resault[i].itemID == id)
            {
                result = true;
                break;
            }
	    }
        return result;
    }

    /// <summary>
    /// Returns the position of the first entry with a matching itemID, or -1 when none matches.
    /// </summary>
    public int getCompleteTaskCardsWithItemID(int itemID, List<TaskCardsData> list)
    {
        int result = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].itemID == itemID)
            {
                result = i;
                break;
            }
        }
        return result;
    }
}
