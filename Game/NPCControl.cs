using UnityEngine;

/// <summary>
/// A racer of the prop race: it runs the lanes like the player but steers itself, changing lane now
/// and then and using a buff prop as soon as it holds one. It does not move the road on
/// (changeCurGround off). equipId is the equipment its model wears (ShipsControl.npcInitShips).
/// </summary>
public class NPCControl : CharacterControl
{
	[HideInInspector]
	public int equipId;
	public float minLaneTime = 2f;
	public float maxLaneTime = 5f;

	private bool isRunning;
	private float laneTimer;

	public override void Init()
	{
		base.Init();
		changeCurGround = false;
		laneTimer = Random.Range(minLaneTime, maxLaneTime);
	}

	public void StartRun()
	{
		isRunning = true;
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Run));
	}

	void Update()
	{
		if (!isRunning || Master.GameState != GameState.Running)
			return;
		if ((laneTimer -= Time.deltaTime) <= 0f)
		{
			laneTimer = Random.Range(minLaneTime, maxLaneTime);
			characterState.HandleSwipe(Random.Range(0, 2) == 0 ? SwipeDir.Left : SwipeDir.Right);
		}
		if (characterData.canUseBufferItem())
		{
			BuffPropInfo buff = characterData.buffInfo;
			characterData.buffInfo = null;
			if ((SkillType)buff.type == SkillType.SPEEDUP)
				GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, buff.duration, this));
			else if ((SkillType)buff.type == SkillType.SHIELD)
				skillControl.EquipShield(buff.duration);
		}
		characterState.Move();
	}
}
