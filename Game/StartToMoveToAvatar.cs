/*
 * Trigger that makes a passing normal enemy start moving toward a player hurt point.
 */
using UnityEngine;

public class StartToMoveToAvatar : MonoBehaviour
{
	void OnTriggerEnter (Collider collider)
	{
		if (collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.NORMOL)
		{
			collider.GetComponent<NpcEnermy>().startMoveToNpc = true;
		}
	}
}
