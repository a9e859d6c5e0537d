using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of pickups (coins, boxes, cards) in an obstacle group: their places and kinds, saved
/// (Serialize) from the editor's pickups, shown as pooled pickups (Resources "Pickups/Pickup") when
/// the player comes near, or when an obstacle's trigger asks (isTriggerCreate). One pickup of a
/// group may carry the run's captain invitation or phone fare (isInvitation, isTelephoneFare with
/// its money).
/// </summary>
public class PickupSpawnGroup : MonoBehaviour
{
	public bool isTriggerCreate;
	public PickupData[] pickupDatas = new PickupData[0];
	public Vector3[] pickupPositions = new Vector3[0];

	[HideInInspector]
	public bool isInvitation;
	[HideInInspector]
	public bool isTelephoneFare;
	[HideInInspector]
	public int money;
	[HideInInspector]
	public bool isSpawned;
	/// <summary>The pickups shown, by place (null where none is out).</summary>
	[HideInInspector]
	public GameObject[] pickupArr = new GameObject[0];

	public Vector3 StartPickupPosition()
	{
		if (pickupPositions.Length == 0)
			return transform.position;
		return transform.TransformPoint(pickupPositions[0]);
	}

	/// <summary>Lays the group's pickups; the invitation or phone fare goes to one of them.</summary>
	public void ShowPickup()
	{
		GameObject prefab = Resources.Load<GameObject>("Pickups/Pickup");
		pickupArr = new GameObject[pickupPositions.Length];
		int special = pickupPositions.Length > 0 ? Random.Range(0, pickupPositions.Length) : -1;
		for (int i = 0; i < pickupPositions.Length; i++)
		{
			GameObject go = SpawnManager.Instance != null ? SpawnManager.Instance.GetSpawnObjectByPrefab(prefab, true) : null;
			if (go == null)
				continue;
			go.transform.parent = transform;
			go.transform.localPosition = pickupPositions[i];
			PickupSpawn pickup = go.GetComponent<PickupSpawn>();
			if (pickup != null)
			{
				pickup.data = i < pickupDatas.Length ? pickupDatas[i] : new PickupData();
				pickup.isInvitation = isInvitation && i == special;
				pickup.telephoneFare = isTelephoneFare && i == special ? money : 0;
			}
			go.SetActive(true);
			pickupArr[i] = go;
		}
	}

	public void HidePickup(int index)
	{
		if (index < 0 || index >= pickupArr.Length || pickupArr[index] == null)
			return;
		if (SpawnManager.Instance != null)
			SpawnManager.Instance.PutbackSpawnObject(pickupArr[index]);
		pickupArr[index] = null;
	}

	/// <summary>Editor: the pickups placed under the group become its saved places and kinds.</summary>
	public void Serialize()
	{
		PickupSpawn[] pickups = GetComponentsInChildren<PickupSpawn>(true);
		if (pickups.Length == 0)
			return;
		pickupPositions = new Vector3[pickups.Length];
		pickupDatas = new PickupData[pickups.Length];
		for (int i = 0; i < pickups.Length; i++)
		{
			pickupPositions[i] = transform.InverseTransformPoint(pickups[i].transform.position);
			pickupDatas[i] = pickups[i].data;
			DestroyImmediate(pickups[i].gameObject);
		}
	}

	/// <summary>Editor: the saved pickups placed back under the group.</summary>
	public void Deserialize()
	{
		GameObject prefab = Resources.Load<GameObject>("Pickups/Pickup");
		if (prefab == null)
			return;
		for (int i = 0; i < pickupPositions.Length; i++)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = pickupPositions[i];
			PickupSpawn pickup = go.GetComponent<PickupSpawn>();
			if (pickup != null && i < pickupDatas.Length)
				pickup.data = pickupDatas[i];
		}
	}
}
