/// <summary>
/// The privilege wheel's prize for the next run: coins, diamonds and collectibles added at its
/// start, and magnets, shields and double coins.
/// </summary>
public struct Privilege
{
    public int coinNumber;
    public int diamondNumber;
    public int collectNumber;
    public int magnetNum;
    public int shildNum;
    public int doubleCoinNum;
}
