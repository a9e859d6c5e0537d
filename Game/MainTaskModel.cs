using System;

/// <summary>
/// A task of the task panel (TaskManager's main, daily and achievement lists): its text and icon,
/// its progress toward targetNum, and its reward taskRewardStr ("itemId_count"), claimed once.
/// </summary>
[Serializable]
public class MainTaskModel
{
	public int taskId;
	/// <summary>0 main, 1 daily, 2 achievement.</summary>
	public int taskKind;
	public int taskType;
	public int taskParam;
	public int taskMode;
	public string taskDescript = "";
	public string taskIconSpriteName = "";
	public string taskRewardStr = "";
	public int targetNum;
	public int curNum;
	public bool isComplete;
	public bool isGotAward;

	/// <summary>The reward: the item with the count the task gives.</summary>
	public Item getItem()
	{
		return WordConfig.ParseReward(taskRewardStr);
	}
}
