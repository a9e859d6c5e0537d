using UnityEngine;

/// <summary>
/// The power-ups of the old boat roads (ObstacleManager): a shield (PlayerFlags.isShield, with its
/// effect shown, for shieldTime seconds) and a magnet (the player's, for magnetTime seconds).
/// </summary>
public class PowerupManager : MonoBehaviour
{
	public static PowerupManager instance;

	public GameObject shieldEffect;
	public float shieldTime = 10f;
	public float magnetTime = 10f;

	private PlayerFlags playerFlags;
	private float shieldLeft;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (GameControl.instance != null)
			playerFlags = GameControl.instance.playerFlags;
	}

	public void EquipShield()
	{
		if (playerFlags != null)
			playerFlags.isShield = true;
		shieldLeft = shieldTime;
		if (shieldEffect != null)
			shieldEffect.SetActive(true);
	}

	public void DestroyShield()
	{
		if (playerFlags != null)
			playerFlags.isShield = false;
		shieldLeft = 0f;
		if (shieldEffect != null)
			shieldEffect.SetActive(false);
	}

	public void EquipMagnet()
	{
		if (PlayerControl.Instance != null)
			PlayerControl.Instance.skillControl.UseMagnet(magnetTime, SkillLauncher.PLAYER);
	}

	void Update()
	{
		if (shieldLeft > 0f && (shieldLeft -= Time.deltaTime) <= 0f)
			DestroyShield();
	}
}
