/// <summary>
/// The level screens' page ids for the page log (ModelLeveLDebugLog.SendPageLog).
/// </summary>
public enum ModelLevelPageID
{
    大地图,
    翻牌界面,
    关卡结算界面,
    关卡描述界面,
}
