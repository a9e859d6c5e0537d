/*
 * Declares shared enum types with no behavior of their own: reasons for unlocking or upgrading
 * roles, pets and equipment, the route into the upgrade screen, activity kinds, button
 * identifiers, entry points, gift and page kinds, owner kinds and gestures.
 */
using UnityEngine;

public enum DealRoleReason
{
    Unlock,
    Upgrade,
    QuickUpgrade,
}
public enum DealPetReason
{
    Unlock,
    Upgrade,
    QuickUpgrade,
}
public enum DealEquipmentReason
{
    Unlock,
    Upgrade,
    QuickUpgrade,
}
public enum EnterUpgradeUIReason
{
    Normal, // 从未判断的 
    Level_Model, // 途中升级
    Resurrect, // 复活界面 
    Skin, // 皮肤界面 
}

public enum ActivityType
{
    话费赛 = 1,
    全明星赛 = 2,
    重走世界尽头 = 3,
}

/// <summary>
/// Only the first member has an explicit value, so each later member is one above the one before
/// it. Inserting or reordering members shifts every value that follows.
/// </summary>
public enum ButtonID
{
    关卡模式按钮 = 0,
    无尽模式按钮,

    选人界面大礼包按钮,
    选人界面升级按钮,
    选人界面开始游戏按钮,

    变身界面升级按钮,

    宠物界面升级按钮,
    宠物界面冒险按钮,

    坐骑界面升级按钮,
    坐骑界面冒险按钮,

    升级界面升级按钮,
    升级界面一键满级按钮,

    商店界面按钮,

    选关界面无尽按钮 ,

    星级奖励按钮,

    选关界面十连抽按钮,

    关前推送购买按钮 ,

    关卡描述领取VIP按钮 ,
    关卡描述我要变强按钮 ,
    
    VIP领取按钮,

    结算推送购买按钮,

    复活购买按钮,

    复活按钮,

    游戏中升级,
    游戏中一键满级,

    十连抽单次按钮,
    十连抽十次按钮,
    十连抽再来一次按钮,

    关卡结算领取VIP按钮,
    关卡结算升级按钮,

    运行界面坐骑图标按钮,
    运行界面护盾道具按钮,
    运行界面吸铁石道具按钮,
    运行界面双倍金币按钮,

    升级技能按钮,
    升级人物按钮,
    升级宠物按钮,
    升级坐骑按钮,
    升级装备按钮,

    开始游戏,

    VIP卡牌,

    领取全部按钮,

    BUTTON_CALL,
    WorldTour,
}
public enum ExcitEnterFrom
{
    NONE,
    选人界面,
    大地图,
    待机界面
}

public enum MainGiftType
{
    Pet = 0,
    Role,
    Rider,
    ZXJGift
}

public enum PageType
{
    Skin = 0,
    Pet,
    Rider
}

public enum OwnerType
{
    None = 0,
    Pet = 1,
    Rider = 2
}

public enum Gesture
{
    Left = 0,
    Right,
    Up,
    Down,
    Click,
    Dark,
    ShowTip,
    MeshRoom,
    Slingshot_1,
    SlingShot_2,
    River,
    None
}
