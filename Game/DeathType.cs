/// <summary>
/// How the character died: hit down on the ground, or fallen off the road (a fall death revives at
/// the road's centre line, PlayerControl.resurrectResetPosition).
/// </summary>
public enum DeathType
{
	普通陆地死亡,
	掉落死亡,
}
