using UnityEngine;

/// <summary>
/// NONE comes last, so STONE, BOOM and GRASS take values 0 to 2.
/// </summary>
public enum Weapon
{
    STONE,
    BOOM,
    GRASS,
    NONE,
    // The boss shooter's UI names the same three weapons Boom, DoubleBullet and SmallAtom.
    Boom = STONE,
    DoubleBullet = BOOM,
    SmallAtom = GRASS
}
public interface IPortUI
{
    void QTE_StartQTE();
    void ChangeWeaponModel(ModelControl model);
    void WeaponCountLable(Weapon weapon);
    void Weapon_SdkSucceedAddCount(int count);
    void WeaponUI_ChooseWeapon();
    void WeaponUI_ChooseWeapon(Weapon _weapon);
    void Weapon_ShowPanel();
    void BreakGlass_ShowGlass();
    void BreakGlass_HideGlass();
    void QTE_ALL_Pause();
    void QTE_ALL_Resume();
    void BathNum_SetCurValue();
    void SoldItem_ShowCurItem(Weapon _weapon);
    void ProvideBathLable_ShowBathLable();
}
public enum SoundState
{
    CLOSE,
    OPEN
}
public enum BloodBarType
{
    NONE,
    NPC,
    NPCBULLET,
    // The boss shooter's UI's names for the same two.
    NpcEnermy = NPC,
    BossBullet = NPCBULLET
}
public enum NpcAI
{
    LOW,
    MIDDLE,
    HARD,
    CRAZY
}
public interface BossInf
{
    /// <summary>
    /// 当bossi捡取金币
    /// </summary>
    void OnPayByBossBuyBullet(int _count, bool _isEmpty);

    bool IsPushSDK(int num);
}
//角色状态
public enum EnermyState
{
    NONE,
    NORMOL,
    ONCAR,
    DEAD_ON_CAR,
    DEAD_BY_BULLET,
    DEAD_BY_GRASS
}
/// <summary>
/// 路上的敌人 种类划分;
/// </summary>
public enum EnermyKind
{
    NONE,
    NORMOL,//绊马索 原地
    BOSSROCK,
    SIR,//ANT & FASTANT
    BOSSCAR,//LONGCAR &FASTCAR
}
/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    /// <summary>
    /// RoadManager moves the track only in START, and PreMovie moves the cutscene road only in
    /// PREPARE.
    /// </summary>
    NONE,
    PREPARE,
    START,
    PAUSE,
    END,
    // The boss shooter's UI calls the state of play RUN and GameReady.
    RUN = START,
    GameReady = START,
    // The runner (Master.GameState) calls the wait before the run Start, the run Running
    // and the pause Pause; a death and a won level are its own.
    Start = PREPARE,
    Running = START,
    Pause = PAUSE,
    Die = END + 1,
    LevelComplete = END + 2
}
/// <summary>
/// 物品的种类划分
/// </summary>
public enum ItemKind
{
    WEAPON,
    PROP
}
/// <summary>
/// 角色站位
/// </summary>
public enum Direction
{
    MIDDLE,
    LEFT1,
    LEFT2,
    LEFT3,
    LEFTOUT,
    RIGHT1,
    RIGHT2,
    RIGHT3,
    RIGHTOUT,
    NONE
}
public enum SDKID
{
    NONE,
    WEAPONBOOM,//炸弹增加;
    WEAPONGRASS,//尖刺增加
    FUHUO,//复活,
}


/// <summary>
/// Static slots for the interface implementations. Each stays null until something assigns it.
/// </summary>
public class PortMgr : MonoBehaviour
{

    public static IPortGame portGame;
    public static IPortUI portUI;
    //音效方法；
    public static IPortSound portSound;

    public static BossInf bossInf;
}
