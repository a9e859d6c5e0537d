using UnityEngine;

/// <summary>
/// A buff prop of the prop race: as laid in an obstacle group (which, its chance, its place), and as
/// held by the character that took it (its kind, a SkillType, its time, and the character,
/// buffCatser).
/// </summary>
[System.Serializable]
public class BuffPropInfo : PropSpawnInfo
{
	public int type;
	public float duration;
	[System.NonSerialized]
	public CharacterControl buffCatser;
}
