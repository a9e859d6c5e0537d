/// <summary>
/// What ModelLevelManager.CheckCanGame answers about entering the current level.
/// </summary>
public enum EnterGameResult
{
    Success,
    Last_Level_Not_Complete,    //上一关未通过
    Lock_Physical,              //体力不足
    Lock_Star,                  //星数不足
}
