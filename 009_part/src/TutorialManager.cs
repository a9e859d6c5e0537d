using UnityEngine;

/// <summary>
/// The tutorial of the new player's level (LevelGameModel.newUser), run once: every stepDistance
/// metres the run stops for a move (a tip on the TutorialPanel, the child named after the swipe, or
/// an alert), and goes on when the player makes it. After the last move the tutorial is done for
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
		GameObject tip = GetTip(dir);
		if (tip != null)
			tip.SetActive(true);
		else if (UIManager.instance != null)
			UIManager.instance.showAlertTip("请滑动: " + dir);
	}

	/// <summary>The player's swipe: the one the tip asks for moves the tutorial on.</summary>
	public void OnSwipe(SwipeDir dir)
	{
		if (!isTutorial || !isEnableInput || step >= steps.Length || dir != steps[step])
			return;
		hideCurTutorialTip();
		step++;
		if (step >= steps.Length)
		{
			isTutorial = false;
			PlayerUtils.Save(DoneKey, 1);
		}
	}

	public void hideCurTutorialTip()
	{
		if (isEnableInput && step < steps.Length)
		{
			GameObject tip = GetTip(steps[step]);
			if (tip != null)
				tip.SetActive(false);
		}
		isEnableInput = false;
		isTracking = false;
	}

	private GameObject GetTip(SwipeDir dir)
	{
		GameObject panel = UIManager.instance != null ? UIManager.instance.GetPanel("TutorialPanel") : null;
		Transform tip = panel != null ? panel.transform.FindChild(dir.ToString()) : null;
		return tip != null ? tip.gameObject : null;
	}
}
