/*
 * Drives one enemy through an EnermyState machine, run from CopyToUpdate once
 * GameManager.isGameReady is set. Normal enemies chase the player along z and, once a trigger sets
 * startMoveToNpc, slide sideways toward a free player hurt point. Boss kinds (BOSSROCK, SIR,
 * BOSSCAR) instead change lanes between NpcManager's road transforms, or hold a fixed z gap behind
 * the player. Death states swap the CharacterController for the BoxCollider. NpcManager.DeadNpc is
 * reached after the roll-off time on the car, or in LateUpdate after RecycleNpc. Reset runs on
 * every enable and restores all per-life state.
 */
using UnityEngine;

public class NpcEnermy : AvatarManager
{
	/// <summary>
	/// Assigned in each enemy's CopyToAwake, so it refers to whichever enemy ran it last; Reset
	/// copies startMoveToNpcBox from it.
	/// </summary>
	public static NpcEnermy instance;
	/// <summary>
	/// Seconds spent in the NORMOL state since Reset; boss lane-change timing compares against it.
	/// </summary>
	private float testCurDeadTime = 0;
	public float testDeadTime = 0;
	
	/// <summary>
	/// roadInfo is the target lane index into road, and curRoadInfo is the lane the enemy stands
	/// in; they differ while a lane change is in progress.
	/// </summary>
	[HideInInspector]
	public int roadInfo = 0;
	[HideInInspector]
	public int curRoadInfo = 0;
	[HideInInspector]
	public float changeRoadMinTime = 0;
	[HideInInspector]
	public float changeRoadMaxTime = 0;
	/// <summary>
	/// Time since Reset at which the next BOSSROCK lane change fires. Reset draws it from the
	/// current batch's range, and each change pushes it later by another draw.
	/// </summary>
	private float changeRoadTime = 0;
	private float curChangeRoadTime = 0;
	public float changeRoadSpeed = 0;
	/// <summary>
	/// Beyond this z distance from the player, the enemy moves at curAtt.speed times speedUpMu to
	/// close the gap.
	/// </summary>
	public float speedUpDistanceFromPlayer = 0;
	public float speedUpMu = 0;
		
	/// <summary>
	/// Together with curRoadDistance, tracks sideways travel during a lane change; the change
	/// completes once the projected total reaches the spacing between road[0] and road[1].
	/// </summary>
	private float nextRoadDistance = 0;
	
	private float curRoadDistance = 0;
	
		
	private Transform[] road;
	
	public EnermyKind enermyKind;
	
	[HideInInspector] 
	public Vector3 destination;
	
	public float moveToNpcHSpeed = 0;
	
	public ModelControl model;

	public bool bossStartWithPlayerSpeed;
	
	public Vector3 prePosition;
	
	[HideInInspector]
	public GameObject startMoveToNpcBox;
	
	[HideInInspector]
	public bool startMoveToNpc = false;
	
	[HideInInspector]
	public bool boolChangeRoad = false;
	
	[HideInInspector]
	public bool isSirChangeRoadIng = false;
	/// <summary>
	/// The z gap kept behind the player while bossStartWithPlayerSpeed is set; captured by
	/// BossIsCatchUpPlayer.
	/// </summary>
	[HideInInspector]
	public float bossFromPlayer = 0;
	
	public EnermyState npcState = EnermyState.NONE;
	
	[HideInInspector]
	public int hurtPoint = -1;
	/// <summary>
	/// Index of the player hurt point chosen by CheckHurtPoint, or -1 when none is free.
	/// </summary>
	public int wantHurtPoint = -1;
	public GameObject fallUmbrella;
	public int attackValue;
	
	public bool startToASpeed = false;
	
	public bool isDead = false;
	
	public bool beKilled = false;
	
	public float deadRollTime = 0;
	
	public float curDeadRollTime = 0;
	
	public float deadSpeed = 0;
	
	public bool isRideMotoBike = false;
	
	public GameObject motoBike;
	
	public GameObject deadParticle;
	
	public override void CopyToAwake()
	{
		instance = this;
	}

	public override void CopyToUpdate()
	{
		if ( !GameManager.isGameReady ) return ;
		
		switch (npcState)
		{
		case EnermyState.NONE:
			return;
		// A normal enemy killed by a bullet swaps its CharacterController for the BoxCollider on
		// every frame the state holds.
		case EnermyState.DEAD_BY_BULLET:
			if (enermyKind == EnermyKind.NORMOL)
			{
				base.GetComponent<CharacterController>().enabled = false;
				base.GetComponent<BoxCollider>().enabled = true;
			}
			break;
		case EnermyState.DEAD_BY_GRASS:
			if (enermyKind == EnermyKind.NORMOL)
			{
				base.GetComponent<CharacterController>().enabled = false;
			}
			break;
		// While the BoxCollider is on, the body detaches, slides backward along its own forward
		// axis at deadSpeed and is passed to NpcManager.DeadNpc once curDeadRollTime reaches
		// deadRollTime. For example, 1.5 s at deadSpeed 4 moves it 6 units.
		case EnermyState.DEAD_ON_CAR:
			if (base.GetComponent<BoxCollider>().enabled)
			{
				base.transform.parent = null;
				base.transform.Translate (Vector3.forward * Time.deltaTime * deadSpeed * -1);
				curDeadRollTime += Time.deltaTime;
				if (curDeadRollTime >= deadRollTime)
				{
					NpcManager.instance.DeadNpc (base.gameObject, roadInfo);
				}
			}
			break;
		// Only normal enemies are handled here: parenting to the player avatar carries them along,
		// and health at or below zero plays the finger death and enters DEAD_ON_CAR.
		case EnermyState.ONCAR:
			if (enermyKind != EnermyKind.NORMOL)
				return ;
			base.transform.parent = AvatarPlayer.instance.transform;
			if (curAtt.health <= 0)
			{
				model.DeadNpcByFinger ();
				NpcKilledByFinger ();
			}
			break;
		case EnermyState.NORMOL:
			// Far from the player in z, the enemy moves at the boosted speed plus gravity; a
			// normal enemy also hides its umbrella and runs.
			if (Mathf.Abs (base.transform.position.z - AvatarPlayer.instance.transform.position.z) > speedUpDistanceFromPlayer)
			{
				if (enermyKind == EnermyKind.NORMOL)
				{
					fallUmbrella.SetActive (false);
					model.PlayNormolRun();
				}
				charControl.Move (Vector3.forward * Time.deltaTime * curAtt.speed * speedUpMu);
				charControl.Move (Vector3.up * - 1 * Time.deltaTime * curAtt.gravity);
			}
			else
			{
				// After BossIsCatchUpPlayer, boss kinds are pinned bossFromPlayer behind the
				// player's z instead of moving themselves.
				if (bossStartWithPlayerSpeed && (enermyKind == EnermyKind.BOSSROCK || enermyKind == EnermyKind.SIR || enermyKind == EnermyKind.BOSSCAR))
				{
					base.transform.position = new Vector3 (base.transform.position.x, base.transform.position.y, AvatarPlayer.instance.transform.position.z - bossFromPlayer);
				}
				else
				{
					if (enermyKind != EnermyKind.NORMOL)
						model.PlayBossRun();
					else
					{
						// Airborne normal enemies show the umbrella and roll; grounded ones hide
						// it and run.
						if (!base.GetComponent<CharacterController>().isGrounded)
						{
							fallUmbrella.SetActive (true);
							model.PlayRollForward();
						}
						else 
						{
							fallUmbrella.SetActive (false);
							model.PlayNormolRun();
						}
					}
					// While neither hurt point is free, normal enemies move at the player's speed
					// instead of their own.
					if (enermyKind == EnermyKind.NORMOL && !NpcManager.instance.isHurtPointClear[0] && !NpcManager.instance.isHurtPointClear[1])
					{
						charControl.Move (Vector3.forward * Time.deltaTime * AvatarPlayer.instance.curAtt.speed);
						charControl.Move (Vector3.up * - 1 * Time.deltaTime * curAtt.gravity);
					}
					else
					{
						charControl.Move (Vector3.forward * Time.deltaTime * curAtt.speed);
						charControl.Move (Vector3.up * - 1 * Time.deltaTime * curAtt.gravity);
					}
				}
			}
			
			testCurDeadTime += Time.deltaTime;
					if (enermyKind == EnermyKind.BOSSROCK || enermyKind == EnermyKind.SIR || enermyKind == EnermyKind.BOSSCAR)
					{
						// During a lane change, steps sideways at changeRoadSpeed per second,
						// signed by curRoadInfo - roadInfo. Once the projected distance reaches
						// the lane spacing, it snaps onto road[roadInfo].x and sets
						// isSirChangeRoadIng. With spacing 3, speed 6 and one lane apart, that
						// takes about 0.5 s.
						if (curRoadInfo != roadInfo)
						{
							prePosition = base.transform.position;
							nextRoadDistance = Mathf.Abs (Time.deltaTime * (curRoadInfo - roadInfo) * changeRoadSpeed + curRoadDistance);
							if (nextRoadDistance >= Mathf.Abs (road[0].position.x - road[1].position.x))
							{
								nextRoadDistance = 0;
								base.transform.position = new Vector3 (road[roadInfo].position.x, base.transform.position.y, base.transform.position.z);
								curRoadInfo = roadInfo;
								curRoadDistance = 0;
								boolChangeRoad = false;
								isSirChangeRoadIng = true;
							}
							else
								charControl.Move (Vector3.right * Time.deltaTime * (curRoadInfo - roadInfo) * changeRoadSpeed);
							// Adds the signed x actually moved this frame, not the requested step.
							curRoadDistance += base.transform.position.x - prePosition.x;
						}
					
						curChangeRoadTime = testCurDeadTime;
						// BOSSROCK changes lane on a timer. SIR and BOSSCAR change only when
						// boolChangeRoad is set, the previous change has finished and health is
						// above zero. Both paths require the changeRoadTime drawn in Reset to be
						// positive.
						if (changeRoadTime > 0)
						{
							if (enermyKind == EnermyKind.BOSSROCK)
							{
								if (curChangeRoadTime > changeRoadTime)
								{
									roadInfo = NpcManager.instance.ChangeRoad (base.gameObject, roadInfo);
									changeRoadTime += Random.Range (NpcManager.instance.curNpcGenBath.minChangeRoadTime, NpcManager.instance.curNpcGenBath.maxChangeRoadTime);
								}
							}
							else if (enermyKind == EnermyKind.SIR || enermyKind == EnermyKind.BOSSCAR)
							{
								if (boolChangeRoad && isSirChangeRoadIng && curAtt.health > 0)
								{
									roadInfo = NpcManager.instance.ChangeRoad (base.gameObject, roadInfo);
									isSirChangeRoadIng = false;
								}
							}
						}
					}
			else if (startMoveToNpc)
			{
				// Reached only by non-boss kinds after StartToMoveToAvatar sets startMoveToNpc.
				// Each frame re-picks a hurt point and moves x toward it at moveToNpcHSpeed.
				CheckHurtPoint ();
				if (destination.x > base.transform.position.x)
				{
					// Steps right unless the step would reach or pass the target, in which case x
					// snaps onto it.
					if (base.transform.position.x + Time.deltaTime * moveToNpcHSpeed < destination.x)
						base.transform.Translate (Vector3.right * Time.deltaTime * moveToNpcHSpeed);
					else
						base.transform.position = new Vector3 (destination.x, base.transform.position.y, base.transform.position.z);
				}
				else if (destination.x < base.transform.position.x)
				{
					if (base.transform.position.x + Time.deltaTime * moveToNpcHSpeed > destination.x)						
						base.transform.Translate (Vector3.right * Time.deltaTime * - 1 * moveToNpcHSpeed);
					else
						base.transform.position = new Vector3 (destination.x, base.transform.position.y, base.transform.position.z);
				}
			}
			break;
		}
		
		// Skipped on frames that returned early: NONE, or ONCAR for non-normal kinds.
		if (curAtt.health <= 0)
		{
			isDead = true;
		}
	}
	
	void LateUpdate ()
	{
		// RecycleNpc only sets beKilled; removal through NpcManager.DeadNpc happens here, after
		// the frame's updates, until Reset clears the flag.
		if (beKilled)
		{
			NpcManager.instance.DeadNpc (base.gameObject, roadInfo);
		}
	}
	
	/// <summary>
	/// Each enable starts a fresh life through Reset.
	/// </summary>
	public override void CopyToOnEnable ()
	{
		base.CopyToOnEnable ();
		
		Reset ();
	}
	
	public void HideMotoBike ()
	{
		if (motoBike != null)
			motoBike.SetActive (false);
	}
	
	public override void Reset ()
	{
		base.Reset ();
		
		// Living normal enemies move by CharacterController, with the BoxCollider off. A rider
		// shows its motorbike and the first animator controller unless NpcManager.isBossCarOnScene
		// is set, in which case it hides the bike and uses the second controller.
		if (enermyKind == EnermyKind.NORMOL)
		{
			base.GetComponent<CharacterController>().enabled = true;
			base.GetComponent<BoxCollider>().enabled = false;
			if (motoBike != null)
			{
				if (!NpcManager.instance.isBossCarOnScene)
				{
					motoBike.SetActive (true);
					if (model.ani)
						model.ani.runtimeAnimatorController = model.aniController[0];	
				}
				else
				{
					model.ani.runtimeAnimatorController = model.aniController[1];
					motoBike.SetActive (false);
				}
			}
		}
				
		base.transform.parent = null;
		
		testCurDeadTime = 0;
		
		testDeadTime = Random.Range (testDeadTime, testDeadTime);
		
		// First lane-change deadline, in seconds since Reset, drawn from the current batch's
		// range.
		changeRoadTime = Random.Range (NpcManager.instance.curNpcGenBath.minChangeRoadTime, NpcManager.instance.curNpcGenBath.maxChangeRoadTime);
		
		curChangeRoadTime = 0;
		
		// Lanes come from NpcManager.npcInitTrans; road[0] and road[1] also set the lane spacing
		// used during lane changes.
		road = NpcManager.instance.npcInitTrans;
		
		startMoveToNpc = false;
		
		startMoveToNpcBox = instance.startMoveToNpcBox;
		
		boolChangeRoad = false;
		
		isSirChangeRoadIng = true;
		
		bossStartWithPlayerSpeed = false;
		
		bossFromPlayer = 0;
		
		npcState = EnermyState.NORMOL;
		
		hurtPoint = -1;
		
		beKilled = false;
		
		curDeadRollTime = 0;
		
		isDead = false;
		
		wantHurtPoint = -1;
		
		if (deadParticle != null)
		{
			deadParticle.SetActive (false);
		}
	}
	
	/// <summary>
	/// When a normal enemy on layer 20 touches this one and is alive and not on the car, its health
	/// drops to exactly zero, it enters DEAD_BY_GRASS and it plays the grass death. The object
	/// named "Player_Root" is ignored first.
	/// </summary>
	void OnTriggerEnter (Collider collider)
	{
		if (collider.name == "Player_Root")
			return ;
		if (collider.gameObject.layer == 20)
		{
				if (collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.NORMOL)
				{
					if (collider.GetComponent<NpcEnermy>().curAtt.health > 0 && collider.GetComponent<NpcEnermy>().npcState != EnermyState.ONCAR)
					{
						collider.GetComponent<NpcEnermy>().curAtt.health -= collider.GetComponent<NpcEnermy>().curAtt.health;
						collider.GetComponent<NpcEnermy>().npcState = EnermyState.DEAD_BY_GRASS;
						collider.GetComponent<NpcEnermy>().model.PlayGrassDead ();
					}
				}
		}
	}
	
	public void DeadNpc ()
	{
		base.GetComponent<CharacterController>().enabled = false;
		base.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// DEAD_ON_CAR plus the collider swap starts the roll-off in CopyToUpdate, which runs only
	/// while the BoxCollider is enabled.
	/// </summary>
	public void NpcKilledByFinger ()
	{
		npcState = EnermyState.DEAD_ON_CAR;
		DeadNpc ();
	}
	
	public void RecycleNpc ()
	{
		beKilled = true;
	}
	
	/// <summary>
	/// With both hurt points free, picks the nearest playerHurtPoint entry; for example, distances
	/// 2 and 5 pick index 0. With one free, takes that one. With none, targets its own position and
	/// sets wantHurtPoint to -1.
	/// </summary>
	public void CheckHurtPoint ()
	{
		Vector3 dDestination;
		dDestination = new Vector3 ();
		float minDistance = Mathf.Infinity;
		
		if (NpcManager.instance.isHurtPointClear[0] && NpcManager.instance.isHurtPointClear[1])
		{
			for (int i = 0; i < NpcManager.instance.playerHurtPoint.Length; i ++)
			{
				if (Vector3.Distance (base.transform.position, NpcManager.instance.playerHurtPoint[i].position) < minDistance)
				{
					minDistance = Vector3.Distance (base.transform.position, NpcManager.instance.playerHurtPoint[i].position);
					dDestination = NpcManager.instance.playerHurtPoint[i].position;
					wantHurtPoint = i;
				}
			}
		}
		else
		{
			if (NpcManager.instance.isHurtPointClear[0])
			{
				dDestination = NpcManager.instance.playerHurtPoint[0].position;
				wantHurtPoint = 0;
			}
			else if (NpcManager.instance.isHurtPointClear[1])
			{
				dDestination = NpcManager.instance.playerHurtPoint[1].position;
				wantHurtPoint = 1;
			}
			else
			{
				dDestination = base.transform.position;
				wantHurtPoint = -1;
			}
		}
		
		destination = dDestination;
	}
	
	/// <summary>
	/// Freezes the current z gap: with the player at z 50 and the boss at 42, the boss is kept 8
	/// behind from then on.
	/// </summary>
	public void BossIsCatchUpPlayer ()
	{
		bossStartWithPlayerSpeed = true;
		bossFromPlayer = AvatarPlayer.instance.transform.position.z - base.transform.position.z;
	}
	
	/// <summary>
	/// Subtracts damage and floors health at zero: health 20 hit for 30 ends at 0, not -10.
	/// </summary>
	public void HurtByFinger (int hurtPoint)
	{
		if (curAtt.health - hurtPoint < 0)
			curAtt.health = 0;
		else
			curAtt.health -= hurtPoint;
	}
	
	public void ShowDeadParticle ()
	{
		deadParticle.SetActive (true);
	}
}
