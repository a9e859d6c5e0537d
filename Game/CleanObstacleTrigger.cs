using UnityEngine;

/// <summary>
/// On the sleigh (ShipsControl.StartSleighCar): the obstacles it runs into fly off, for the ride's
/// duration.
/// </summary>
public class CleanObstacleTrigger : MonoBehaviour
{
	public float duration = 8f;

	void OnTriggerEnter(Collider other)
	{
		ObstacleComponent obstacle = other.GetComponentInParent<ObstacleComponent>();
		if (obstacle != null && !obstacle.isRecycle)
			obstacle.OnHitFly();
	}
}
