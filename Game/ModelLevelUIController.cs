/// <summary>
/// Holds the level screens' link to the rest of the game, set by DataController at start.
/// </summary>
public class ModelLevelUIController
{
    public static ModelLevelInf ModelLevelImpl;
}
