using UnityEngine;

/// <summary>
/// The role's model on the ship: its skins (one child each, the chosen one shown), the equipment it
/// can wear in a run (equipModeInfo), and its animations. It plays the actions its character sends
/// (AnimatorEvent, and the balance and rowing stretches) through its AnimatorControl.
/// </summary>
public class PlayerModelController : MonoBehaviour
{
	/// <summary>The skins of the role, by skin id.</summary>
	public GameObject[] skins;
	public EquipModeInfo equipModeInfo;
	[HideInInspector]
	public Transform modelTrans;
	[HideInInspector]
	public AnimatorControl aniControl;

	private CharacterControl ctrl;
	private int curSkin;

	/// <summary>Joins the model to its character; isPlayer: the player's own model (else an NPC's).</summary>
	public void init(CharacterControl ctrl, bool isPlayer = true)
	{
		this.ctrl = ctrl;
		aniControl = GetComponent<AnimatorControl>();
		if (aniControl == null)
			aniControl = gameObject.AddComponent<AnimatorControl>();
		aniControl.Init();
		modelTrans = aniControl.animator != null ? aniControl.animator.transform : transform;
		GameEventDispatcher.addListener(AnimatorEvent.EVT_TAG, OnAnimatorEvent);
		if (isPlayer)
		{
			GameEventDispatcher.addListener(BalanceChangeEvent.EVT_TAG, OnBalanceChange);
			GameEventDispatcher.addListener(RowingChangeEvent.EVT_TAG, OnRowingChange);
		}
	}

	void OnDestroy()
	{
		GameEventDispatcher.removeListener(AnimatorEvent.EVT_TAG, OnAnimatorEvent);
		GameEventDispatcher.removeListener(BalanceChangeEvent.EVT_TAG, OnBalanceChange);
		GameEventDispatcher.removeListener(RowingChangeEvent.EVT_TAG, OnRowingChange);
	}

	/// <summary>Shows the skin skinId; -1 shows the current skin again.</summary>
	public void UpdateSkin(int skinId)
	{
		if (skinId >= 0)
			curSkin = skinId;
		if (skins == null)
			return;
		for (int i = 0; i < skins.Length; i++)
		{
			if (skins[i] != null)
				skins[i].SetActive(i == curSkin);
		}
	}

	/// <summary>Wears the equipment the player owns for the run (PlayerControl.equipId), or none.</summary>
	public void PutOnEquipInGame(bool isPutOn)
	{
		int equip = 0;
		if (isPutOn && ctrl != null && ctrl.IsPlayer())
			equip = ((PlayerControl)ctrl).equipId;
		PutOnEquipInGame(equip);
	}

	/// <summary>Wears each in-game equipment whose bit (1 &lt;&lt; equipId) is set in equipMask.</summary>
	public void PutOnEquipInGame(int equipMask)
	{
		if (equipModeInfo == null || equipModeInfo.equip_Game == null)
			return;
		foreach (EquipModeItem item in equipModeInfo.equip_Game)
		{
			if (item.model != null)
				item.model.SetActive((equipMask & (1 << item.equipId)) != 0);
		}
	}

	public void startDriver(int driverId)
	{
		aniControl.playRide(driverId);
	}

	public void endDriver()
	{
		aniControl.stopPlayRide();
	}

	// The actions of this model's own character.
	private void OnAnimatorEvent(object sender, GameEvent evt)
	{
		if (ctrl == null || sender != (object)ctrl || aniControl == null || aniControl.animator == null)
			return;
		AnimatorEvent e = (AnimatorEvent)evt;
		switch (e.type)
		{
			case AnimatorEventType.Run: aniControl.playRun(); break;
			case AnimatorEventType.Resurrection: aniControl.playResurrection(e.param); break;
			case AnimatorEventType.Jump: aniControl.playJump(); break;
			case AnimatorEventType.Roll: aniControl.playRoll(); break;
			case AnimatorEventType.Turn_Left: aniControl.playTurnLeft(e.param); break;
			case AnimatorEventType.Turn_Right: aniControl.playTurnRight(e.param); break;
			case AnimatorEventType.HighJump: aniControl.playHighJump(); break;
			case AnimatorEventType.Fall_To_Ground: aniControl.playFallToGround(); break;
			case AnimatorEventType.Hurt: aniControl.playHurt(); break;
			case AnimatorEventType.Fall: aniControl.playFall(e.param == 1); break;
			case AnimatorEventType.Dead: aniControl.playDead(e.param); break;
		}
	}

	private void OnBalanceChange(object sender, GameEvent evt)
	{
		BalanceChangeEvent e = (BalanceChangeEvent)evt;
		if (e.playerControl == ctrl && aniControl.animator != null)
			aniControl.playBalance(e.isBalance);
	}

	private void OnRowingChange(object sender, GameEvent evt)
	{
		RowingChangeEvent e = (RowingChangeEvent)evt;
		if (e.playerControl == ctrl && aniControl.animator != null)
			aniControl.playRowing(e.isRowing);
	}
}
