using UnityEngine;

/// <summary>
/// An obstacle on the road (pooled by SpawnManager, laid out by its ObstacleGroup from its saved
/// settings, ObstacleComponentFieldInfo). It moves as its type says once the player is near
/// (between two points, along a curve or a broken line, through its first child), plays its
/// animations, and acts on the character that runs into it as its trigger result says: a hit
/// (CharacterGetObstacleEvent; a broken-line catcher hurts instead, an invisible one is a fall off
/// the road), a bounce, a speed-up, or showing its pickup groups. A hit obstacle flies off or breaks
/// and is then recycled.
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
	public int obstacleID;
	public ObstacleType type = ObstacleType.静止;
	public bool random;
	public float randomRate = 1f;
	public bool isRender = true;
	public int totemsAniID = 1;
	public float activeAnimDis = 1f;
	public bool isFowardPlay = true;
	public bool isActiveTargetEffect = true;

	public MoveObstacleAttribute moveObstacleAttribute = new MoveObstacleAttribute();
	public SplineObstacleAttribute splineObstacleAttribute = new SplineObstacleAttribute();
	public BrokenLineAttribute brokenLineAttribute = new BrokenLineAttribute();

	public TriggerResult triggerResult = TriggerResult.碰撞击飞;
	public TriggerResultData triggerData = new TriggerResultData();

	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public AIType aiType = AIType.无;

	public ObstacleAnimType animType = ObstacleAnimType.无;
	public ObstacleAnimClip animClip = new ObstacleAnimClip();
	public ObstacleAnimClip activeAnimClip = new ObstacleAnimClip();
	public AnimationClip[] idleAnimClips = new AnimationClip[0];
	public string[] idleAnimNames = new string[0];
	public float minRandomTime = 3f;
	public float maxRandomTime = 6f;

	/// <summary>While paused the obstacle stands still and its group leaves it in place.</summary>
	[HideInInspector]
	public bool isPause;
	/// <summary>Done with: its group puts it back in the pool.</summary>
	[HideInInspector]
	public bool isRecycle;

	// The run's places of the bounce points (the saved local places when laid out in a run).
	private Vector3 bounceStartLocal;
	private Vector3 bounceTargetLocal;
	private bool isHit;
	private bool activeAnimPlayed;
	private bool isActive;
	private float idleTimer;
	private Vector3 flyVelocity;
	private float flyTime;
	private int dodgeLane;
	private Animation anim;

	/// <summary>The part that moves (its first child) for a moving obstacle, else the obstacle itself.</summary>
	public Transform ObstacleTrans
	{
		get
		{
			if (type != ObstacleType.静止 && transform.childCount > 0)
				return transform.GetChild(0);
			return transform;
		}
	}

	/// <summary>Readies the obstacle for a run: whole, visible as set, not moving until the player comes near.</summary>
	public void Init()
	{
		isPause = false;
		isRecycle = false;
		isHit = false;
		activeAnimPlayed = false;
		flyTime = 0f;
		dodgeLane = 0;
		if (collider != null)
			collider.enabled = true;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.enabled = isRender;
		Transform moving = ObstacleTrans;
		switch (type)
		{
			case ObstacleType.两点移动:
				moveObstacleAttribute.Init(this, moving);
				moveObstacleAttribute.Reset();
				break;
			case ObstacleType.曲线移动:
				splineObstacleAttribute.Init(this, moving);
				break;
			case ObstacleType.折线移动:
				brokenLineAttribute.Init(this, moving);
				break;
		}
		isActive = type == ObstacleType.折线移动 && brokenLineAttribute.StartsAtOnce;
		anim = GetComponentInChildren<Animation>();
		PlayClip(animClip);
		idleTimer = Random.Range(minRandomTime, maxRandomTime);
		if (triggerData.bounceStart != null)
			bounceStartLocal = triggerData.bounceStart.localPosition;
		if (triggerData.bounceTarget != null)
			bounceTargetLocal = triggerData.bounceTarget.localPosition;
	}

	/// <summary>Takes the saved settings; in a run also the saved place in the group.</summary>
	public void Deserialize(ObstacleComponentFieldInfo info, bool isRuntime)
	{
		obstacleID = info.obstacleID;
		random = info.random;
		randomRate = info.randomRate;
		isRender = info.isRender;
		totemsAniID = info.totemsAniID;
		activeAnimDis = info.activeAnimDis;
		isFowardPlay = info.isFowardPlay;
		isActiveTargetEffect = info.isActiveTargetEffect;
		animType = info.animType;
		if (info.animClip != null) animClip = info.animClip;
		if (info.activeAnimClip != null) activeAnimClip = info.activeAnimClip;
		if (info.idleAnimNames != null) idleAnimNames = info.idleAnimNames;
		if (info.idleAnimClips != null) idleAnimClips = info.idleAnimClips;
		minRandomTime = info.minRandomTime;
		maxRandomTime = info.maxRandomTime;
		up = info.up;
		down = info.down;
		left = info.left;
		right = info.right;
		aiType = info.aiType;
		switch (type)
		{
			case ObstacleType.两点移动:
				moveObstacleAttribute.Deserialize(info);
				break;
			case ObstacleType.曲线移动:
				splineObstacleAttribute.Deserialize(info);
				break;
			case ObstacleType.折线移动:
				brokenLineAttribute.Deserialize(info);
				break;
		}
		if (type != ObstacleType.折线移动)
		{
			triggerData.flySpeed = info.flySpeed;
			triggerData.gravity = info.gravity;
			triggerData.accTime = info.accTime;
			bounceStartLocal = info.bounceStart;
			bounceTargetLocal = info.bounceTarget;
			if (triggerData.bounceStart != null) triggerData.bounceStart.localPosition = info.bounceStart;
			if (triggerData.bounceTarget != null) triggerData.bounceTarget.localPosition = info.bounceTarget;
			if (info.pickupTrigger != null) triggerData.pickupTrigger = info.pickupTrigger;
		}
		if (isRuntime)
		{
			transform.localPosition = info.localPosition;
			transform.localRotation = info.localRotation;
			transform.localScale = info.localScale;
		}
	}

	public ObstacleComponentFieldInfo Serialized()
	{
		return ObstacleComponentFieldInfo.CreateObstacleComponentInfo(this);
	}

	/// <summary>A moving part reached the end of a path that does not loop: it plays its active clip.</summary>
	public void onGetTargetPos()
	{
		if (!activeAnimPlayed)
		{
			activeAnimPlayed = true;
			PlayClip(activeAnimClip);
		}
	}

	/// <summary>Knocked away (by a protected character or a clearing skill): flies up and ahead, then recycled.</summary>
	public void OnHitFly()
	{
		if (isHit)
			return;
		isHit = true;
		isPause = true;
		if (collider != null)
			collider.enabled = false;
		Vector3 away = PlayerControl.Instance != null ? PlayerControl.Instance.trans.forward : transform.forward;
		flyVelocity = away * 30f + Vector3.up * 20f;
		flyTime = 1f;
	}

	/// <summary>Broken (a shield or a hit took it): gone from the road, to be recycled.</summary>
	public void OnDestroy()
	{
		isHit = true;
		if (collider != null)
			collider.enabled = false;
		isRecycle = true;
	}

	void Update()
	{
		if (flyTime > 0f)
		{
			flyTime -= Time.deltaTime;
			flyVelocity += Vector3.down * 40f * Time.deltaTime;
			transform.position += flyVelocity * Time.deltaTime;
			if (flyTime <= 0f)
				isRecycle = true;
			return;
		}
		if (isPause || isRecycle || Master.GameState != GameState.Running)
			return;
		Transform player = PlayerControl.Instance != null ? PlayerControl.Instance.trans : null;
		float sqrDistance = player != null ? (player.position - transform.position).sqrMagnitude : float.MaxValue;

		switch (type)
		{
			case ObstacleType.两点移动:
				if (sqrDistance < moveObstacleAttribute.ActiveDistance * moveObstacleAttribute.ActiveDistance)
					moveObstacleAttribute.Update();
				break;
			case ObstacleType.曲线移动:
				if (sqrDistance < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
					splineObstacleAttribute.Logic();
				break;
			case ObstacleType.折线移动:
				isActive |= sqrDistance < brokenLineAttribute.activeDistance * brokenLineAttribute.activeDistance;
				if (isActive)
					brokenLineAttribute.Logic();
				break;
		}

		if (!activeAnimPlayed && !string.IsNullOrEmpty(activeAnimClip.name) && sqrDistance < activeAnimDis * activeAnimDis)
		{
			activeAnimPlayed = true;
			PlayClip(activeAnimClip);
		}
		if (animType == ObstacleAnimType.待机循环 && idleAnimNames.Length > 0 && (idleTimer -= Time.deltaTime) <= 0f)
		{
			idleTimer = Random.Range(minRandomTime, maxRandomTime);
			PlayIdle(idleAnimNames[Random.Range(0, idleAnimNames.Length)]);
		}
		if (aiType == AIType.躲避 && player != null)
			Dodge(player, sqrDistance);
	}

	// An NPC steps out of the player's lane, once, to a side it may move to.
	private void Dodge(Transform player, float sqrDistance)
	{
		if (dodgeLane != 0 || sqrDistance > 30f * 30f || Vector3.Dot(transform.position - player.position, player.forward) < 0f)
			return;
		float side = Vector3.Dot(transform.position - player.position, player.right);
		float laneWidth = PlayerControl.Instance.roadWidth;
		if (Mathf.Abs(side) > laneWidth * 0.5f)
			return;
		if (right && side >= 0f) dodgeLane = 1;
		else if (left) dodgeLane = -1;
		else if (right) dodgeLane = 1;
		if (dodgeLane != 0)
			transform.position += player.right * dodgeLane * laneWidth;
	}

	private void PlayClip(ObstacleAnimClip clip)
	{
		if (anim == null || clip == null || string.IsNullOrEmpty(clip.name) || anim[clip.name] == null)
			return;
		AnimationState state = anim[clip.name];
		state.speed = isFowardPlay ? clip.speed : -clip.speed;
		state.wrapMode = animType == ObstacleAnimType.待机循环 ? WrapMode.Loop : clip.wrapMode;
		anim.Play(clip.name);
	}

	// An idle clip, then back to the loop.
	private void PlayIdle(string name)
	{
		if (anim == null || string.IsNullOrEmpty(name) || anim[name] == null)
			return;
		anim.Play(name);
		if (!string.IsNullOrEmpty(animClip.name) && anim[animClip.name] != null)
			anim.PlayQueued(animClip.name);
	}

	void OnTriggerEnter(Collider other)
	{
		if (isHit || isRecycle || Master.GameState != GameState.Running)
			return;
		CharacterControl ctrl = other.GetComponentInParent<CharacterControl>();
		if (ctrl == null)
			return;
		switch (triggerResult)
		{
			case TriggerResult.碰撞击飞:
				if (!isRender)
				{
					if (ctrl.IsPlayer())
						GameEventDispatcher.dispatcherEvent(this, new CharacterGetDeathEvent(DeathType.掉落死亡));
				}
				else if (type == ObstacleType.折线移动)
				{
					if (ctrl.IsPlayer())
						GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent());
				}
				else
					GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(ctrl));
				break;
			case TriggerResult.弹跳:
				GameEventDispatcher.dispatcherEvent(this, new CharacterBounceEvent(ctrl, transform.TransformPoint(bounceStartLocal),
					transform.TransformPoint(bounceTargetLocal), triggerData.flySpeed, triggerData.gravity));
				break;
			case TriggerResult.加速:
				GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, triggerData.accTime, ctrl));
				break;
			case TriggerResult.生成收集物组:
				if (triggerData.pickupTrigger != null)
				{
					foreach (GameObject go in triggerData.pickupTrigger)
					{
						PickupSpawnGroup group = go != null ? go.GetComponent<PickupSpawnGroup>() : null;
						if (group != null && !group.isSpawned)
						{
							group.ShowPickup();
							group.isSpawned = true;
						}
					}
				}
				break;
		}
	}
}
