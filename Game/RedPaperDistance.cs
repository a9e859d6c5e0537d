/// <summary>
/// Config row of interval bounds and a price; init does nothing.
/// </summary>
public class RedPaperDistance
{
    public int ID = 0;
    public int minInterval = 0;
    public int maxInterval = 0;
    public int price = 0;
    public void init() {
}
}
