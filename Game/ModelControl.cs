/*
 * Drives a character model's Animator and the projectile meshes kept in the bullet groups, and
 * passes gameplay effects on to FireManager, NpcManager, SoundManager and the parent NpcEnermy.
 * Actions are split into pairs: each PlayXAttack checks the weapon and raises an animator bool,
 * and the matching FireX opens fire and lowers it, while HitLeftNpc and HitRightNpc apply a strike
 * to the NPC held in the matching hurt-point slot. Update freezes the animator outside START and
 * restores its speed on resume, then runs either the hammer timer or the random on-car hit loop.
 * OnEnable clears per-life flags so a pooled object starts fresh.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {
	/// <summary>
	/// Each Awake overwrites this, so with several models enabled it refers to whichever one woke
	/// last.
	/// </summary>
	public static ModelControl instance;

	/// <summary>
	/// Indexed by the Weapon value cast to int; ShowBullet(int) writes indices 0 to 2, so at least
	/// three groups are needed.
	/// </summary>
	public AvatarBulletModel[] bullet;

	public Animator ani;

	public bool isDeadParticle = false;

	/// <summary>
	/// Passed unchanged as the speed argument of every OpenFire call made by the FireX methods.
	/// </summary>
	[HideInInspector]
	public float _Vspeed = 0f;

	public AudioClip hitByOtherSound;
	public AudioClip npcDeadSound;

	public AudioClip hammerSound;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Caches the first child's Animator, then fills the bullet groups from descendants found by
	/// name. Every name searched for the given roleID must exist, because .gameObject is read
	/// straight off the result. Roles 0 and 1 share one layout and role 2 uses another; any other
	/// ID skips the switch and leaves bullet[2].MiddleBullet unchanged.
	/// </summary>
	public void ShowBullet(int roleID) {
		ani = transform.GetChild(0).GetComponent<Animator>();

		switch (roleID){
		case 0:
			bullet[2].MiddleBullet = findChildByName(transform, "daocao_z").gameObject;
			findChildByName(transform, "muchui").gameObject.SetActive(false);
			findChildByName(transform, "niumowang_pifeng").gameObject.SetActive(false);
			break;
		case 1:
			bullet[2].MiddleBullet = findChildByName(transform, "daocao_z").gameObject;
			findChildByName(transform, "muchui").gameObject.SetActive(false);
			findChildByName(transform, "niumowang_pifeng").gameObject.SetActive(false);
			break;
		case 2:	
			bullet[2].MiddleBullet = findChildByName(transform, "daocao001").gameObject;
			findChildByName(transform, "muchui001").gameObject.SetActive(false);
			findChildByName(transform, "shouji").gameObject.SetActive(false);
			findChildByName(transform, "qiang").gameObject.SetActive(false);
			break;
		}
			
		// Groups 0 and 1 use the same child names for every role.
		bullet[0].leftBullet = findChildByName(transform, "shitou001").gameObject;
		bullet[0].RightBullet = findChildByName(transform, "shitou003").gameObject;
		bullet[0].MiddleBullet = findChildByName(transform, "shitou002").gameObject;

		bullet[1].leftBullet = findChildByName(transform, "zhadanS001").gameObject;
		bullet[1].RightBullet = findChildByName(transform, "zhadanS002").gameObject;
		bullet[1].MiddleBullet = findChildByName(transform, "zhadanS003").gameObject;

		bullet[2].leftBullet = findChildByName(transform, "daocao002").gameObject;
		bullet[2].RightBullet = findChildByName(transform, "daocao003").gameObject;
	}

	/// <summary>
	/// Depth-first, pre-order search that starts with tr itself: children are tried in index order,
	/// the first match wins, and null is returned only when no node in the subtree has the name.
	/// </summary>
	private Transform findChildByName(Transform tr, string childName) {
		Transform findTr;

		if (tr.name == childName) return tr;

		for (int i = 0; i < tr.childCount; ++i) {
			findTr = findChildByName(tr.GetChild(i), childName);
			if (findTr != null) return findTr;
		}

		return null;
	}

	/// <summary>
	/// Shared timer: it counts hammer time in the hammer branch and time since the last on-car hit
	/// otherwise, and PlayHitNpc resets it.
	/// </summary>
	private float curTime = 0f;
	private bool isOnCar = false;
	public int index = -1;

	public float minHitTime = 0f;
	public float maxHitTime = 1f;
	/// <summary>
	/// Seconds until the next on-car hit, rerolled between minHitTime and maxHitTime when the
	/// on-car loop starts and after each hit.
	/// </summary>
	public float curHitTime = 100f;

	/// <summary>
	/// Per-life flags are cleared here so a re-enabled pooled object starts fresh; curHitTime and
	/// the hammer fields keep their values.
	/// </summary>
	private void OnEnable() {
		isCoinBoomShow = false;
		index = -1;
		isOnCar = false;
		isStartToPlay = false;
	}

	/// <summary>
	/// Shows the left, right and optional middle meshes of the group whose index equals weaponId,
	/// and hides those of every other group. For example, weapon 1 turns group 1 on and groups 0
	/// and 2 off. Left and right must be set in every group, while a null middle is skipped.
	/// </summary>
	public void ShowBullet(Weapon weaponId) {
		for (int i = 0; i < bullet.Length; i++) {
			if (i == (int)weaponId) {
				bullet[i].leftBullet.SetActive(true);
				bullet[i].RightBullet.SetActive(true);
				if (bullet[i].MiddleBullet != null) {
					bullet[i].MiddleBullet.SetActive(true);
				}
			}else {
				bullet[i].leftBullet.SetActive(false);
				bullet[i].RightBullet.SetActive(false);
				if (bullet[i].MiddleBullet != null) {
					bullet[i].MiddleBullet.SetActive(false);
				}
			}
		}
	}

	public bool canJumpCar = false;

	public bool haveHammer = false;
	public bool isHammer = false;
	public float hammerTime = 2f;

	private bool isCoinBoomShow = false;

	/// <summary>
	/// Returning here also freezes the hammer and on-car timers while the game is not in START.
	/// </summary>
	private void Update() {
		if (GameManager.gameState != GameState.START) {
			// The speed is saved only on the first paused frame. Saving it every frame would store
			// the 0 set just below, and the animator would never resume.
			if (!isAniPause) {
				isAniPause = true;
				aniLastSpeed = ani.speed;
			}
			ani.speed = 0f;
			return;
		}
		// On the first frame back in START, this restores the speed saved when the pause began.
		if (isAniPause) {
			ani.speed = aniLastSpeed;
			isAniPause = false;
		}

		// With a hammer, the on-car logic is skipped. isHammer clears once curTime reaches
		// hammerTime, which is 2 seconds by default.
		if (haveHammer) {
			if (isHammer) {
				curTime += Time.deltaTime;
				if (hammerTime <= curTime) {
					isHammer = false;

					curTime = 0f;
				}
			}
		} else {
			if (!canJumpCar)return;
		
			// isStartToPlay is a one-shot trigger set from outside. It rolls the first hit delay,
			// enters the on-car loop and then clears itself.
			if (isStartToPlay) {
				curHitTime = Random.Range(minHitTime, maxHitTime);
				curTime = 0f;
				isOnCar = true;
				isStartToPlay = false;
			} else {
				if (!isOnCar)return;
				curTime += Time.deltaTime;
				// Example: with curHitTime 0.6, PlayHitOnCar runs on the first frame where 0.6
				// seconds have built up, rerolls the delay, and counting starts again from 0.
				if (curHitTime <= curTime) {
					PlayHitOnCar();
					curTime = 0f;
				}
			}
		}
	}

	//左边攻击动作
	public void PlayLeft1Attack() {
		// Returns unless IsWeaponOnCd reports true; otherwise StartWeaponCD runs before the bool
		// is raised. All eight PlayXAttack methods share this guard and differ only in the
		// animator bool they set.
		if (!FireManager.instance.IsWeaponOnCd())return;

		FireManager.instance.StartWeaponCD();

		ShowBullet((Weapon)FireManager.instance.weaponIndex);

		ani.SetBool("left1Through", true);
	}

	public void PlayLeft2Attack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();

		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("left2Through", true);
	}

	public void PlayLeft3Attack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();

		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("left3Through", true);
	}

	public void PlayLeftOutAttack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();

		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("left4Through", true);
	}

	//中间攻击动作
	public void PlayMiddleAttack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("doubleHandThrough", true);
	}

	//右边攻击动作
	public void PlayRight1Attack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("right1Through", true);
	}

	public void PlayRight2Attack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	
		ani.SetBool("right2Through", true);
	}

	public void PlayRight3Attack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		
		ani.SetBool("right3Through", true);
	}

	public void PlayRightOutAttack() {
		if (!FireManager.instance.IsWeaponOnCd())return;
		FireManager.instance.StartWeaponCD();
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
		ani.SetBool("right4Through", true);
	}

	//左
	public void FireLeft1() {
		// Each FireX sends one shot in its direction, clears the bool raised by the matching
		// PlayXAttack (FireLeft4 pairs with PlayLeftOutAttack and left4Through), and refreshes the
		// meshes for the current weapon.
		FireManager.instance.OpenFire(Direction.LEFT1, _Vspeed);

		ani.SetBool("left1Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireLeft2() {
		FireManager.instance.OpenFire(Direction.LEFT2, _Vspeed);

		ani.SetBool("left2Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireLeft3() {
		FireManager.instance.OpenFire(Direction.LEFT3, _Vspeed);

		ani.SetBool("left3Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireLeft4() {
		FireManager.instance.OpenFire(Direction.LEFTOUT, _Vspeed);

		ani.SetBool("left4Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	//中
	public void FireMiddle() {
		FireManager.instance.OpenFire(Direction.MIDDLE, _Vspeed);

		ani.SetBool("doubleHandThrough", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	//右			
	public void FireRight1() {
		FireManager.instance.OpenFire(Direction.RIGHT1, _Vspeed);
	
		ani.SetBool("right1Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireRight2() {
		FireManager.instance.OpenFire(Direction.RIGHT2,  _Vspeed);

		ani.SetBool("right2Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireRight3() {
		FireManager.instance.OpenFire(Direction.RIGHT3, _Vspeed);
		
		ani.SetBool("right3Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	public void FireRight4() {
		FireManager.instance.OpenFire(Direction.RIGHTOUT, _Vspeed);
		
		ani.SetBool("right4Through", false);
		ShowBullet((Weapon)FireManager.instance.weaponIndex);
	}

	/// <summary>
	/// Raises the bool that HitLeftNpc later clears; PlayRightHitNpc and HitRightNpc form the same
	/// pair for slot 1.
	/// </summary>
	public void PlayLeftHitNpc() {
		ani.SetBool("hitLeft", true);
	}

	public void PlayRightHitNpc() {
		ani.SetBool("hitRight", true);
	}

	/// <summary>
	/// Strikes the NPC in NpcOnHurtPoint slot 0, and the sound plays only during START. An NPC
	/// whose health is 0 or less gets no effect and no hit. Otherwise a pooled hit particle is
	/// placed at hitParticlePosition[0] and made to follow it, and that NPC's own model runs
	/// PlayHitNpc, which applies the damage.
	/// </summary>
	public void HitLeftNpc() {
		if (GameManager.gameState == GameState.START) {
			if (hammerSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(hammerSound, transform.parent);
			}
		}

		ani.SetBool("hitLeft", false);

		if (NpcManager.instance.NpcOnHurtPoint[0] != null) {
			if (NpcManager.instance.NpcOnHurtPoint[0].GetComponent<NpcEnermy>().curAtt.health <= 0) {
				return;
			}
			GameObject effect = GameObjectDiction.instance.GetItem(FireManager.instance.hitParticle[0].gameObject.tag);
			effect.transform.position = FireManager.instance.hitParticlePosition[0].transform.position;

			if (FireManager.instance.hitParticlePosition[0] != null) {
				effect.GetComponent<ParticleRecycle>().followParent = FireManager.instance.hitParticlePosition[0].transform;
				effect.GetComponent<ParticleRecycle>().isfollow = true;
			}

			effect.GetComponent<ParticleRecycle>().isPause = true;
			NpcManager.instance.NpcOnHurtPoint[0].GetComponent<NpcEnermy>().model.PlayHitNpc();
		}
	}

	/// <summary>
	/// Same steps as HitLeftNpc, using index 1 of NpcOnHurtPoint, hitParticle and
	/// hitParticlePosition.
	/// </summary>
	public void HitRightNpc() {
		if (GameManager.gameState == GameState.START) {
			if (hammerSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(hammerSound, transform.parent);
			}
		}


		ani.SetBool("hitRight", false);

		if (NpcManager.instance.NpcOnHurtPoint[1] != null) {
						
			if (NpcManager.instance.NpcOnHurtPoint[1].GetComponent<NpcEnermy>().curAtt.health <= 0) {
				return;
			}
			GameObject effect = GameObjectDiction.instance.GetItem(FireManager.instance.hitParticle[1].gameObject.tag);
			effect.transform.position = FireManager.instance.hitParticlePosition[1].transform.position;

			if (FireManager.instance.hitParticlePosition[1] != null) {
				effect.GetComponent<ParticleRecycle>().followParent = FireManager.instance.hitParticlePosition[1].transform;
				effect.GetComponent<ParticleRecycle>().isfollow = true;
			}
			
			effect.GetComponent<ParticleRecycle>().isPause = true;
			NpcManager.instance.NpcOnHurtPoint[1].GetComponent<NpcEnermy>().model.PlayHitNpc();
		}
	}

	public void PlayWinGame() {
		ani.SetBool("isGameWin", true);
	}

	public void PlayerDead() {
	}

	public void PlayBossWalk() {
		ani.SetBool("BoolDistanceFromPlayer", true);
	}

	public void PlayBossRun() {
	}

	/// <summary>
	/// Clears the ski, on-car death and jump bools together, so none of those states stays
	/// requested.
	/// </summary>
	public void PlayNormolRun() {
		ani.SetBool("OnTheSki", false);
		
		ani.SetBool("deadOnCar", false);
		ani.SetBool("canJump", false);
	}

	public bool isStartToPlay = false;

	/// <summary>
	/// Only NORMOL enemies swap controllers: aniController[0] when no boss car is on the scene and
	/// aniController[1] when one is, while other kinds keep theirs. The swap comes before Play, so
	/// Run starts on the chosen controller.
	/// </summary>
	public void PlayWalk() {
		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.NORMOL) {
			if (!NpcManager.instance.isBossCarOnScene)
				ani.runtimeAnimatorController = aniController[0];
			else
				ani.runtimeAnimatorController = aniController[1];
		}

		ani.Play("Run");
	}

	public RuntimeAnimatorController[] aniController;

	public void PlayJumpToCar() {
		ani.SetBool("canJump", true);
	}

	public void EndOfJump() {
		transform.parent.GetComponent<NpcEnermy>().HideMotoBike();
	}

	/// <summary>
	/// The cast truncates the float roll, so values in [1, 2) give 1 and larger values give 2, or 3
	/// only at the exact upper bound. Any value other than 1 plays HitOnCar2. The next delay is
	/// then rerolled for Update.
	/// </summary>
	public void PlayHitOnCar() {
		int runTo0 = (int)Random.Range(1f, 3f);
		ani.SetInteger("hitOnCar", runTo0);
		if (runTo0 == 1)
			ani.Play("HitOnCar1", 0, 0f);
		else
			ani.Play("HitOnCar2", 0, 0f);
		
		curHitTime = Random.Range(minHitTime, maxHitTime);
	}

	/// <summary>
	/// Damage is hurtByFingerValue times bulletAddition, truncated, so 10 × 1.25 gives 12.
	/// Resetting curTime restarts the on-car countdown, which delays the next scheduled
	/// PlayHitOnCar.
	/// </summary>
	public void PlayHitNpc() {
		if (GameManager.gameState == GameState.START) {
			if (hitByOtherSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(hitByOtherSound, transform.parent);
			}
		}

		if (transform.parent.GetComponent<NpcEnermy>().motoBike != null)
			transform.parent.GetComponent<NpcEnermy>().HideMotoBike();

		transform.parent.GetComponent<NpcEnermy>().HurtByFinger((int)(FireManager.instance.hurtByFingerValue * GameManager.instence.bulletAddition));
		curTime = 0f;
		ani.Play("HitByPlayer", 0, 0f);
	}

	/// <summary>
	/// Frees the hurt-point slot this NPC held, so HitLeftNpc and HitRightNpc stop targeting it; a
	/// hurtPoint other than 0 or 1 frees nothing.
	/// </summary>
	public void DeadNpcByFinger() {

		switch (transform.parent.GetComponent<NpcEnermy>().hurtPoint) {
		case 0:
			NpcManager.instance.isHurtPointClear[0] = true;
			NpcManager.instance.NpcOnHurtPoint[0] = null;
			break;
		case 1:
			NpcManager.instance.isHurtPointClear[1] = true;
			NpcManager.instance.NpcOnHurtPoint[1] = null;
			break;
		}

		ani.SetBool("deadOnCar", true);
		if (transform.parent.GetComponent<NpcEnermy>().motoBike != null)
			transform.parent.GetComponent<NpcEnermy>().HideMotoBike();
	}

	public void PlayBoomHurt() {
		if (GameManager.gameState == GameState.START) {
			if (hitByOtherSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(hitByOtherSound, transform.parent);
			}
		}

		// For a boss car, each monkey riding it also plays its own hit reaction.
		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR)
			for (int i = 0; i < transform.parent.GetComponent<BossCar>().onCarMonkey.Length; i++) {
				transform.parent.GetComponent<BossCar>().onCarMonkey[i].PlayNpcByCarHitByPlayer();
			}
		
		ani.Play("HitByBullet", 0, 0f);
	}

	/// <summary>
	/// Its tag selects the pooled coin burst, and the spawned object must carry a CoinBoom
	/// component.
	/// </summary>
	public GameObject coinBoom;

	/// <summary>
	/// Plays an optional pooled death particle at the parent's position, then the BoomDead clip,
	/// then the death sound when in START.
	/// </summary>
	public void PlayBoomDead() {
		if (isDeadParticle) {
			GameObject deadParticle = GameObjectDiction.instance.GetItem(transform.parent.GetComponent<NpcEnermy>().deadParticle.tag);
			deadParticle.transform.position = transform.parent.position;
			deadParticle.GetComponent<ParticleRecycle>().isPause = true;
		}

		ani.Play("BoomDead", 0, 0f);
		if (GameManager.gameState == GameState.START) {
			if (npcDeadSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(npcDeadSound, transform.parent);
			}
		}


		// The coin burst spawns only for a non-NORMOL enemy while NpcManager.isLastBath is true.
		// isCoinBoomShow limits it to once per enable, even if a death method runs again. The
		// burst is parented to the player, with StopTimeContinue called before it is spawned and
		// UseTimeScaleToWin after.
		if (transform.parent.GetComponent<NpcEnermy>().enermyKind != EnermyKind.NORMOL && NpcManager.instance.isLastBath) 
		{
			if (!isCoinBoomShow) {
				GameManager.instence.StopTimeContinue();
				isCoinBoomShow = true;
				GameObject g = GameObjectDiction.instance.GetItem(coinBoom.tag);
				g.transform.position = transform.position;
				g.transform.parent = NpcManager.instance.player;
				g.GetComponent<CoinBoom>().isInit = true;
				GameManager.instence.UseTimeScaleToWin();
			}
		}

		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR)
			for (int i = 0; i < transform.parent.GetComponent<BossCar>().onCarMonkey.Length; i++) {
				transform.parent.GetComponent<BossCar>().onCarMonkey[i].PlayNpcByCarDeadOnCar();
			}
		// Clearing these keeps Update from scheduling more on-car hits for a dead NPC.
		isOnCar = false;
		isStartToPlay = false;
	}

	/// <summary>
	/// Has the same body as PlayBoomHurt.
	/// </summary>
	public void PlayGrassHurt() {
		if (GameManager.gameState == GameState.START) {
			if (hitByOtherSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(hitByOtherSound, transform.parent);
			}
		}

		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR)
			for (int i = 0; i < transform.parent.GetComponent<BossCar>().onCarMonkey.Length; i++) {
				transform.parent.GetComponent<BossCar>().onCarMonkey[i].PlayNpcByCarHitByPlayer();
			}
		
		ani.Play("HitByBullet", 0, 0f);
	}
	
	/// <summary>
	/// Same steps as PlayBoomDead, including the one-time coin burst, but plays RollForward instead
	/// of BoomDead.
	/// </summary>
	public void PlayGrassDead() {
		if (isDeadParticle) {
			GameObject deadParticle = GameObjectDiction.instance.GetItem(transform.parent.GetComponent<NpcEnermy>().deadParticle.tag);
			deadParticle.transform.position = transform.parent.position;
			deadParticle.GetComponent<ParticleRecycle>().isPause = true;
		}

		ani.Play("RollForward", 0, 0f);

		if (GameManager.gameState == GameState.START) {
			if (npcDeadSound != null) {
				AudioSource source =  SoundManager.instance.GetCurSound(npcDeadSound, transform.parent);
			}
		}

		if (transform.parent.GetComponent<NpcEnermy>().enermyKind != EnermyKind.NORMOL && NpcManager.instance.isLastBath) 
		{
			if (!isCoinBoomShow) {
				GameManager.instence.StopTimeContinue();
				isCoinBoomShow = true;
				GameObject g = GameObjectDiction.instance.GetItem(coinBoom.tag);
				g.transform.position = transform.position;
				g.transform.parent = NpcManager.instance.player;
				g.GetComponent<CoinBoom>().isInit = true;
				GameManager.instence.UseTimeScaleToWin();
			}
		}

		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR)
			for (int i = 0; i < transform.parent.GetComponent<BossCar>().onCarMonkey.Length; i++) {
				transform.parent.GetComponent<BossCar>().onCarMonkey[i].PlayNpcByCarDeadOnCar();
			}

		isOnCar = false;
		isStartToPlay = false;
	}
	
	/// <summary>
	/// Stops the on-car hit loop before the fall clip, so Update triggers no more hits.
	/// </summary>
	public void PlayDeadOnCar() {
		isOnCar = false;
		isStartToPlay = false;
		ani.Play("FallOfCar", 0, 0f);
	}

	public void PlayRollBack() {
	}

	public void PlayThroughBullet() {
		ani.Play("ThroughBullet");
	}

	public void FireThroughBullet() {
	}

	/// <summary>
	/// monekyOnBossCarId chooses the idle clip. PlayNpcByCarHitByPlayer flips it on each hit, so
	/// successive hits alternate between Idle1 and Idle2.
	/// </summary>
	public void PlayNpcByCarIdle() {
		if (monekyOnBossCarId) {
			ani.Play("Idle1", 0, 0f);
		} else {
			ani.Play("Idle2", 0, 0f);
		}
	}
	public bool monekyOnBossCarId = false;

	public void PlayNpcByCarHitByPlayer() {
		monekyOnBossCarId = !monekyOnBossCarId;
		ani.Play("HitOnBossCarNpc", 0, 0f);
		// The animator bool takes the same flipped value.
		ani.SetBool("IdleBool", monekyOnBossCarId);
	}

	public void PlayNpcByCarDeadOnCar() {
		ani.Play("DeadOnBossCarNpc", 0, 0f);
	}

	/// <summary>
	/// NORMOL enemies also call BreakWood with their hurt point. Every kind subtracts attackValue
	/// from the player's health, with no lower bound applied here.
	/// </summary>
	public void HurtPlayer() {
		if (transform.parent.GetComponent<NpcEnermy>().enermyKind == EnermyKind.NORMOL) {
			AvatarPlayer.instance.BreakWood(transform.parent.GetComponent<NpcEnermy>().hurtPoint);
		}

		AvatarPlayer.instance.curAtt.health -= transform.parent.GetComponent<NpcEnermy>().attackValue;
	}

	public void RecycleNpc() {
		transform.parent.GetComponent<NpcEnermy>().RecycleNpc();
	}

	public void PlayRollForward() {
		ani.SetBool("OnTheSki", true);
	}

	/// <summary>
	/// aniLastSpeed holds the animator speed from the frame the pause began, and Update puts it
	/// back on resume.
	/// </summary>
	private bool isAniPause = false;
	private float aniLastSpeed = 1f;

	public void WoodBreak() {
		// The integer overload excludes the maximum, so random is 0 or 1 and picks break1 or
		// break2 about equally.
		int random = Random.Range(0, 2);
		if (random == 0)
			ani.Play("break1");
		else 
			ani.Play("break2");
	}
}
