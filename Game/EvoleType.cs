public enum EvoleType
{
	/// <summary>
	/// Numbering starts at 1, so no member has the value zero.
	/// </summary>
	Evolue_Normal = 1,//普通的宠物合成蛋=1
	Evolue_Suipian,//碎片是=2
	Evolue_Level,//等级=3
}
