using UnityEngine;

/// <summary>
/// A pickup on the road. The player who touches it (or draws it in with a magnet) gets it: a plain
/// coin counts to the run's coins, a box or card to the run's count of its kind (GameDataManager,
/// by PickUpType); one carrying the captain invitation or a phone fare gives that instead.
/// </summary>
public class PickupSpawn : MonoBehaviour
{
	public PickupData data = new PickupData();
	[HideInInspector]
	public bool isInvitation;
	/// <summary>The phone fare it carries (0: none).</summary>
	[HideInInspector]
	public int telephoneFare;
	public float magnetSpeed = 40f;

	void Update()
	{
		PlayerControl player = PlayerControl.Instance;
		if (player == null || !player.character.isMagnet || Master.GameState != GameState.Running)
			return;
		Vector3 toPlayer = player.trans.position - transform.position;
		if (toPlayer.sqrMagnitude < player.character.magnetDis * player.character.magnetDis)
			transform.position = Vector3.MoveTowards(transform.position, player.trans.position, magnetSpeed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other)
	{
		CharacterControl ctrl = other.GetComponentInParent<CharacterControl>();
		if (ctrl == null || !ctrl.IsPlayer())
			return;
		Collect();
		gameObject.SetActive(false);
	}

	private void Collect()
	{
		LevelModelManager.Collect(LevelType.GetPickup);
		GroundManager ground = GroundManager.instance;
		if (isInvitation || telephoneFare > 0)
		{
			if (isInvitation && ground != null && ground.invitation != null)
				ground.invitation.Collect();
			if (telephoneFare > 0 && ground != null && ground.telephoneFare != null)
				ground.telephoneFare.Collect(telephoneFare);
			return;
		}
		int num = Mathf.Max(1, data.num);
		if (data.type == PickUpType.none)
		{
			if (LTUIInterface.instance != null)
				LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemID.ITEM_COIN, num);
			if (MusicManager.instance != null)
				MusicManager.instance.PlayCoin();
		}
		else
			GameDataManager.setVal(data.type, GameDataManager.getVali(data.type) + num);
	}

	/// <summary>A pickup made for one run (a dropped phone fare) is destroyed, not pooled.</summary>
	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}
