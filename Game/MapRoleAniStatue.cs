/// <summary>
/// The map role's move: jumping up onto a node or going down.
/// </summary>
public enum MapRoleAniStatue
{
    Jump,
    Dwon,
}
