using UnityEngine;

/// <summary>
/// The captain invitation activity (GroundManager's activity 0): once a run, after a random
/// distance, one pickup group on the road carries the invitation of the player's country (the
/// country's item, CallsManager.getCountryID); picking it up adds it.
/// </summary>
public class Invitation : MonoBehaviour
{
	public float minDistance = 300f;
	public float maxDistance = 800f;

	private int countryId;
	private bool created;
	private float createDistance;

	public void Init(int countryId)
	{
		this.countryId = countryId;
		created = false;
		createDistance = Random.Range(minDistance, maxDistance);
	}

	/// <summary>Whether the next pickup group should carry the invitation (once a run).</summary>
	public bool CheckInvitationCreated()
	{
		if (created || DynamicData.RunDistance < createDistance)
			return false;
		created = true;
		return true;
	}

	public void Collect()
	{
		if (countryId > 0)
			ItemManager.instance.AddItem(countryId, 1);
	}
}
