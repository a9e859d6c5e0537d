/// <summary>
/// A level's state as ModelLevelMessage.mStatue keeps it (saved as an int, 0 when never set).
/// </summary>
public enum LevelStatue
{
    Lock = 0,   //未开启
    Open,       //已开启，未通过
    Complete,   //已通过
}
