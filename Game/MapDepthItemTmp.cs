/// <summary>
/// A map decoration's sprite and height while the editor tool orders their depths: highest first,
/// so the lower ones draw over them.
/// </summary>
public class MapDepthItemTmp : System.IComparable
{
    public float y;
    public UISprite value;

    public int CompareTo(object obj)
    {
        return ((MapDepthItemTmp)obj).y.CompareTo(y);
    }
}
