using UnityEngine;

/// <summary>
/// A building laid by a BuildGroup: its prefab's name, its place (rotation as Euler angles) and the
/// state of its BuildComponent, if it has one.
/// </summary>
[System.Serializable]
public class BuildInfo
{
	public string buildName;
	public Vector3 localPosition;
	public Vector3 localRotation;
	public Vector3 localScale = Vector3.one;
	public BuildComponentInfo buildCompInfo;
}
