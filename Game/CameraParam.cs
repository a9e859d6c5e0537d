/// <summary>
/// How the run's camera follows the player (CameraFollow): how far behind and how high, turned by
/// shiftAngle, how quickly it catches up in each way (or with one lerp damping), whether it looks at
/// the player and turns with the road.
/// </summary>
[System.Serializable]
public class CameraParam
{
	public float distance = 8.99f;
	public float height = 3.45f;
	public float shiftAngle = 0f;
	public float distanceDamping = 10f;
	public float heightDamping = 1f;
	public float shiftDamping = 3f;
	public bool isFollowTarget = true;
	public bool isLerpDamping = false;
	public float lerpDamping = 1f;
	public bool isAutoRotate = true;

	public CameraParam Clone()
	{
		return (CameraParam)MemberwiseClone();
	}
}
