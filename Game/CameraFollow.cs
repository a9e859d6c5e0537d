using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run's camera rig: it follows the player as its current CameraParam says, each scene with its
/// own settings (SetCameraState, blended in over the given time), a zone's settings in their place
/// for a while (replaceCameraParam, RestoreCameraParam), shakes on a hit, and flies round the racers
/// at the start of the prop race (PlayPropMatchShow). collidePoints are the places on screen where
/// a thrown obstacle lands.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow Instance;

	public Transform target;
	public CameraParam cameraParam = new CameraParam();
	/// <summary>The settings of each scene, by scene id - 1.</summary>
	public CameraParam[] sceneParams = new CameraParam[0];
	public Transform[] collidePoints = new Transform[0];
	/// <summary>Where the camera looks from while it shows the prop race's racers, and for how long.</summary>
	public Transform propMatchShowPoint;
	public float propMatchShowTime = 5f;
	public float shakeTime = 0.3f;
	public float shakeStrength = 0.3f;

	private readonly Stack<CameraParam> saved = new Stack<CameraParam>();
	private CameraParam fromParam;
	private float blendTime;
	private float blendElapsed;
	private float restoreTime = -1f;
	private float shakeLeft;
	private bool isPropMatchShow;
	private Vector3 lastForward = Vector3.forward;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if (target == null && PlayerControl.Instance != null)
			target = PlayerControl.Instance.trans;
	}

	public void ShakeCamera()
	{
		shakeLeft = shakeTime;
	}

	/// <summary>Follows with param; savePre keeps the current settings for RestoreCameraParam; a duration above 0 restores them after it.</summary>
	public void replaceCameraParam(CameraParam param, bool savePre, float duration)
	{
		if (savePre)
			saved.Push(cameraParam.Clone());
		Blend(param, param.isLerpDamping ? param.lerpDamping : 0f);
		restoreTime = duration > 0f ? duration : -1f;
	}

	public void RestoreCameraParam()
	{
		restoreTime = -1f;
		if (saved.Count > 0)
			Blend(saved.Pop(), 1f);
	}

	/// <summary>The scene's camera, blended in over time seconds (0: at once).</summary>
	public void SetCameraState(int sceneID, float time)
	{
		if (sceneID < 1 || sceneID > sceneParams.Length || sceneParams[sceneID - 1] == null)
			return;
		saved.Clear();
		Blend(sceneParams[sceneID - 1], time);
	}

	private void Blend(CameraParam param, float time)
	{
		fromParam = cameraParam.Clone();
		cameraParam = param.Clone();
		blendTime = time;
		blendElapsed = 0f;
	}

	/// <summary>Starts the show of the racers; returns how long it lasts.</summary>
	public float PlayPropMatchShow()
	{
		isPropMatchShow = true;
		return propMatchShowTime;
	}

	public void StopPropMatchShow()
	{
		isPropMatchShow = false;
	}

	void LateUpdate()
	{
		if (isPropMatchShow)
		{
			if (propMatchShowPoint != null)
			{
				transform.position = Vector3.Lerp(transform.position, propMatchShowPoint.position, Time.deltaTime * 2f);
				transform.rotation = Quaternion.Slerp(transform.rotation, propMatchShowPoint.rotation, Time.deltaTime * 2f);
			}
			return;
		}
		if (target == null)
			return;
		if (restoreTime > 0f && (restoreTime -= Time.deltaTime) <= 0f)
			RestoreCameraParam();
		CameraParam p = cameraParam;
		float blend = 1f;
		if (blendTime > 0f && blendElapsed < blendTime)
		{
			blendElapsed += Time.deltaTime;
			blend = Mathf.Clamp01(blendElapsed / blendTime);
		}
		float distance = Mathf.Lerp(fromParam != null ? fromParam.distance : p.distance, p.distance, blend);
		float height = Mathf.Lerp(fromParam != null ? fromParam.height : p.height, p.height, blend);

		Vector3 forward = p.isAutoRotate ? target.forward : lastForward;
		forward.y = 0f;
		if (forward.sqrMagnitude > 0.0001f)
			lastForward = forward.normalized;
		Vector3 back = Quaternion.AngleAxis(p.shiftAngle, Vector3.up) * -lastForward;
		Vector3 desired = target.position + back * distance + Vector3.up * height;
		Vector3 pos = transform.position;
		float dt = Time.deltaTime;
		if (p.isLerpDamping)
			pos = Vector3.Lerp(pos, desired, p.lerpDamping * dt);
		else
		{
			// Along the road at distanceDamping, across it (the lanes) at shiftDamping, up at heightDamping.
			Vector3 delta = desired - pos;
			Vector3 along = Vector3.Dot(delta, lastForward) * lastForward;
			Vector3 across = new Vector3(delta.x, 0f, delta.z) - along;
			pos += along * Mathf.Min(1f, p.distanceDamping * dt) + across * Mathf.Min(1f, p.shiftDamping * dt)
				+ Vector3.up * delta.y * Mathf.Min(1f, p.heightDamping * dt);
		}
		transform.position = pos;
		if (p.isFollowTarget)
			transform.rotation = Quaternion.LookRotation(target.position + Vector3.up * 1f - transform.position);
		if (shakeLeft > 0f)
		{
			shakeLeft -= dt;
			transform.position += Random.insideUnitSphere * shakeStrength;
		}
	}
}
