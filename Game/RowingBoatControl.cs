using UnityEngine;

/// <summary>
/// The rowing stretch (GameControl.rowingBoatControl): the boat rows from one of its waypoints to
/// the next; getTargetPosition gives the waypoint ahead of the player (Character.MoveToPoint steers
/// to it), moving on once the player is within reachDistance.
/// </summary>
public class RowingBoatControl : MonoBehaviour
{
	public Transform[] wayPoints;
	public float reachDistance = 2f;

	private int current;

	public Vector3 getTargetPosition()
	{
		if (wayPoints == null || wayPoints.Length == 0)
			return PlayerControl.Instance != null ? PlayerControl.Instance.trans.position : transform.position;
		if (PlayerControl.Instance != null && current < wayPoints.Length - 1)
		{
			Vector3 toPoint = wayPoints[current].position - PlayerControl.Instance.trans.position;
			toPoint.y = 0f;
			if (toPoint.sqrMagnitude < reachDistance * reachDistance)
				current++;
		}
		return wayPoints[current].position;
	}
}
