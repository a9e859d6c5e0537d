/// <summary>
/// VIP levels as VIPManager.getVipLevel counts them.
/// </summary>
public enum VIPLevel
{
    None_VIP = 0,
    VIP1,
    VIP2,
    VIP3,
}
