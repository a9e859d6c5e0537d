/// <summary>
/// How the card draw after a level is offered: the last card a VIP card, all cards plain, or no
/// draw at all (ModelLevelInf.GetRewardShowType).
/// </summary>
public enum CardType
{
    最后一张VIP卡牌,
    全普通卡牌,
    关闭,
}
