using UnityEngine;

/// <summary>
/// The tutorial of the new player's level (LevelGameModel.newUser), run once: every stepDistance
/// metres the run stops for a move (the gesture's hint of the TutorialPanel's TutorialUI, or an
/// alert), and goes on when the player makes it. After the last move the tutorial is done for
/// good (saved). Read both as isTutorial and IsTutorial.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;

	private const string DoneKey = "tutorial_done";

	public SwipeDir[] steps = { SwipeDir.Left, SwipeDir.Right, SwipeDir.Up, SwipeDir.Down };
	public float stepDistance = 40f;

	[HideInInspector]
	public bool isTutorial;
	/// <summary>The tutorial waits for the player's move (the run slows to a stop meanwhile).</summary>
	[HideInInspector]
	public bool isEnableInput;

	private int step;
	private float distance;
	private Vector3 lastPosition;
	private bool isTracking;

	public bool IsTutorial
	{
		get { return isTutorial; }
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>A tutorial runs in the new player's level until it was once finished.</summary>
	public void Init()
	{
		isTutorial = LevelModelManager.Instance != null && LevelModelManager.Instance.levelID == (int)LevelGameModel.newUser
			&& PlayerUtils.GetInt(DoneKey, 0) == 0;
		isEnableInput = false;
		step = 0;
		distance = 0f;
		isTracking = false;
	}

	void Update()
	{
		if (!isTutorial || isEnableInput || Master.GameState != GameState.Running || PlayerControl.Instance == null)
			return;
		Vector3 pos = PlayerControl.Instance.trans.position;
		if (isTracking)
			distance += (pos - lastPosition).magnitude;
		lastPosition = pos;
		isTracking = true;
		if (distance >= stepDistance * (step + 1) && step < steps.Length)
			ShowTip(steps[step]);
	}

	private void ShowTip(SwipeDir dir)
	{
		isEnableInput = true;
		TutorialUI ui = GetTutorialUI();
		// Gesture lists Left, Right, Up and Down first, as SwipeDir does after None.
		if (ui != null)
			ui.ShowWithDuration((Gesture)(dir - SwipeDir.Left));
		else if (UIManager.instance != null)
			UIManager.instance.showAlertTip("请滑动: " + dir);
	}

	/// <summary>The player's swipe: the one the tip asks for moves the tutorial on.</summary>
	public void OnSwipe(SwipeDir dir)
	{
		if (!isTutorial || !isEnableInput || step >= steps.Length || dir != steps[step])
			return;
		hideCurTutorialTip();
		// The run, slowed to a stop for the move, goes on at its road's speed.
		if (PlayerControl.Instance != null && GroundManager.instance != null && GroundManager.instance.curGround != null)
			PlayerControl.Instance.currentSpeed = GroundManager.instance.curGround.moveSpeed;
		step++;
		if (step >= steps.Length)
		{
			isTutorial = false;
			PlayerUtils.Save(DoneKey, 1);
		}
	}

	public void hideCurTutorialTip()
	{
		TutorialUI ui = GetTutorialUI();
		if (isEnableInput && ui != null)
			ui.Hide();
		isEnableInput = false;
		isTracking = false;
	}

	private TutorialUI GetTutorialUI()
	{
		GameObject panel = UIManager.instance != null ? UIManager.instance.GetPanel("TutorialPanel") : null;
		return panel != null ? panel.GetComponent<TutorialUI>() : null;
	}
}
