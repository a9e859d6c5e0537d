using UnityEngine;

/// <summary>
/// A prop lying on the road (SpawnType.道具): the player who runs through it gets its prop for its
/// duration (SkillManager.UseProp), and it goes back to the pool.
/// </summary>
public class PropSpawn : SpawnBase
{
	public PropType propType = PropType.Magnet;

	void Awake()
	{
		type = SpawnType.道具;
	}

	public PropSpawnInfo Serialize()
	{
		PropSpawnInfo info = new PropSpawnInfo();
		info.ReadFrom(this);
		return info;
	}

	public void DeSerialize(PropSpawnInfo info)
	{
		info.WriteTo(this);
	}

	void OnTriggerEnter(Collider other)
	{
		CharacterControl ctrl = other.GetComponentInParent<CharacterControl>();
		if (ctrl == null || !ctrl.IsPlayer() || SkillManager.Instance == null)
			return;
		LevelModelManager.Collect(LevelType.GetProp);
		SkillManager.Instance.UseProp(propType, duration > 0f ? duration : 10f);
		if (SpawnManager.Instance != null)
			SpawnManager.Instance.PutbackSpawnObject(gameObject);
		else
			gameObject.SetActive(false);
	}
}
