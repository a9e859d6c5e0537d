/// <summary>
/// 宠物相关的物品ID定义
/// </summary>
public enum PetItemID
{
	PetXiaobai = 30,

	/// <summary>
	/// Pet1 to Pet3 are 31 to 33, and PetMax is 49, which leaves 34 to 48 unnamed.
	/// </summary>
	Pet1 = 31,
	Pet2 = 32,
	Pet3 = 33,
	PetMax = 49,

	PetNet = 70,

	Fish1 = 71,
	Fish2 = 72,
	Fish3 = 73,
	Fish4 = 74,
	Fish5 = 75,
	Fish6 = 76,
}
