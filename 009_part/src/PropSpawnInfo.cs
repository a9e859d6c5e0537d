using UnityEngine;

/// <summary>A prop laid in an obstacle group (ObstacleGroup.propSpawnInfos): which prop, its chance, its place.</summary>
[System.Serializable]
public class PropSpawnInfo
{
	public int spawnID;
	public float showRate = 1f;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;
}
