using System;
using System.Collections.Generic;

/// <summary>
/// The player's tasks (the table "taskConfig", rows of MainTaskModel): the main line, taken one at
/// a time (curMainTaskIndex), the daily tasks, started afresh each day, and the achievements. The
/// runner reports what the player does (onTaskProgress: a TaskType, its param, 1 endless or 2 level
/// mode); each open task of that type (its taskParam and taskMode 0 take any) counts it, and on
/// reaching its target is complete (OnTaskCompleteEvent). A complete task's reward is given once
/// (getTaskAward). Progress is saved by task id.
/// </summary>
public class TaskManager
{
	private const string MainIndexKey = "task_main_index";
	private const string DailyDateKey = "task_daily_date";

	static TaskManager _instance;

	public static TaskManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TaskManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	public MainTaskModel[] curDailyTaskList = new MainTaskModel[0];
	public List<MainTaskModel> mainTaskList = new List<MainTaskModel>();
	public List<MainTaskModel> achivieTaskList = new List<MainTaskModel>();

	/// <summary>The main task being done now; past the last one it stays on the last.</summary>
	public int curMainTaskIndex
	{
		get { return Math.Min(PlayerUtils.GetInt(MainIndexKey, 0), Math.Max(0, mainTaskList.Count - 1)); }
		set { PlayerUtils.Save(MainIndexKey, value); }
	}

	private void Load()
	{
		List<MainTaskModel> tasks = new List<MainTaskModel>();
		FileUtil.loadConfig("taskConfig", ref tasks);
		List<MainTaskModel> daily = new List<MainTaskModel>();
		foreach (MainTaskModel task in tasks)
		{
			LoadProgress(task);
			if (task.taskKind == 1)
				daily.Add(task);
			else if (task.taskKind == 2)
				achivieTaskList.Add(task);
			else
				mainTaskList.Add(task);
		}
		curDailyTaskList = daily.ToArray();
		CheckDaily();
	}

	/// <summary>A run starts: a new day's daily tasks start afresh.</summary>
	public void onGameStart()
	{
		CheckDaily();
	}

	private void CheckDaily()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (PlayerUtils.GetString(DailyDateKey, "") == today)
			return;
		PlayerUtils.Save(DailyDateKey, today);
		foreach (MainTaskModel task in curDailyTaskList)
		{
			task.curNum = 0;
			task.isComplete = false;
			task.isGotAward = false;
			SaveProgress(task);
		}
	}

	public void onTaskProgress(TaskType type, int param, int mode)
	{
		foreach (MainTaskModel task in curDailyTaskList)
			Progress(task, type, param, mode);
		if (mainTaskList.Count > 0)
			Progress(mainTaskList[curMainTaskIndex], type, param, mode);
		foreach (MainTaskModel task in achivieTaskList)
			Progress(task, type, param, mode);
	}

	private void Progress(MainTaskModel task, TaskType type, int param, int mode)
	{
		if (task.isComplete || task.taskType != (int)type)
			return;
		if ((task.taskParam != 0 && task.taskParam != param) || (task.taskMode != 0 && task.taskMode != mode))
			return;
		task.curNum++;
		if (task.curNum >= task.targetNum)
		{
			task.isComplete = true;
			GameEventDispatcher.dispatcherEvent(this, new OnTaskCompleteEvent(task));
		}
		SaveProgress(task);
	}

	/// <summary>Gives a complete task's reward once; a main task then moves the line on.</summary>
	public void getTaskAward(MainTaskModel task)
	{
		if (task == null || !task.isComplete || task.isGotAward)
			return;
		Item reward = task.getItem();
		if (reward != null)
			ItemManager.instance.AddItem(reward.itemId, reward.Count);
		task.isGotAward = true;
		SaveProgress(task);
		int index = mainTaskList.IndexOf(task);
		if (index >= 0 && index == curMainTaskIndex && index < mainTaskList.Count - 1)
			curMainTaskIndex = index + 1;
	}

	private static void LoadProgress(MainTaskModel task)
	{
		string[] saved = PlayerUtils.GetString("task_" + task.taskId, "").Split(',');
		int num;
		if (saved.Length == 3 && int.TryParse(saved[0], out num))
		{
			task.curNum = num;
			task.isComplete = saved[1] == "1";
			task.isGotAward = saved[2] == "1";
		}
	}

	private static void SaveProgress(MainTaskModel task)
	{
		PlayerUtils.Save("task_" + task.taskId, task.curNum + "," + (task.isComplete ? 1 : 0) + "," + (task.isGotAward ? 1 : 0));
	}
}
