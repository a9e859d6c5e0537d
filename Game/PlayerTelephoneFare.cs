using UnityEngine;

/// <summary>
/// On the player: when it dies holding phone fares, the fares scatter round it (one pickup of each
/// value, Resources "Pickups/Pickup"), to be picked up again after a revival; they belong to the
/// road they fall on and go with it.
/// </summary>
public class PlayerTelephoneFare : MonoBehaviour
{
	public float radius = 6f;

	public void CreateAllTelephoneFare(int[] calls)
	{
		GameObject prefab = Resources.Load<GameObject>("Pickups/Pickup");
		if (prefab == null || calls == null)
			return;
		ObstacleGroup group = null;
		if (GroundManager.instance != null && GroundManager.instance.curGround != null)
			group = GroundManager.instance.curGround.GetComponentInChildren<ObstacleGroup>();
		for (int i = 0; i < calls.Length; i++)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			float angle = i * Mathf.PI * 2f / calls.Length;
			go.transform.position = transform.position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * radius;
			PickupSpawn pickup = go.GetComponent<PickupSpawn>();
			if (pickup != null)
				pickup.telephoneFare = calls[i];
			if (group != null)
				group.addPickupSpawnToList(go);
			go.SetActive(true);
		}
	}
}
