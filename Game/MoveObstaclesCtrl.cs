using UnityEngine;

/// <summary>
/// An obstacle of the old boat roads whose part (child) goes to and fro between the object's place
/// and pointB (local), at speed; ObstacleManager puts its smoke where the part is.
/// </summary>
public class MoveObstaclesCtrl : MonoBehaviour
{
	public Transform child;
	public Vector3 pointB = new Vector3(0, 0, -4);
	public float speed = 3f;

	private bool toB = true;

	void Update()
	{
		if (child == null)
			return;
		Vector3 target = toB ? transform.TransformPoint(pointB) : transform.position;
		child.position = Vector3.MoveTowards(child.position, target, speed * Time.deltaTime);
		if ((child.position - target).sqrMagnitude < 0.0001f)
			toB = !toB;
	}
}
