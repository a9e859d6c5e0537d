/// <summary>
/// Kinds of level run (G_DataType.CUR_MODELLEVELTYPE): PZDZ ends with the card draw, PAIMING is
/// a ranking level (ModelLevelMessage.levelType).
/// </summary>
public enum EModelLevelType
{
    PZDZ = 1,       //普通闯关
    PAIMING = 2,    //排名
}
