using UnityEngine;

/// <summary>
/// The skills and props acting on a character: shield, magnet, double coins, flight on the pet,
/// the mount ride (and the sleigh), growing big, clearing the obstacles ahead and turning them
/// into coins, each for its time. A skill by id (the role's, the mount's, the pet's) is sent through
/// SkillManager as the effect of its skill row's skillType (with the role's, mount's and VIP's
/// bonuses), which the player's SkillControl then applies (UsePetSkillEvent).
/// It also tells the run screen whether the road the player is on lets the mount be ridden
/// (GroundDriverEvent, from the segment's obstacle group).
/// </summary>
public class SkillControl : MonoBehaviour
{
	[HideInInspector]
	public SkillLauncher skillLauncher = SkillLauncher.PLAYER;
	/// <summary>How long the current ride has lasted, and how long it may last (0: until ended).</summary>
	[HideInInspector]
	public float rideTime;
	[HideInInspector]
	public float rideDuration;

	/// <summary>How high above the road the pet flies.</summary>
	public float flyHeight = 10f;
	public float flySpeedMultiplier = 1f;
	public float growScale = 1.6f;
	/// <summary>How far ahead the clearing skills reach.</summary>
	public float clearDistance = 40f;

	private CharacterControl ctrl;
	private Character character;
	// Time left of each timed effect; a shield equipped for 0 s lasts until a hit.
	private float shieldTime;
	private bool shieldTimed;
	private float magnetTime;
	private float doubleCoinTime;
	private float flyTime;
	private float growTime;
	private float clearTime;
	private bool obstacleToGold;
	private float goldTime;
	private Ground lastGround;

	public bool isDoubleCoin
	{
		get { return doubleCoinTime > 0f; }
	}

	void Awake()
	{
		ctrl = GetComponent<CharacterControl>();
		character = GetComponent<Character>();
	}

	void OnEnable()
	{
		GameEventDispatcher.addListener(UsePetSkillEvent.EVT_TAG, OnUseSkillEvent);
	}

	void OnDisable()
	{
		GameEventDispatcher.removeListener(UsePetSkillEvent.EVT_TAG, OnUseSkillEvent);
	}

	// SkillManager's effects are the player's.
	private void OnUseSkillEvent(object sender, GameEvent evt)
	{
		if (ctrl == null || !ctrl.IsPlayer())
			return;
		UsePetSkillEvent e = (UsePetSkillEvent)evt;
		ApplySkill(e.skillType, e.duration);
	}

	/// <summary>No skill is running (ride, flight, growth) and the game is on.</summary>
	public bool skillCanUse()
	{
		return Master.GameState == GameState.Running && !character.isRide && !character.isFly && !character.isGrowUp;
	}

	/// <summary>The character has a mount, and the road and place let it ride.</summary>
	public bool canUseDriver()
	{
		int driver = ctrl.shipsContrl != null ? ctrl.shipsContrl.driverId : ctrl.driverId;
		if (driver < 0 || character.isRideStop)
			return false;
		return GroundManager.instance == null || GroundManager.instance.groundCanUseDriver;
	}

	/// <summary>With release false, only whether the role skill can be used now; with true, uses it.</summary>
	public bool UseRoleSkill(int skillId, bool release)
	{
		if (!skillCanUse())
			return false;
		SkillV2 skill = GetSkill(skillId, OwnerType.None);
		if (skill == null)
			return false;
		if (release)
			UseSkill(skill, SkillLauncher.PLAYER);
		return true;
	}

	public void UseRolePassiveSkill(int skillId)
	{
		SkillV2 skill = GetSkill(skillId, OwnerType.None);
		if (skill != null)
			UseSkill(skill, SkillLauncher.PLAYER);
	}

	public void UseDriverSkill(int skillId)
	{
		SkillV2 skill = GetSkill(skillId, OwnerType.Rider);
		if (skill != null)
			UseSkill(skill, SkillLauncher.DRIVER);
	}

	/// <summary>The pet's skill; -1 takes the skill of the pet on board.</summary>
	public void UsePetSkill(int skillId)
	{
		if (skillId == -1 && PetManager.SharedPetManager() != null)
		{
			PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(PetManager.SharedPetManager().m_OnBoatPetId);
			if (pet != null)
				skillId = pet.m_Config.m_SkillId;
		}
		SkillV2 skill = GetSkill(skillId, OwnerType.Pet);
		if (skill != null)
			UseSkill(skill, SkillLauncher.PET);
	}

	private static SkillV2 GetSkill(int skillId, OwnerType owner)
	{
		if (skillId < 0 || SkillConfigManager.getSkill(skillId) == null)
			return null;
		if (AdditionManager.instance != null)
			return AdditionManager.instance.CalcSKillAddition(skillId, owner);
		return SkillConfigManager.getSkill(skillId);
	}

	// The effect of the skill's kind, through SkillManager (its events reach ApplySkill).
	private void UseSkill(SkillV2 skill, SkillLauncher launcher)
	{
		skillLauncher = launcher;
		SkillManager manager = SkillManager.Instance;
		if (manager == null)
		{
			ApplySkill((SkillType)skill.skillType, skill.duration);
			return;
		}
		switch ((SkillType)skill.skillType)
		{
			case SkillType.SPEEDUP: manager.SpeedUp(skill); break;
			case SkillType.RIDE_DRIVER: manager.RideDriver(skill); break;
			case SkillType.FLY_BY_PET: manager.FlyByPet(skill); break;
			case SkillType.GrowUp: manager.GrowUp(skill); break;
			case SkillType.MAGNET: manager.UseMagnet(skill); break;
			case SkillType.CLEANOBSTACLE: manager.ClearObstacle(skill); break;
			case SkillType.OBSTACLE_TO_GOLD: manager.ObstacleToGold(skill); break;
			case SkillType.SHIELD: manager.EquipShield(skill); break;
		}
	}

	private void ApplySkill(SkillType type, float duration)
	{
		switch (type)
		{
			case SkillType.SPEEDUP:
				GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, duration, ctrl));
				break;
			case SkillType.MAGNET:
				UseMagnet(duration, skillLauncher);
				break;
			case SkillType.SHIELD:
				EquipShield(duration);
				break;
			case SkillType.FLY_BY_PET:
				character.isFly = true;
				character.flyHeight = transform.position.y + flyHeight;
				character.flySpeedMultiplier = flySpeedMultiplier;
				flyTime = duration;
				break;
			case SkillType.RIDE_DRIVER:
				if (ctrl.shipsContrl != null && !character.isRide)
				{
					ctrl.shipsContrl.startRide();
					rideTime = 0f;
					rideDuration = duration;
				}
				break;
			case SkillType.GrowUp:
				character.isGrowUp = true;
				character.isInvicinble = true;
				if (ctrl.characterModelCtrl != null)
					ctrl.characterModelCtrl.modelTrans.localScale = Vector3.one * growScale;
				growTime = duration;
				break;
			case SkillType.CLEANOBSTACLE:
				clearTime = duration;
				break;
			case SkillType.OBSTACLE_TO_GOLD:
				ObstacleToGold(true);
				goldTime = duration;
				break;
		}
	}

	/// <summary>A shield for time seconds (0: until the next hit); at most 30 a run (PlayerDate).</summary>
	public void EquipShield(float time)
	{
		if (ctrl.characterData != null && !ctrl.characterData.isCanUseShield())
			return;
		character.isShield = true;
		shieldTime = time;
		shieldTimed = time > 0f;
	}

	public void DestroyShield()
	{
		character.isShield = false;
		shieldTime = 0f;
		shieldTimed = false;
		if (ctrl.IsPlayer())
			PropManger.DestroyShield();
	}

	public void UseMagnet(float time, SkillLauncher launcher)
	{
		skillLauncher = launcher;
		character.isMagnet = true;
		magnetTime = time;
	}

	public void UseDoubleCoin(float time)
	{
		doubleCoinTime = time;
	}

	/// <summary>While on, the obstacles ahead turn into a coin each.</summary>
	public void ObstacleToGold(bool isOn)
	{
		obstacleToGold = isOn;
		if (!isOn)
			goldTime = 0f;
	}

	/// <summary>The sleigh was mounted (ShipsControl.StartSleighCar): it races for its ride time.</summary>
	public void UseSleighCarSkill()
	{
		GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, rideDuration, ctrl));
	}

	public void EndFly()
	{
		if (!character.isFly)
			return;
		character.isFly = false;
		character.isFall = true;
		flyTime = 0f;
	}

	public void EndRideDriver()
	{
		if (ctrl.shipsContrl != null)
			ctrl.shipsContrl.endRide();
		rideTime = 0f;
		rideDuration = 0f;
	}

	/// <summary>Ends the skills under way (ride, flight, growth, clearing, coins); props stay.</summary>
	public void endAllSkill()
	{
		EndFly();
		if (character.isRide)
			EndRideDriver();
		EndGrowUp();
		clearTime = 0f;
		ObstacleToGold(false);
	}

	private void EndGrowUp()
	{
		if (!character.isGrowUp)
			return;
		character.isGrowUp = false;
		character.isInvicinble = false;
		growTime = 0f;
		if (ctrl.characterModelCtrl != null)
			ctrl.characterModelCtrl.modelTrans.localScale = Vector3.one;
	}

	void Update()
	{
		if (Master.GameState != GameState.Running && Master.GameState != GameState.LevelComplete)
			return;
		float dt = Time.deltaTime;
		if (shieldTimed && (shieldTime -= dt) <= 0f)
			DestroyShield();
		if (magnetTime > 0f && (magnetTime -= dt) <= 0f)
			character.isMagnet = false;
		if (doubleCoinTime > 0f)
			doubleCoinTime -= dt;
		if (flyTime > 0f && (flyTime -= dt) <= 0f)
			EndFly();
		if (character.isRide && rideDuration > 0f && (rideTime += dt) >= rideDuration)
			EndRideDriver();
		if (growTime > 0f && (growTime -= dt) <= 0f)
			EndGrowUp();
		if (goldTime > 0f && (goldTime -= dt) <= 0f)
			ObstacleToGold(false);
		if (clearTime > 0f)
		{
			clearTime -= dt;
			ClearObstaclesAhead(false);
		}
		if (obstacleToGold)
			ClearObstaclesAhead(true);
		if (ctrl.IsPlayer())
			CheckGroundDriver();
	}

	// The obstacles within clearDistance ahead fly off, or turn into a coin each.
	private void ClearObstaclesAhead(bool toGold)
	{
		Vector3 pos = transform.position;
		foreach (ObstacleComponent obstacle in FindObjectsOfType<ObstacleComponent>())
		{
			if (obstacle.isRecycle || obstacle.isPause || !obstacle.gameObject.activeInHierarchy)
				continue;
			Vector3 toObstacle = obstacle.ObstacleTrans.position - pos;
			if (toObstacle.sqrMagnitude > clearDistance * clearDistance || Vector3.Dot(toObstacle, transform.forward) < 0f)
				continue;
			if (toGold)
			{
				obstacle.OnDestroy();
				if (LTUIInterface.instance != null)
					LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemID.ITEM_COIN, 1);
			}
			else
				obstacle.OnHitFly();
		}
	}

	// On entering a segment, whether its obstacle group lets the mount be ridden.
	private void CheckGroundDriver()
	{
		GroundManager ground = GroundManager.instance;
		if (ground == null || ground.curGround == lastGround)
			return;
		lastGround = ground.curGround;
		bool canUse = true;
		if (lastGround != null)
		{
			foreach (ObstacleGroup group in lastGround.GetComponentsInChildren<ObstacleGroup>())
				canUse &= group.canUseDriver;
		}
		ground.groundCanUseDriver = canUse;
		GameEventDispatcher.dispatcherEvent(this, new GroundDriverEvent(canUse));
	}
}
