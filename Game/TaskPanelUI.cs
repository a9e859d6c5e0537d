/*
 * Drives a task panel with three tabs (main, achievements, daily); each tab highlights its button
 * and rebuilds a vertical list of task entries. OnEnable shows whichever tab was last selected
 * again, because taskType survives disabling. Each tab handler records the tab, restyles the
 * buttons through SetTaskBtns, fetches its tasks from TaskManager and hands them to CreateItems,
 * which replaces the previous entries. Daily and achievement lists pass through SortTasks first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskPanelUI : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last panel to wake is the one reachable through it.
    /// </summary>
    public static TaskPanelUI instance;

    /// <summary>
    /// The enum values double as indexes: MAIN 0, ACHIEVE 1 and DAILY 2 select the entry of
    /// curTaskPoints in SetTaskBtns, and the same order is used for taskBtns, posesBig and
    /// posesSmall.
    /// </summary>
    private enum TASKTYPE { MAIN, ACHIEVE, DAILY }
    private TASKTYPE taskType = TASKTYPE.MAIN;

    public float largerCoefficient = 1.2f;
    public Transform[] taskBtns;
    public Vector3[] posesBig;
    public Vector3[] posesSmall;

    /// <summary>
    /// Index 0 is the sprite for unselected tab buttons, index 1 the sprite for the selected one.
    /// </summary>
    public string[] spritesName = new string[] { "beartask_6", "beartask_7" };
    public int baseDepth = 5;

    public Transform curTaskPoint;
    public Vector3[] curTaskPoints;


    private void Awake()
    {
        instance = this;
    }

    public void OnEnable()
    {
        Debug.Log("OnEnable");
        switch (taskType)
        {
            case TASKTYPE.DAILY:
                OnDaily();
                break;
            case TASKTYPE.MAIN:
                OnMain();
                break;
            case TASKTYPE.ACHIEVE:
                OnAchieve();
                break;
        }
    }


    /// <summary>
    /// Entries created by the last CreateItems call, kept so the next call can destroy them.
    /// </summary>
    GameObject[] itemList;
    public GameObject item;
    public AchievementList itemParent;

    private float startY = -108.0f;
    public float itemHeight = 170.0f;

    /// <summary>
    /// Destroys the current entries, resets the list parent to its origin and sizes its collider,
    /// then stacks one new entry per model downwards from startY. With the defaults, entry 2 sits
    /// at y = -170 * 2 - 108 = -448. Each entry is filled by AchievementListItem.Refresh.
    /// </summary>
    private void CreateItems(MainTaskModel[] taskModels)
    {
        if (itemList != null)
        {
            for (int i = 0; i < itemList.Length; i++)
            {
                if (itemList[i] == null) continue;
                if (itemList[i].gameObject == null) continue;
                Destroy(itemList[i].gameObject);
            }
        }
        GameObject temp;

        int listNum = taskModels.Length;


        if (itemParent != null)
        {
            itemParent.transform.localPosition = Vector3.zero;
            itemParent.targetPos = Vector3.zero;
        }
        // The collider height covers all entries, e.g. 3 tasks give 3 * 170 = 510.
        StartCoroutine(itemParent.generalCollider(listNum * itemHeight));
        itemList = new GameObject[listNum];
        for (int i = 0; i < listNum; i++)
        {

            temp = Instantiate(item) as GameObject;
            temp.transform.parent = itemParent.transform;
            temp.transform.localPosition = new Vector3(0, -itemHeight * i + startY, 0);
            temp.transform.localScale = Vector3.one;
            itemList[i] = temp;
            itemList[i].GetComponent<AchievementListItem>().Refresh(taskModels[i]);
        }
    }

    /// <summary>
    /// Orders tasks as complete but unclaimed first, then unfinished, then already rewarded,
    /// keeping the input order inside each group. isGotAward is checked before isComplete, so a
    /// rewarded task never lands in the first group.
    /// </summary>
    private MainTaskModel[] SortTasks(MainTaskModel[] models)
    {
        List<MainTaskModel> tasksNeedFinish = new List<MainTaskModel>();
        List<MainTaskModel> tasksCanFinish = new List<MainTaskModel>();
        List<MainTaskModel> tasksGotAward = new List<MainTaskModel>();

        foreach (MainTaskModel tm in models)
        {
            if (tm.isGotAward)
                tasksGotAward.Add(tm);
            else if (tm.isComplete)
                tasksCanFinish.Add(tm);
            else
                tasksNeedFinish.Add(tm);
        }

        tasksCanFinish.AddRange(tasksNeedFinish);

        tasksCanFinish.AddRange(tasksGotAward);

        return tasksCanFinish.ToArray();
    }

    /// <summary>
    /// 每日任务
    /// </summary>
    public void OnDaily()
    {
        Debug.Log("OnDaily");
        taskType = TASKTYPE.DAILY;
        SetTaskBtns();
        MainTaskModel[] daily = TaskManager.instance.curDailyTaskList;
        daily = SortTasks(daily);
        CreateItems(daily);
    }

    /// <summary>
    /// 主线任务
    /// </summary>
    public void OnMain()
    {
        Debug.Log("OnMain");
        taskType = TASKTYPE.MAIN;
       
        SetTaskBtns();
        // Only the current main task is shown, taken from mainTaskList at curMainTaskIndex, so
        // that index must lie within the list.
        MainTaskModel nextTask = TaskManager.instance.mainTaskList[TaskManager.instance.curMainTaskIndex];
        MainTaskModel[] nextTaskArray = new MainTaskModel[1];
        nextTaskArray[0] = nextTask;
        CreateItems(nextTaskArray);
    }


    /// <summary>
    /// 成就
    /// </summary>
    public void OnAchieve()
    {
        Debug.Log("OnAchieve");
        taskType = TASKTYPE.ACHIEVE;
       
        SetTaskBtns();
        // achivieTaskList is copied to an array before sorting, so the source list keeps its own
        // order.
        MainTaskModel[] archieveTasks = TaskManager.instance.achivieTaskList.ToArray();
        archieveTasks = SortTasks(archieveTasks);
        CreateItems(archieveTasks);
    }

    /// <summary>
    /// 任务按钮显示特殊处理
    /// </summary>
    private void SetTaskBtns()
    {
        // The selected tab's button moves to its posesBig slot, grows by largerCoefficient and
        // gets the selected sprite with the highest depth, baseDepth + 2. The other two buttons go
        // to posesSmall at normal scale with depths baseDepth + 1 and baseDepth + 0. With
        // baseDepth 5, the selected button draws over the others at depth 7.
        switch (taskType)
        {
            case TASKTYPE.MAIN:
                taskBtns[0].localPosition = posesBig[0];
                taskBtns[0].localScale = largerCoefficient * Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;


                taskBtns[1].localPosition = posesSmall[1];
                taskBtns[1].localScale = Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[2].localPosition = posesSmall[2];
                taskBtns[2].localScale = Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 0;
                break;
            case TASKTYPE.ACHIEVE:
                taskBtns[1].localPosition = posesBig[1];
                taskBtns[1].localScale = largerCoefficient * Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;

                taskBtns[0].localPosition = posesSmall[0];
                taskBtns[0].localScale = Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[2].localPosition = posesSmall[2];
                taskBtns[2].localScale = Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 0;
                break;
            case TASKTYPE.DAILY:
                taskBtns[2].localPosition = posesBig[2];
                taskBtns[2].localScale = largerCoefficient * Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;

                taskBtns[1].localPosition = posesSmall[1];
                taskBtns[1].localScale = Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[0].localPosition = posesSmall[0];
                taskBtns[0].localScale = Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 0;
                break;
        }
        // Moves the current-tab marker; the enum value picks the entry, e.g. DAILY uses
        // curTaskPoints[2].
        curTaskPoint.localPosition = curTaskPoints[(int)taskType];

    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        // Hides the panel through UIManager under the name BearTaskPanel rather than disabling
        // this object directly.
        UIManager.instance.HidePanel("BearTaskPanel", false);
    }
}
