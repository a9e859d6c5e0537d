/// <summary>
/// What a level asks of the player (ModelLevelMessage.levelType, an int in the level table). The
/// level HUD (levelTypeInUI there) and the runner read the same list. The HUD's own numbers hold:
/// 10 counts circles, 9 has no chest; 20 is the endless boss level the map sends to endless mode.
/// </summary>
public enum LevelType
{
    CatchNPC = 1,       //追捕
    CatchRide = 2,      //抓坐骑
    BossWar = 3,        //打BOSS战
    GetPickup = 4,      //收集物品
    BuffPropMatch = 5,  //道具赛
    GetProp = 6,        //收集道具
    RunTime = 7,        //坚持时间
    GetObstacle = 8,    //撞障碍
    GetCoin = 9,        //收集金币
    RunDistance = 10,   //跑距离（圈数）
    KillBoss = 11,      //击杀BOSS
    PlotTypeMap = 12,   //剧情地图（在场景 4）
    EndlessBoss = 20,   //无尽BOSS
}
