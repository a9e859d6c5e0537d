using UnityEngine;

/// <summary>
/// A buff prop of the prop race: as laid in an obstacle group (which, its chance, its place), and as
/// held by the character that took it (its kind, a SkillType, its time, and the character,
/// buffCatser).
/// </summary>
[System.Serializable]
public class BuffPropInfo
{
	public int spawnID;
	public float showRate = 1f;
	public int type;
	public float duration;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;
	[System.NonSerialized]
	public CharacterControl buffCatser;
}
