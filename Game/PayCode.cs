/// <summary>
/// The level screens' offers, as the pay-intent log (LogSender.SaveIntentPayInfo) names them.
/// </summary>
public enum PayCode
{
    PetGiftbag = 1,     //宠物礼包
    OnlineReward,       //在线奖励双倍领取
    DiamondBag,         //钻石礼包
}
