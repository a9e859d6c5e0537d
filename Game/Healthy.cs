using UnityEngine;

/// <summary>
/// The player's health: as many points as its role's level (LTUIInterface.GetPlayerMaxHealth), lost
/// to hits while it is not invincible. When it runs out (or a death sets it to none), the game
/// hears CharacterDieEvent. A hit is followed by a short invincibility, shown by blinking the model.
/// </summary>
public class Healthy : MonoBehaviour
{
	public static Healthy instance;

	/// <summary>The model's meshes, blinked while invincible (ShipsControl sets them).</summary>
	[HideInInspector]
	public SkinnedMeshRenderer[] renders;
	/// <summary>How long a hurt character cannot be hurt again.</summary>
	public float hurtInvincibleTime = 1.5f;

	private float health;
	private int maxHealth = 1;
	private bool isDead;
	private float invincibleTime;
	private bool isBlink;
	private Character character;

	public int HealthyValue
	{
		get { return Mathf.CeilToInt(health); }
	}

	void Awake()
	{
		instance = this;
		character = GetComponent<Character>();
		if (character == null)
			character = GetComponentInParent<Character>();
	}

	/// <summary>Full health, or value points when value is not -1 (a relay keeps the role's health).</summary>
	public void Init(int value)
	{
		maxHealth = 1;
		if (LTUIInterface.instance != null)
			maxHealth = Mathf.Max(1, LTUIInterface.instance.GetPlayerMaxHealth(GameDataManager.getCurrentRoleIndex()));
		health = value == -1 ? maxHealth : Mathf.Clamp(value, 0, maxHealth);
		isDead = health <= 0f;
		invincibleTime = 0f;
		SetRenders(true);
	}

	/// <summary>Takes damage unless invincible or dead; true when the hit counted.</summary>
	public bool HasHit(float damage)
	{
		if (isDead || invincibleTime > 0f || (character != null && character.isInvicinble))
			return false;
		health = Mathf.Max(0f, health - damage);
		if (LTUIInterface.instance != null)
			LTUIInterface.instance.OnPlayerHurt(HealthyValue);
		if (health <= 0f)
			Die();
		else
			SetInvincible(hurtInvincibleTime, true);
		return true;
	}

	/// <summary>Dies at once, however much health is left; the character plays its death of that kind.</summary>
	public void SetDead(DeathType deathType)
	{
		if (isDead)
			return;
		health = 0f;
		Die();
		if (character != null && character.playerCtrl != null)
			character.playerCtrl.OnDead(deathType);
	}

	private void Die()
	{
		if (isDead)
			return;
		isDead = true;
		GameEventDispatcher.dispatcherEvent(this, new CharacterDieEvent());
	}

	/// <summary>No hit counts for time seconds; with blink the model flashes meanwhile.</summary>
	public void SetInvincible(float time, bool blink)
	{
		invincibleTime = Mathf.Max(invincibleTime, time);
		isBlink = blink;
	}

	/// <summary>Back to full health (the HUD's hearts too), with a moment of invincibility to get away.</summary>
	public void Resurrection()
	{
		health = maxHealth;
		isDead = false;
		SetInvincible(2f, true);
		if (GameRunUI.instance != null)
			GameRunUI.instance.OnPlayerHurt(HealthyValue);
	}

	void Update()
	{
		if (invincibleTime <= 0f)
			return;
		invincibleTime -= Time.deltaTime;
		if (invincibleTime <= 0f)
			SetRenders(true);
		else if (isBlink)
			SetRenders(((int)(invincibleTime * 10f)) % 2 == 0);
	}

	private void SetRenders(bool visible)
	{
		if (renders == null)
			return;
		for (int i = 0; i < renders.Length; i++)
		{
			if (renders[i] != null)
				renders[i].enabled = visible;
		}
	}
}
