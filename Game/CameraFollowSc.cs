using UnityEngine;

/// <summary>
/// The camera of the old boat roads (ObstacleManager): a hit sets EnabledPingPong, and the camera
/// rocks up and down once; a springboard's speed effect widens the view by level × speedFov for a
/// moment.
/// </summary>
public class CameraFollowSc : MonoBehaviour
{
	public static CameraFollowSc self;

	public bool EnabledPingPong;
	public float pingPongTime = 0.5f;
	public float pingPongHeight = 0.3f;
	public float speedFov = 8f;
	public float speedEffectTime = 1f;

	private Camera cam;
	private float baseFov = 60f;
	private float pingPong;
	private float speedLeft;
	private float speedFovAdd;
	private float offset;

	void Awake()
	{
		self = this;
		cam = GetComponent<Camera>();
		if (cam != null)
			baseFov = cam.fieldOfView;
	}

	public void StartSpeedEffect(int level)
	{
		speedFovAdd = level * speedFov;
		speedLeft = speedEffectTime;
	}

	void LateUpdate()
	{
		transform.position -= Vector3.up * offset;
		offset = 0f;
		if (EnabledPingPong)
		{
			pingPong += Time.deltaTime;
			offset = Mathf.Sin(pingPong / pingPongTime * Mathf.PI * 2f) * pingPongHeight;
			if (pingPong >= pingPongTime)
			{
				pingPong = 0f;
				offset = 0f;
				EnabledPingPong = false;
			}
			transform.position += Vector3.up * offset;
		}
		if (cam != null)
		{
			if (speedLeft > 0f)
				speedLeft -= Time.deltaTime;
			float fov = speedLeft > 0f ? baseFov + speedFovAdd : baseFov;
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, Time.deltaTime * 5f);
		}
	}
}
