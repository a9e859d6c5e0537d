using UnityEngine;

/// <summary>
/// Base of the runners (the player's PlayerControl, the prop race's NPCControl): the character's
/// movement settings, its parts on the same object (Character, the lane run and spline run states,
/// SkillControl), its ship and model, and the hooks its actions call. The base hooks send each
/// action to the character's model (AnimatorEvent); the player's override adds sound and tasks.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Character))]
[RequireComponent(typeof(SkillControl))]
[RequireComponent(typeof(RunningState))]
[RequireComponent(typeof(SplineRunState))]
public abstract class CharacterControl : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;
	[HideInInspector]
	public Character character;
	[HideInInspector]
	public CharacterState characterState;
	[HideInInspector]
	public RunningState running;
	[HideInInspector]
	public SplineRunState splineRun;
	/// <summary>Set when the movement state was switched (CharacterEventReceiver).</summary>
	[HideInInspector]
	public bool changeCharacterState;

	/// <summary>The forward speed; each segment sets its own (GroundManager).</summary>
	public float currentSpeed = 20f;
	/// <summary>The distance between two lanes; each scene sets its own (GroundManager.roadWidth).</summary>
	public float roadWidth = 5f;
	/// <summary>The upward speed of a jump.</summary>
	public float verticalSpeed = 18f;
	public float gravity = 60f;
	/// <summary>The length of the fall check ray under the character.</summary>
	public float fallDis = 10f;
	/// <summary>Whether finding the road under the character may move GroundManager to the next segment.</summary>
	public bool changeCurGround = true;

	[HideInInspector]
	public bool isRowing;
	[HideInInspector]
	public bool isBalanceShift;
	[HideInInspector]
	public int petId = -1;
	[HideInInspector]
	public int driverId = -1;
	[HideInInspector]
	public TutorialManager tutorialManager;
	public ShipsControl shipsContrl;
	[HideInInspector]
	public SkillControl skillControl;
	[HideInInspector]
	public PlayerModelController characterModelCtrl;
	public PlayerDate characterData = new PlayerDate();
	/// <summary>The speed lines shown while the character is sped up.</summary>
	public GameObject speedParticle;

	// Where a swipe began (touch or mouse), while a finger is down.
	private bool swipeStarted;
	private Vector2 swipeStart;
	private const float SwipeMinDistance = 30f;

	public void Awake()
	{
		trans = transform;
		character = GetComponent<Character>();
		character.playerCtrl = this;
		skillControl = GetComponent<SkillControl>();
		running = GetComponent<RunningState>();
		splineRun = GetComponent<SplineRunState>();
		characterState = running;
		if (shipsContrl == null)
			shipsContrl = GetComponentInChildren<ShipsControl>();
		if (shipsContrl != null)
			shipsContrl.setCharacterContrl(this);
		characterData.init(this);
	}

	void Start()
	{
		Init();
	}

	/// <summary>Readies the character for a run: the lane run state on the middle lane.</summary>
	public virtual void Init()
	{
		tutorialManager = TutorialManager.instance;
		running.Init();
		splineRun.Init();
		running.Reset();
		characterState = running;
		character.trackId = 0;
	}

	void LateUpdate()
	{
		UpdateLate();
	}

	public virtual void UpdateLate()
	{
		if (characterState != null)
			characterState.UpdateLate();
	}

	public bool IsPlayer()
	{
		return this is PlayerControl;
	}

	/// <summary>
	/// The player's swipes (a touch or the mouse dragged at least 30 pixels) go to the movement
	/// state, and to the tutorial while it waits for one.
	/// </summary>
	public void HandleControls()
	{
		SwipeDir dir = SwipeDir.None;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				swipeStarted = true;
				swipeStart = touch.position;
			}
			else if (swipeStarted && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended))
			{
				dir = GetSwipe(touch.position - swipeStart);
				if (dir != SwipeDir.None || touch.phase == TouchPhase.Ended)
					swipeStarted = false;
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			swipeStarted = true;
			swipeStart = Input.mousePosition;
		}
		else if (swipeStarted && Input.GetMouseButtonUp(0))
		{
			swipeStarted = false;
			dir = GetSwipe((Vector2)Input.mousePosition - swipeStart);
		}
		if (dir != SwipeDir.None)
			OnSwipe(dir);
	}

	/// <summary>The arrow keys stand for the four swipes.</summary>
	public void HandleDebugControls()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow)) OnSwipe(SwipeDir.Left);
		else if (Input.GetKeyDown(KeyCode.RightArrow)) OnSwipe(SwipeDir.Right);
		else if (Input.GetKeyDown(KeyCode.UpArrow)) OnSwipe(SwipeDir.Up);
		else if (Input.GetKeyDown(KeyCode.DownArrow)) OnSwipe(SwipeDir.Down);
	}

	private static SwipeDir GetSwipe(Vector2 delta)
	{
		if (delta.magnitude < SwipeMinDistance)
			return SwipeDir.None;
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			return delta.x < 0 ? SwipeDir.Left : SwipeDir.Right;
		return delta.y > 0 ? SwipeDir.Up : SwipeDir.Down;
	}

	private void OnSwipe(SwipeDir dir)
	{
		if (tutorialManager != null)
			tutorialManager.OnSwipe(dir);
		characterState.HandleSwipe(dir);
	}

	public void StopSpeedParticle()
	{
		if (speedParticle != null)
			speedParticle.SetActive(false);
	}

	public virtual void changeTargetTrackId(int trackId)
	{
		character.trackId = trackId;
	}

	public virtual void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15.0f)
	{
		character.trackId = targetTrackId;
	}

	public virtual void onGotBuffProp(BuffPropInfo prop)
	{
		characterData.onGotBuffProp(prop);
	}

	public virtual void OnJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump));
	}

	public virtual void OnRoll()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll));
	}

	public virtual void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump));
	}

	public virtual void OnGround()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground));
	}

	public virtual void OnFall()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall, character.isFall ? 1 : 0));
	}

	public virtual void OnHurt()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt));
	}

	public virtual void OnTurnLeft(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack ? 1 : 0));
	}

	public virtual void OnTurnRight(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack ? 1 : 0));
	}

	public virtual void OnDead(DeathType deathType = DeathType.普通陆地死亡)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead));
	}

	/// <summary>A revived character runs again on its lane road, on the ground.</summary>
	public virtual void OnResurrect()
	{
		running.Reset();
		characterState = running;
	}

	/// <summary>An obstacle the character broke, hurting itself (isHurt) or not; the player counts it for its combo.</summary>
	public virtual void OnDestroyObstacle(bool isHurt, bool isEffect)
	{
		if (isHurt)
			OnHurt();
	}
}
