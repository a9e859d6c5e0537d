/*
 * Manages the player's weapons as parallel per-weapon arrays, indexed by weaponIndex or by a
 * Weapon value cast to int. In normal play, ammunition is read from the inventory, and in
 * GameManager test mode it is read from PlayerPrefs. Cooldown reductions persist in PlayerPrefs in
 * both modes. SetInitBullet must run after Awake: it loads the counts and allocates the cooldown
 * array that Update counts down during START. OpenFire takes an object from GameObjectDiction,
 * aims it, sets its speed, spends a round and falls back to another weapon when the current one
 * runs dry; Recycle hands objects back to GameObjectDiction.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireManager : MonoBehaviour
{
	[HideInInspector]
	public bool[] isStartCd;
	
	/// <summary>
	/// Seconds subtracted from each prefab's Bullet.cdTime when its cooldown starts.
	/// AddRemoveCDTime accumulates them in PlayerPrefs, and SetInitBullet reloads them from index 1
	/// up.
	/// </summary>
	[HideInInspector]
	public float[] removeCdTime;
	
	/// <summary>
	/// Remaining cooldown seconds per weapon. The array is allocated only in SetInitBullet, counted
	/// down by Update and compared with zero by IsWeaponOnCd.
	/// </summary>
	[HideInInspector]
	public float[] bulletCdTime;
	
	/// <summary>
	/// Ammunition per weapon index. Awake forces index 0 to 99, and OpenFire never decrements index
	/// 0, which is why it serves as the fallback weapon.
	/// </summary>
	public int[] bulletCount;
	
	public static FireManager instance;
	
	/// <summary>
	/// Weapon prefabs by index. Each prefab's name builds its PlayerPrefs keys (name + "Count",
	/// name + "RemoveCdTime"), and its tag selects the object OpenFire takes from
	/// GameObjectDiction.
	/// </summary>
	public GameObject[] bullet;
	
	public Transform player;
	
	public Transform[] firePoint;
	
	/// <summary>
	/// Horizontal speed per firing direction: index 0 for MIDDLE, 1 to 4 for LEFT1 to LEFTOUT and 5
	/// to 8 for RIGHT1 to RIGHTOUT, so OpenFire needs nine entries.
	/// </summary>
	public float[] horSpeed;
	
	/// <summary>
	/// Together with minVSpeed, bounds the bullet speed OpenFire derives from _curVSpeed; a
	/// negative minVSpeed switches to a two-part mapping through zero.
	/// </summary>
	public float maxVSpeed;
	
	public float minVSpeed;
	
	public int hurtByFingerValue = 30;
	
	public int QTEHurtBossValue = 10;
	
	public Transform[] hitParticlePosition;
	
	public ParticleSystem[] hitParticle;
	
	public int hitRockBulletByFingerValue = 10;
	
	public List<Transform> BossBulletFallPoint;
	
	public GameObject hammer = null;
	
	public float hammerPointValue;
	
	/// <summary>
	/// Selected index into every per-weapon array. When the selected weapon has no ammunition,
	/// IsWeaponOnCd, StartWeaponCD and OpenFire may switch it to 2 or 0, and OpenFire may also set
	/// it to 1.
	/// </summary>
	public int weaponIndex = 0;
	
	void Awake()
	{
		instance = this;
		
		// Sized from bullet so all per-weapon arrays share one indexing. bulletCount comes from
		// the inspector and needs at least one element for the next assignment.
		isStartCd = new bool[bullet.Length];
		removeCdTime = new float[bullet.Length];
		
		bulletCount[0] = 99;
	}
	
	public void SetInitBullet ()
	{
		// Loops start at 1 so slot 0 keeps the 99 set in Awake. In normal play only prefabs named
		// "Bullet" or "GrassHaystack" are loaded from the inventory, and any other slot keeps its
		// inspector value.
		if (!GameManager.instence.isTest)
		{
			for (int i = 1; i < bulletCount.Length; i ++)
			{
				if (bullet[i].name == "Bullet")
				{
					bulletCount[i] = ItemManager.instance.GetItem (ItemID.MACHINE_GUN_BULLET).Count;
				}
				else if (bullet[i].name == "GrassHaystack")
				{
					bulletCount[i] = ItemManager.instance.GetItem (ItemID.GRASS_BULLET).Count;
				}
			}
		}
		else
		{
			// Test mode reads every slot from PlayerPrefs, defaulting to 0 when the key is absent.
			for (int i = 1; i < bulletCount.Length; i ++)
			{
				bulletCount[i] = PlayerPrefs.GetInt (bullet[i].name + "Count", 0);
			}
		}
		for (int i = 1; i < removeCdTime.Length; i ++)
		{
			removeCdTime[i] = PlayerPrefs.GetFloat (bullet[i].name + "RemoveCdTime", 0);
		}
		// bulletCdTime is first created here, not in Awake, so this must run before Update sees
		// GameState.START or any cooldown is read. Calling it again also clears every running
		// cooldown.
		bulletCdTime = new float[bullet.Length];
		for (int i = 0; i < bulletCdTime.Length; i ++)
		{
			bulletCdTime[i] = 0;
		}
	}
	
	/// <summary>
	/// Adds to the weapon's ammunition and then reads it back, so the array mirrors the store that
	/// play reads: the inventory (MACHINE_GUN_BULLET, GRASS_BULLET), or PlayerPrefs in test mode; a
	/// negative count subtracts.
	/// </summary>
	public void AddWeapon (Weapon weaponId, int count)
	{
		if (!GameManager.instence.isTest)
		{
			if (weaponId == Weapon.BOOM)
				ItemManager.instance.AddItem (ItemID.MACHINE_GUN_BULLET, count);
			else if (weaponId == Weapon.GRASS)
				ItemManager.instance.AddItem (ItemID.GRASS_BULLET, count);
			// Reads the count back through GameManager rather than trusting count, so the array
			// matches what IsWeaponOnCd and OpenFire query later. Weapons other than BOOM and
			// GRASS add nothing but are still refreshed.
			bulletCount[(int)weaponId] = GameManager.instence.ShowCurBulletCount (weaponId);
			return;
		}
		// Read-modify-write of the stored count: a stored 5 plus count 3 stores and mirrors 8.
		PlayerPrefs.SetInt (bullet[(int)weaponId].name + "Count", PlayerPrefs.GetInt (bullet[(int)weaponId].name + "Count", 0) + count);
		bulletCount[(int)weaponId] = PlayerPrefs.GetInt (bullet[(int)weaponId].name + "Count", 0);
	}
	
	/// <summary>
	/// Adds a persistent cooldown reduction in both modes and mirrors the new total: 0.2 added to a
	/// stored 0.3 leaves 0.5.
	/// </summary>
	public void AddRemoveCDTime (Weapon weaponId, float removeTime)
	{
		PlayerPrefs.SetFloat (bullet[(int)weaponId].name + "RemoveCdTime", PlayerPrefs.GetFloat (bullet[(int)weaponId].name + "RemoveCdTime", 0) + removeTime);
		removeCdTime[(int)weaponId] = PlayerPrefs.GetFloat (bullet[(int)weaponId].name + "RemoveCdTime", 0);
	}
	
	/// <summary>
	/// First switches away from an empty weapon, to index 2 if it has rounds and otherwise to 0. It
	/// then returns true when the selected weapon's cooldown has fully run out, meaning it can fire
	/// now.
	/// </summary>
	public bool IsWeaponOnCd ()
	{
		if (!GameManager.instence.isTest)
		{
			if (GameManager.instence.ShowCurBulletCount ((Weapon)weaponIndex) <= 0)
			{
				if (GameManager.instence.ShowCurBulletCount (Weapon.GRASS) > 0)
				{
					weaponIndex = 2;
				}
				else
				{
					weaponIndex = 0;
				}
			}
		}
		else
		{
			if (bulletCount[weaponIndex] <= 0)
			{
				if (bulletCount[2] > 0)
				{
					weaponIndex = 2;
				}
				else
				{
					weaponIndex = 0;
				}
			}
		}
		
		if (bulletCdTime[weaponIndex] <= 0)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Applies the same empty-weapon switch, except that test mode drops straight to 0 without
	/// trying index 2. It then starts the cooldown for the selected weapon.
	/// </summary>
	public void StartWeaponCD ()
	{
		if (GameManager.instence.isTest)
		{
			if (bulletCount[weaponIndex] <= 0)
			{
				weaponIndex = 0;
			}
		}
		else
		{
			if (GameManager.instence.ShowCurBulletCount ((Weapon)weaponIndex) <= 0)
			{
				if (GameManager.instence.ShowCurBulletCount (Weapon.GRASS) > 0)
				{
					weaponIndex = 2;
				}
				else
				{
					weaponIndex = 0;
				}
			}
		}
		
		// The cooldown is the prefab's cdTime minus the reduction, floored at zero. With cdTime
		// 1.5, a reduction of 0.5 gives 1.0 and a reduction of 2.0 gives 0.
		if (bullet[weaponIndex].GetComponent<Bullet>().cdTime - removeCdTime[weaponIndex] >= 0)
			bulletCdTime[weaponIndex] = bullet[weaponIndex].GetComponent<Bullet>().cdTime - removeCdTime[weaponIndex];
		else
			bulletCdTime[weaponIndex] = 0;
	}
	
	void Update ()
	{
		// Cooldowns freeze outside GameState.START.
		if ( GameManager.gameState != GameState.START ) return ;
		
		for (int i = 0; i < bullet.Length; i ++)
		{
			if (bulletCdTime[i] > 0)
			{
				bulletCdTime[i] -= Time.deltaTime;
			}
			
			// Clamps overshoot, so a frame that crosses zero leaves exactly 0 rather than a small
			// negative.
			if (bulletCdTime[i] <= 0)
			{
				bulletCdTime[i] = 0;
			}
		}
	}
	
	/// <summary>
	/// Fires one round of the selected weapon, taking the object from GameObjectDiction by the
	/// prefab's tag and refreshing the weapon UI before aiming it.
	/// </summary>
	public void OpenFire (Direction dir, float _curVSpeed)
	{
		GameObject bulletObj = GameObjectDiction.instance.GetItem(bullet[weaponIndex].tag);

		PortMgr.portUI.WeaponUI_ChooseWeapon();
				
		// Every listed direction detaches the bullet and starts it at firePoint[0]; the cases
		// differ only in Bullet.direction and the horSpeed index. An unlisted direction leaves the
		// object's parent and position unchanged.
		switch (dir)
		{
		case Direction.MIDDLE:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.MIDDLE;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[0];
			break;
		case Direction.LEFT1:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.LEFT1;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[1];
			break;
		case Direction.LEFT2:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.LEFT2;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[2];
			break;
		case Direction.LEFT3:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.LEFT3;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[3];
			break;
		case Direction.LEFTOUT:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.LEFTOUT;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[4];
			break;
		case Direction.RIGHT1:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.RIGHT1;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[5];
			break;
		case Direction.RIGHT2:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.RIGHT2;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[6];
			break;
		case Direction.RIGHT3:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.RIGHT3;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[7];
			break;
		case Direction.RIGHTOUT:
			bulletObj.transform.parent = null;
			bulletObj.transform.position = firePoint[0].position;
			bulletObj.GetComponent<Bullet>().direction = Direction.RIGHTOUT;
			bulletObj.GetComponent<Bullet>().horSpeed = horSpeed[8];
			break;
		default:
			break;
		}
		
		bulletObj.GetComponent<Bullet>().ShowInitParticle ();
		AudioSource sound;
		if (bulletObj.GetComponent<Bullet>().throughSound != null)
		{
			sound = SoundManager.instance.GetCurSound (bulletObj.GetComponent<Bullet>().throughSound, bulletObj.transform);
		}
		// Non-negative minimum gives a linear map: with min 2 and max 10, _curVSpeed 0.5 gives 0.5
		// * 8 + 2 = 6.
		if (minVSpeed >= 0)
			bulletObj.GetComponent<Bullet>().curAtt.speed = Mathf.Clamp (_curVSpeed * (maxVSpeed - minVSpeed) + minVSpeed, minVSpeed, maxVSpeed);
		else
		{
			// With a negative minimum, per is where zero falls in the range, and each side is
			// scaled separately. With min -4 and max 12, per = 4 / 16 = 0.25: input 0.1 gives (1 -
			// 0.4) * -4 = -2.4, and input 0.625 gives 0.375 / 0.75 * 12 = 6. Inputs 0, 0.25 and 1
			// give -4, 0 and 12.
			float per = (0 - minVSpeed) / (maxVSpeed - minVSpeed);
			float per_2 = 1 - per;
			if (_curVSpeed < per)
			{
				bulletObj.GetComponent<Bullet>().curAtt.speed = Mathf.Clamp ((1 - _curVSpeed / per) * minVSpeed, minVSpeed, 0);
			}
			else
			{
				bulletObj.GetComponent<Bullet>().curAtt.speed = Mathf.Clamp ((_curVSpeed - per) / per_2 * maxVSpeed, 0, maxVSpeed);
			}
		}
		
		//Count
		if (weaponIndex != 0)
		{
			// Test mode decrements the PlayerPrefs count, mirrors it and refreshes that weapon's
			// count label.
			if (GameManager.instence.isTest)
			{
				PlayerPrefs.SetInt (bullet[weaponIndex].name + "Count", PlayerPrefs.GetInt (bullet[weaponIndex].name + "Count", 0) - 1);
				bulletCount[weaponIndex] = PlayerPrefs.GetInt (bullet[weaponIndex].name + "Count", 0);
				PortMgr.portUI.WeaponCountLable((Weapon)weaponIndex);
			}
			else
			{
				// The inventory path covers only slots 1 and 2. The count and the cost record
				// change only when UseItem reports success.
				if (weaponIndex == 1)
				{				
					if (ItemManager.instance.UseItem (ItemID.MACHINE_GUN_BULLET, 1))
					{
						GameDataManager.addCostItem(ItemID.MACHINE_GUN_BULLET, 1);
						bulletCount[1] = ItemManager.instance.GetItem (ItemID.MACHINE_GUN_BULLET).Count; 
					}
				}
				else if (weaponIndex == 2)
				{
					if (ItemManager.instance.UseItem (ItemID.GRASS_BULLET, 1))
					{
						GameDataManager.addCostItem(ItemID.GRASS_BULLET, 1);
						bulletCount[2] = ItemManager.instance.GetItem (ItemID.GRASS_BULLET).Count; 
					}
				}
			}
		}
		
		// If the slot is now empty, selects 2 when it has rounds. Otherwise, when the current
		// NpcBathManager has isSDKBuy set, a successful SDKBuy(true) selects 1, and every other
		// case selects 0. The UI and the avatar's shown bullet are refreshed only when the slot
		// was empty.
		if (GameManager.instence.isTest)
		{
			if (bulletCount[weaponIndex] <= 0)
			{
				if (bulletCount[2] > 0)
				{
					weaponIndex = 2;
				}
				else {
					if (NpcManager.instance.curNpcBathManagerObj.GetComponent<NpcBathManager>().isSDKBuy)
					{
						if (GameManager.instence.SDKBuy(true))
						{
							weaponIndex = 1;
						}
						else 
						{
							weaponIndex = 0;
						}
					}
					else
						weaponIndex = 0;
				}
				PortMgr.portUI.WeaponUI_ChooseWeapon();
				AvatarPlayer.instance.curModel.ShowBullet ((Weapon)weaponIndex);
			}
		}
		else
		{
			if (GameManager.instence.ShowCurBulletCount ((Weapon)weaponIndex) <= 0)
			{
				if (GameManager.instence.ShowCurBulletCount (Weapon.GRASS) > 0)
				{
					weaponIndex = 2;
				}
				else {
					if (NpcManager.instance.curNpcBathManagerObj.GetComponent<NpcBathManager>().isSDKBuy)
					{
						if (GameManager.instence.SDKBuy(true))
						{
							weaponIndex = 1;
						}
						else 
						{
							weaponIndex = 0;
						}
					}
					else
						weaponIndex = 0;
				}
				PortMgr.portUI.WeaponUI_ChooseWeapon();
				AvatarPlayer.instance.curModel.ShowBullet ((Weapon)weaponIndex);
			}
		}
	}
	
	/// <summary>
	/// Hands a bullet back to GameObjectDiction, the same store OpenFire takes from.
	/// </summary>
	public void Recycle (GameObject _bullet)
	{
		GameObjectDiction.instance.AddItem(_bullet);
	}
	
	/// <summary>
	/// Takes a hammer object by the hammer prefab's tag and parents it to the player avatar so it
	/// moves with it. It is placed hammerPointValue units above Trans.
	/// </summary>
	public void HammerHitNpcRockBullet (Transform Trans)
	{
		Transform _hammer = GameObjectDiction.instance.GetItem(hammer.tag).transform;
		_hammer.parent = AvatarPlayer.instance.transform;
		_hammer.position = Trans.position + Vector3.up * hammerPointValue;
	}
}
