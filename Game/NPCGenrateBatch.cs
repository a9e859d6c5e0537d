/*
 * Serializable configuration for NPC spawn batches. NPCGenrateBoCiVONumber pairs a prefab with a
 * count. NPCGenrateBatch holds a spawn list, per-type caps and current counts, road-change and
 * spawn-time ranges, per-type prefab lists and a last-batch flag. ShowSold passes showSoldWeapon
 * to the UI's SoldItem_ShowCurItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NPCGenrateBoCiVONumber
{
    public GameObject npcEnermy;
    public int count;
}
[Serializable]
public class NPCGenrateBatch 
{
    public int bathNum = 1;
    public List<NPCGenrateBoCiVONumber> npcCount; //在第几波要生成哪些npc,生成多少个
    [HideInInspector]
    public int deadNpcChangeNextBatchCount;
    public int maxNpcNormolCount; //一共在地图上存在几个npc
    public int maxNpcSirCount;
    public int maxNpcBossRockCount;
    public int maxNpcBossCarCount;
    /// <summary>
    /// The current counts are hidden from the inspector, unlike the configured max counts above.
    /// </summary>
    [HideInInspector]
    public int curNpcNormolCount; //当前存在几个npc
    [HideInInspector]
    public int curNpcSirCount;
    [HideInInspector]
    public int curNpcBossRockCount;
    [HideInInspector]
    public int curNpcBossCarCount;
    public float minChangeRoadTime; //2个npc之间要切一次路线
    public float maxChangeRoadTime;
    public float maxGenerateTime; //多少秒产生一个npc
    public float minGenerateTime;
   
    //配置的数量

    public List<GameObject> normol;
    public List<GameObject> sir;
    public List<GameObject> bossRock;
    public List<GameObject> bossCar;
    public bool isLastBath = false;

    //外卖员购买武器
    public Weapon showSoldWeapon;
    public void ShowSold()
    {
        PortMgr.portUI.SoldItem_ShowCurItem(showSoldWeapon);
    }

}
