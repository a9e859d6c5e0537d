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

	/// <summary>Takes the spawn's id, chance and place.</summary>
	public void ReadFrom(SpawnBase spawn)
	{
		spawnID = spawn.spawnID;
		showRate = spawn.showRate;
		localPosition = spawn.transform.localPosition;
		localRotation = spawn.transform.localRotation;
		localScale = spawn.transform.localScale;
	}

	/// <summary>Gives the spawn this id, chance and place.</summary>
	public void WriteTo(SpawnBase spawn)
	{
		spawn.spawnID = spawnID;
		spawn.showRate = showRate;
		spawn.transform.localPosition = localPosition;
		spawn.transform.localRotation = localRotation;
		spawn.transform.localScale = localScale;
	}
}
