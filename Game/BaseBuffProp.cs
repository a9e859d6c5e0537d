using UnityEngine;

/// <summary>
/// A buff prop on the road of the prop race (SpawnType.道具赛道具): the character that runs through
/// it holds its buff (CharacterControl.onGotBuffProp) to use later; a reward prop (isReward) gives
/// the player the run's reward item instead (money, GroundManager.rewardItem).
/// </summary>
public class BaseBuffProp : SpawnBase
{
	/// <summary>The buff's kind, a SkillType.</summary>
	public int buffType = (int)SkillType.SPEEDUP;
	[HideInInspector]
	public bool isReward;
	[HideInInspector]
	public int money;

	void Awake()
	{
		type = SpawnType.道具赛道具;
	}

	public BuffPropInfo Serialize()
	{
		BuffPropInfo info = new BuffPropInfo();
		info.ReadFrom(this);
		info.type = buffType;
		info.duration = duration;
		return info;
	}

	public void DeSerialize(BuffPropInfo info)
	{
		info.WriteTo(this);
	}

	void OnTriggerEnter(Collider other)
	{
		CharacterControl ctrl = other.GetComponentInParent<CharacterControl>();
		if (ctrl == null)
			return;
		if (isReward)
		{
			if (!ctrl.IsPlayer())
				return;
			if (GroundManager.instance != null && GroundManager.instance.rewardItem != null)
				GroundManager.instance.rewardItem.Collect(money);
		}
		else
		{
			BuffPropInfo buff = Serialize();
			ctrl.onGotBuffProp(buff);
		}
		if (SpawnManager.Instance != null)
			SpawnManager.Instance.PutbackSpawnObject(gameObject);
		else
			gameObject.SetActive(false);
	}
}
