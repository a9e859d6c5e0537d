/// <summary>
/// Pet animation states numbered implicitly from 0, so inserting a member shifts every later value;
/// Tap_01 and Feed_01 reuse existing values.
/// </summary>
public enum PetAnimState
{
	UIIdle,
	UIIdle1,
	UIIdle2,

	Idle1,
	Idle2,
	BeTap1,
	BeTap2,
	Feed1,
	Feed2,

	Born,

	OnBoat,
	OutBoat,

	LevelUp,
	Hungry,
	Jump, //在水里向上窜
	Down, //鱼被抓上岸后掉到水里
	Die,

	Tap_01 = BeTap1,  //PetAnimsCtrl 的叫法
	Feed_01 = Feed1,
}
