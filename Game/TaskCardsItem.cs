using System.Collections.Generic;

/// <summary>
/// A task card row (taskCardAttrs): its goals (items, counts, texts) and rewards (items, counts),
/// each a ','-separated list that init reads into the matching list.
/// </summary>
public class TaskCardsItem
{
    public int ID;
    public string taskItemIDs = "";
    public string taskNumbers = "";
    public string taskInfos = "";
    public string rewardItemIDs = "";
    public string rewardNumbers = "";

    [System.NonSerialized] public List<int> m_taskItemIDList;
    [System.NonSerialized] public List<int> m_taskNumberList;
    [System.NonSerialized] public List<string> m_taskInfoList;
    [System.NonSerialized] public List<int> m_rewardItemIDList;
    [System.NonSerialized] public List<int> m_rewardNumberList;

    public void init()
    {
        m_taskItemIDList = ModelLevelUtil.ChangeStringToIntList(taskItemIDs);
        m_taskNumberList = ModelLevelUtil.ChangeStringToIntList(taskNumbers);
        m_taskInfoList = new List<string>(taskInfos.Split(','));
        m_rewardItemIDList = ModelLevelUtil.ChangeStringToIntList(rewardItemIDs);
        m_rewardNumberList = ModelLevelUtil.ChangeStringToIntList(rewardNumbers);
    }
}
