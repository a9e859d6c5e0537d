/// <summary>
/// How an NPC obstacle dodges (with the moves up, down, left, right it may make): not at all, or
/// out of the player's lane when the player comes near.
/// </summary>
public enum AIType
{
	无,
	躲避,
}
