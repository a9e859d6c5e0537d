/// <summary>
/// Item ids that purchases are asked for by (PaymentManager.StartBuyItem, getChargeConfig).
/// </summary>
public static class BuyID
{
    // The VIP card: a purchase of it raises the VIP level (item_charge's "vip" row).
    public const int VIP = (int)ItemID.VIP;
}
