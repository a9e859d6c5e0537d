/*
 * Drives the player character each frame while the game is running or a level is complete. In that
 * state it forwards input and movement to the character state, adds up run time, distance and
 * score, and kills the player after ten seconds off the ground. In any other state Update runs the
 * death sequence through IfDeath, and after 1.5 seconds GameOver either resurrects the player or
 * pauses the game and shows a failure panel. Action callbacks such as OnJump, OnTurnLeft and
 * OnDead turn character events into AnimatorEvent dispatches, sounds and task progress.
 * Resurrection clears the death flags so the next death can run the sequence again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : CharacterControl
{
	public float tutorialSpeed = 20.0f;
	/// <summary>
	/// Assigned in Awake and read through Instance, so the last PlayerControl to wake is the one
	/// returned.
	/// </summary>
	private static PlayerControl instance;
	/// <summary>
	/// 销毁障碍特效预置
	/// </summary>
	public GameObject DestyorObsEffectPrefab;
	/// <summary>
	/// 死亡复活特效
	/// </summary>
	public GameObject deathGonEffectPrefab;
	public GameObject BigWaterParticle;
	[HideInInspector]
	public int equipId;
	/// <summary>
	/// The enable input.
	/// </summary>
	[HideInInspector]
	public bool EnableInput = true;
	
	private bool isinit = false;
	/// <summary>
	/// Seconds spent continuously airborne while neither flying nor riding; fixOutRoad resets it on
	/// any frame where that stops being true.
	/// </summary>
	private float outRoadTime = 0f;
	private float runDis = 0f;
	/// <summary>
	/// Set when the player container is moved behind the camera, so OnResurrect knows to put it
	/// back at boatPos.
	/// </summary>
	private bool isPushCam = false;
	private Transform boatParent = null;
	private Vector3 boatPos = Vector3.zero;
	/// <summary>
	/// Position at the end of the previous UpdateRunTime, compared with the current position to
	/// decide whether the player moved this frame.
	/// </summary>
	private Vector3 prePosition;
	/// <summary>
	/// Only read while the game is neither running nor level-complete; while true, IfDeath advances
	/// the death countdown, and Resurrection clears it.
	/// </summary>
	public bool IfDie;
	public void Awake(){
		base.Awake();
		instance = this;
	}
	//重写方法
	/// <summary>
	/// 初始化方法
	/// </summary>
	public override void Init(){
		base.Init();
		// Seeds prePosition so the first distance check compares against the starting position
		// rather than the origin.
		prePosition = trans.position;
	}
		
	/// <summary>
	/// 获取玩家实例
	/// </summary>
	/// <value>The instance.</value>
	public static PlayerControl Instance {
		get{
			// Falls back to a scene object named Player when no instance has woken yet, and
			// returns null if none exists.
			if(instance == null){
				if(GameObject.Find("Player")){
					instance = GameObject.Find("Player").GetComponent<PlayerControl>();
				}
			}
			return instance;
		}
	}

	void OnDrawGizmos(){
		// Draws the fall-check ray in the scene view, starting 1.5 units behind the player and
		// reaching fallDis downward.
		Vector3 pos = transform.position - transform.forward * 1.5f;
		Debug.DrawRay(pos, - Vector3.up * fallDis, Color.red);
	}
	
	void OnEnable(){
		// Paired with the removal in OnDisable, so a disabled player does not react to equipment
		// updates.
		GameEventDispatcher.addListener("EquipmentUpdateEvent",OnUpgradeEquip);
	}
	
	void OnDisable(){
		GameEventDispatcher.removeListener("EquipmentUpdateEvent",OnUpgradeEquip);
		StopSpeedParticle();
	}
	
	private void OnUpgradeEquip(object sender, GameEvent evt)
	{
		equipId = GameDataManager.getVali(G_DataType.EQUIP, false);
		characterModelCtrl.PutOnEquipInGame(true);
	}

	/// <summary>
	/// 传送
	/// </summary>
	public bool PlayerRelay(bool flag){
		// Relay is allowed only when the character can jump and the base animator layer is not
		// already in Resurrection; with flag false the method just reports whether relay would be
		// allowed.
		if(running.canJump () && !characterModelCtrl.aniControl.animator.GetCurrentAnimatorStateInfo(0).IsName("Resurrection")){
			if (flag) {
				shipsContrl.Relay (GameDataManager.getCurrentRoleIndex ());
				StartCoroutine ("RelayCoroutine");
			}
			return true;
		}
		return false;
	}
	
	IEnumerator RelayCoroutine()
	{
		// Waits one frame after Relay before firing the resurrection animation and the effect,
		// which is destroyed after 2 seconds.
		yield return 1;
		GameEventDispatcher.dispatcherEvent(this,new AnimatorEvent(AnimatorEventType.Resurrection, 0));
		GameObject instance = Instantiate(deathGonEffectPrefab) as GameObject;
		instance.transform.parent = trans;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localEulerAngles = new Vector3 (90f, -180f, 0f);
		Destroy (instance, 2f);
	}

	/// <summary>
	/// 重写更新方法
	/// </summary>
	public override void UpdateLate()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (tutorialManager.isTutorial && tutorialManager.isEnableInput)
			{
				// Lerp clamps its factor to 1, so with tutorialSpeed 20 a 0.05 s frame drops the
				// speed straight to zero, while a 60 fps frame (factor about 0.33) removes about a
				// third of it.
				currentSpeed = Mathf.Lerp(currentSpeed, 0, tutorialSpeed * Time.deltaTime);
			}
			if (characterState != null)
			{
				characterState.UpdateLate();
			}
		}
	}
	
	public override void changeTargetTrackId(int trackId){
		character.trackId = trackId;
	}
	
	public override void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15.0f)
	{
		Debug.Log("MoveToTargetTrack:" + targetTrackId + ", " + character.trackId);
		// Changing to the current track does nothing; otherwise the track id changes at once and
		// any running shift coroutine is restarted.
		if (targetTrackId == character.trackId) return;
		character.trackId = targetTrackId;
		// Stopping by name only works for coroutines started by name, which is why the string form
		// is used for both calls.
		StopCoroutine("doMoveToTargetTrack");
		StartCoroutine("doMoveToTargetTrack", turnSpeed);
	}
	
	private float savedShiftSpeed;
	/// <summary>
	/// Keeps a restarted coroutine from saving the temporarily raised shiftSpeed as the original.
	/// </summary>
	private bool isShiftOverride = false;

	IEnumerator doMoveToTargetTrack(float turnSpeed)
	{
		// A coroutine stopped early never restores, so the flag is still set and the first saved
		// value survives: original 10, two quick changes at 15, and 10 is still restored 0.2 s
		// after the last one.
		if (!isShiftOverride) {
			savedShiftSpeed = characterState.shiftSpeed;
			isShiftOverride = true;
		}
		characterState.shiftSpeed = turnSpeed;
		yield return new WaitForSeconds(0.2f);
		characterState.shiftSpeed = savedShiftSpeed;
		isShiftOverride = false;
	}

	
	/// <summary>
	/// 重写更新
	/// </summary>>
	public void Update()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete) {
			if (!isinit)
			{
				initPlayer();
			}
			// Input and debug controls are read only when input is enabled and both the state and
			// the character allow control.
			if (EnableInput && characterState.canControl && character.isCanControl) HandleControls ();
			if (EnableInput && characterState.canControl && character.isCanControl) HandleDebugControls ();
			if (characterState != null)
			{
				characterState.Move();
			}
			
			UpdateRunTime ();
			UpdateCharacterData ();
			fixOutRoad();
		} else {
			IfDeath(IfDie);
		}
	}

	private void fixOutRoad() {
		if (character.characterController) {
			// Airborne time counts only while the player is neither flying nor riding; a grounded
			// frame resets it.
			if (!character.characterController.isGrounded && !character.isFly && !character.isRide) {
				outRoadTime += Time.deltaTime;
				// After 10 seconds the player dies with the fall type, which makes
				// resurrectResetPosition snap them back onto the road; endless mode then pauses on
				// the game over panel and level mode reports a level failure.
				if (outRoadTime >= 10f) {
					outRoadTime = 0f;
					if(Instance != null) Instance.OnDead (DeathType.掉落死亡);
					if (!GameControl.instance.isLevelMode) {
						Master.GameState = GameState.Pause;
						UIManager.instance.HidePanel("BearGameRunPanel");
						UIManager.instance.ShowPanel("GameOverPanel");
					} else if (LevelModelManager.Instance != null) {
						LevelModelManager.Instance.OnLevelFail();
					}
				}
			} else outRoadTime = 0f;
		}
	}
	private void UpdateCharacterData() {
		if(characterData != null) characterData.updateInfo();
	}

	private void initPlayer() {
		isinit = true;
	}
	private void IfDeath(bool enabled)
	{
		if(enabled){
			// The auto-resurrect decision is made once per death; isGameOver blocks repeats until
			// Resurrection clears it.
			if(!isGameOver){
				isGameOver = true;
				isAutoResurrect = RoleManager.instance.PlayerResurrectAdd(GameDataManager.getVali(G_DataType.PLAYER_RESURRECTION));
				// Without auto-resurrection, when the ground has a telephoneFare object and the
				// run UI returns a calls array, ObstacleToGold(false) is called and fares are
				// created from that array.
				if(GroundManager.instance.telephoneFare != null && !isAutoResurrect){
					int[] calls = GameRunUI.instance.fromUI_getDropCalls();
					if(calls != null){
						SkillManager.Instance.player.skillControl.ObstacleToGold(false);
						PlayerTelephoneFare telephone = trans.GetComponent<PlayerTelephoneFare>();
						if(telephone != null){
							telephone.CreateAllTelephoneFare (calls);
						}
					}
				}
			}
			DieTime += Time.deltaTime;
			// Once DieTime passes 1.5 s GameOver runs, and each of its branches either resurrects
			// (state back to Running) or pauses, so it does not repeat.
			if(DieTime > 1.5f && Master.GameState != GameState.Pause){
				GameOver();
			}
		}
	}
	private float DieTime;
	private bool isAutoResurrect;
	private bool isGameOver;
	[ContextMenu("Resurrection")]
	public void Resurrection (bool isAddResurrectCount = true) {
		resurrectResetPosition ();
		
		//特效
		GameObject creatureDeathEffect = Instantiate(deathGonEffectPrefab) as GameObject;
		creatureDeathEffect.transform.parent = trans;
		creatureDeathEffect.transform.localPosition = Vector3.zero;
		creatureDeathEffect.transform.localEulerAngles = new Vector3 (90f, -180f, 0f);
		Destroy (creatureDeathEffect, 2f);
		
		// GameOver passes false for driver-skill and tutorial resurrections, so only counted ones
		// add to the total that is checked against 20.
		if (isAddResurrectCount) {
			GameDataManager.addVal(G_DataType.PLAYER_RESURRECTION, 1);
		}
		
		character.healthy.gameObject.SetActive(true);
		character.healthy.Resurrection();
		
		// Fire event to animation and audio to resurrect
		GameEventDispatcher.dispatcherEvent(this,new CharacterResurrectionEvent());

		character.isCanShift = true;
		// Allow motion again
		characterState.canControl = true;
		character.isRide = false;
		IfDie = false;
		isGameOver = false;
		DieTime = 0f;
		Master.GameState = GameState.Running;

		if(MusicManager.instance != null) MusicManager.instance.PlayResurrect();

		GameControl.instance.onTaskProgress (TaskType.kitty_revive, 0);
	}

	private void resurrectResetPosition() {
		Debug.Log(deathType);
		// Only fall deaths move the player; every other death type resurrects in place.
		if (deathType == DeathType.掉落死亡) {
			TrackInfo trackInfo = character.GetMoveDirection (trans.position);
			Vector3 directUnit = Vector3.zero;
			if (trackInfo.direct != Vector3.zero) {
				directUnit = trackInfo.direct.normalized;
			}
			//整个场景的中心线上的中间线，就是那条白色的虚线
			Vector3 centerDirect = directUnit;
			//特效在复活的时候产生的地方是固定的，开始计算这个固定位置，他们之间的交集是玩家投影到路上的位置
			Vector3 currentPosition = trans.position;
			Vector3 startPosition = trackInfo.start;
			// Projects the player onto the track center line: start (0,0,0), direction (0,0,1) and
			// player at (4,-10,25) give a dot product of 25 and an intersection of (0,0,25).
			Vector3 intersection = startPosition + centerDirect * Vector3.Dot(currentPosition - startPosition, centerDirect);
			//intersection是投影到路上的位置
			//现在做射线检测，从路的相对复活点往上100m开始跳，跳到地板的
			RaycastHit hit;
			Vector3 targetPos = intersection;
			// Casts down on the Ground layer from 100 units above a point 30 units ahead along the
			// track and places the player 3 units above the hit; with no hit the projected center
			// point is used.
			if (Physics.Raycast(trans.position + directUnit * 30 + Vector3.up * 100, -Vector3.up, out hit, 1000f, 1 << LayerMask.NameToLayer("Ground")) ) {
				targetPos = hit.point + Vector3.up * 3f;
			}
			Debug.Log ("targetPos:" + targetPos);
			trans.position = targetPos;
		}
	}
	
	private bool isCanGoOn() {
		return characterData.isCanGoOnWhenDied();
	}
	
	private void GameOver() {
		Debug.Log ("GameOver");
		// Tried in order: counted auto-resurrection, the driver skill resurrection, then tutorial
		// resurrection, and only otherwise does the game pause.
		if (isAutoResurrect) {
			Resurrection(true);
		} else if (isCanGoOn()) {
			Resurrection(false);
			// isCanGoOn clears the driver's isCanUseSkill, so this branch succeeds once until that
			// flag is set again.
			skillControl.UseDriverSkill(RiderManager.instance.getRider(shipsContrl.driverId).skillId);
		} else if (TutorialManager.instance != null && TutorialManager.instance.isTutorial) {
			Resurrection(false);
		} else {
			Master.GameState = GameState.Pause;
			// In endless mode, once 20 or more resurrections are recorded, the game over panel
			// opens instead of the GameFail push page.
			if (!GameControl.instance.isLevelMode && GameDataManager.getVali(G_DataType.PLAYER_RESURRECTION) >= 20) {
				UIManager.instance.HidePanel("BearGameRunPanel");
				UIManager.instance.ShowPanel("GameOverPanel");
			} else {
				// 不在引导步骤 
				if (UIManager.instance != null) {
					if (GameControl.instance.isLevelMode) {
						LevelModelManager.Instance.OnPlayerDie();
					} else {
						PushUI.Show (PushPageType.GameFail, PushType.OpenPanel, -1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 更新跑酷距离
	/// </summary>
	private void UpdateRunTime()
	{
		if (TutorialManager.instance != null) {
			// Tutorial runs add nothing to time, distance or score.
			if (TutorialManager.instance.isTutorial) return;
		}
		DynamicData.RunTime += Time.deltaTime;
		if((trans.position-prePosition).sqrMagnitude > 0.001f){
			// Distance is speed times frame time, truncated to two decimals: speed 12 and dt
			// 0.0167 give 0.2004, kept as 0.2. A frame where the position changed by no more than
			// the squared threshold adds nothing.
			runDis = (int)(Time.deltaTime * characterState.speed * 100) / 100f;
		}
		else{
			runDis = 0;
		}
		DynamicData.RunDistance += runDis;
		// Distance is added to score one for one; combos add more through PlayerDate.
		DynamicData.RunScore += runDis;
		
		prePosition = trans.position;
		
	}

	/// <summary>
	/// 直接设置玩家位置,不产生补间动画
	/// </summary>
	/// <param name="pos">Position.</param>
	public void ResetPosition(Vector3 pos){
		// Moving prePosition along with the player keeps the jump itself from counting as movement
		// on the next frame.
		prePosition = trans.position = pos;
	}

	public override void onGotBuffProp(BuffPropInfo prop){
		base.onGotBuffProp (prop);
		LevelModelManager.Collect(LevelType.GetProp);
		// With DontRequireReceiver, SendMessage gives no error if the panel has no SetPropInfo
		// handler.
		if (UIManager.instance != null) UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("SetPropInfo", CharacterManager.Instance.getPropSpriteName((int)prop.type), SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// 跳起通知
	/// </summary>
	public override void OnJump()
	{
		// Actions are ignored while rowing, flying or falling. Each action passes its own code to
		// the kitty_action task: 1 jump, 2 roll, 3 left, 4 right.
		if (isRowing || character.isFly || character.isFall) return;
		if(MusicManager.instance != null) MusicManager.instance.PlayJump();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump, 0));
		GameControl.instance.onTaskProgress (TaskType.kitty_action, 1);
	}
	
	/// <summary>
	/// 翻滚通知
	/// </summary>
	public override void OnRoll()
	{
		if (isRowing || character.isFly || character.isFall) return;
		if(MusicManager.instance != null) MusicManager.instance.PlaySlide();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll, 0));
		GameControl.instance.onTaskProgress (TaskType.kitty_action, 2);
	}
	
	/// <summary>
	/// 左转通知
	/// </summary>
	public override void OnTurnLeft(bool isTurnBack)
	{
		if (isRowing || character.isFly || character.isFall) return;
		if(MusicManager.instance != null) MusicManager.instance.PlayShift();
		// The event value is 1 for a turn back and 0 for an ordinary turn.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack ? 1 : 0));
		GameControl.instance.onTaskProgress (TaskType.kitty_action, 3);
		// When riding driver 4, the driver's turn clip plays once and its run clip is queued after
		// it.
		if (character.isRide && shipsContrl.driverId == 4) {
			Animation controller = shipsContrl.Driver.GetComponentInChildren<Animation>();
			controller.Stop();
			controller.Play("dog_left");
			controller.PlayQueued("dog_run");
		}
	}
	
	/// <summary>
	/// 右转通知
	/// </summary>
	public override void OnTurnRight(bool isTurnBack)
	{
		if (isRowing || character.isFly || character.isFall) return;
		if(MusicManager.instance != null) MusicManager.instance.PlayShift();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack ? 1 : 0));
		GameControl.instance.onTaskProgress (TaskType.kitty_action, 4);
		if (character.isRide && shipsContrl.driverId == 4) {
			Animation controller = shipsContrl.Driver.GetComponentInChildren<Animation>();
			controller.Stop();
			controller.Play("dog_right");
			controller.PlayQueued("dog_run");
		}
	}
	
	/// <summary>
	/// 弹跳通知
	/// </summary>
	public override void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump, 0));
	}
	
	/// <summary>
	/// 接触地面通知
	/// </summary>
	public override void OnGround()
	{		
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground, 0));
	}
	
	/// <summary>
	/// 碰撞敌人或物品
	/// </summary>
	public override void OnHurt()
	{
		// Getting hurt while rowing makes no sound and plays no animation.
		if (isRowing) return;
		
		if(MusicManager.instance != null) MusicManager.instance.PlayHurt();
		
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt, 0));
		
	}

	/// <summary>
	/// 掉落通知
	/// </summary>
	public override void OnFall()
	{
		// The value tells the animator whether the character is already falling.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall, character.isFall ? 1 : 0));
	}
	
	/// <summary>
	/// 死亡通知
	/// </summary>
	private DeathType deathType;
	
	public override void OnDead(DeathType _deathType = DeathType.普通陆地死亡)
	{
		if(MusicManager.instance != null) MusicManager.instance.PlayerSound(MusicType.RunCat_Die);
		// Stored for resurrectResetPosition, which moves the player only after a fall death.
		deathType = _deathType;
		playerDead();
	}

	private void playerDead() {
		TutorialManager.instance.hideCurTutorialTip ();
		// The integer overload of Random.Range excludes its upper bound, so one of two death
		// animations is chosen, 0 or 1.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead, UnityEngine.Random.Range(0, 2)));
	}
	
	/// <summary>
	/// 是否死在空中
	/// </summary>
	/// <returns></returns>
	private bool isDeadInAir() {
		return false;
	}
	
	/// <summary>
	/// 死亡时角色跑到摄像机后面
	/// </summary>
	private void characterMoveToCamera() {
		Debug.Log("characterMoveToCamera");
		isPushCam = true;
		boatPos = shipsContrl.PlayerContainer.transform.localPosition;
		shipsContrl.PlayerContainer.transform.localPosition = new Vector3(-0.2515755f, 3.108061f, -5.742645f);
	}
	
	/// <summary>
	/// 角色位置移回
	/// </summary>
	private void characterMoveOutCamera() {
		Debug.Log("characterMoveOutCamera");
		isPushCam = false;
		shipsContrl.PlayerContainer.transform.localPosition = boatPos;
	}
	
	/// <summary>
	/// 复活通知
	/// </summary>
	public override void OnResurrect()
	{
		base.OnResurrect();
		Debug.LogWarning("OnResurrect");
		// Puts back the player container if it was moved behind the camera at death.
		if (isPushCam) {
			characterMoveOutCamera();
		}
		characterModelCtrl.UpdateSkin(-1);
		// The resurrection animation receives the current health value.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Resurrection, Healthy.instance.HealthyValue));
	}
	
	/// <summary>
	/// 破坏障碍物通知
	/// </summary>
	public override void OnDestroyObstacle(bool isHurt, bool isEffect) {
		LevelModelManager.Collect(LevelType.GetObstacle);
		// Only obstacles broken without taking damage add to the combo.
		if (!isHurt) {
			characterData.onGotComboObj(ComboType.DestoryObstacle);
		}
		// 低端机不执行破坏障碍物效果
		if (QualityManager.isLow) return;
		if (DestyorObsEffectPrefab != null && isEffect) {
			GameObject instance = Instantiate(DestyorObsEffectPrefab) as GameObject;
			// The effect sits at a fixed offset under the main camera and is removed after 0.7
			// seconds.
			instance.transform.parent = Camera.mainCamera.transform;
			instance.transform.localPosition = new Vector3(0.02371121f, -0.2133656f, 2.079678f);
			Destroy (instance, 0.7f);
		}
	}
	
}
