/// <summary>
/// The run's three props, valued as their item ids (the inventory counts them, and PrivilegeUI
/// and GameRunUI.getPrivilegePropNumber number them 20 magnet, 3 shield, 4 double coins). The
/// runner (SkillManager.UseProp) calls the same props MAGNET, SHIELD_SKILL and X2_COINS.
/// </summary>
public enum PropType
{
	Magnet = 20,
	Shield = 3,
	DoubleCoin = 4,

	MAGNET = Magnet,
	SHIELD_SKILL = Shield,
	X2_COINS = DoubleCoin,
}
