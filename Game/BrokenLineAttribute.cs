using System;
using UnityEngine;

/// <summary>
/// An obstacle that moves along a broken line (ObstacleType.折线移动), carrying what it caught
/// (catchTrans): once the player is within activeDistance (openType 0; 1 starts at once), its
/// moving part goes from point to point, each stretch with its event's speed and animation,
/// walked or jumped (startSpeed up, under gravity). At the end it drops what it carried: the prop
/// spawnID (spawnType 0 always, 1 one time in two), and reports its arrival.
/// </summary>
[Serializable]
public class BrokenLineAttribute : ObstacleAttribute
{
	public Transform[] brokenLinePoints;
	public BrokenLineAnimEvent[] brokenLineEvent;
	public float activeDistance = 50f;
	public Transform catchTrans;
	public int openType;
	public int spawnType;
	public int spawnID;
	public int catchAnimID;
	public float startSpeed = 10f;
	public float gravity = 20f;

	private Vector3[] points = new Vector3[0];
	private Transform child;
	private ObstacleComponent owner;
	private int stretch;
	private float stretchTime;
	private float stretchLength;
	private bool finished;

	public void Init(ObstacleComponent obstacle, Transform child)
	{
		owner = obstacle;
		this.child = child;
		Init(obstacle.transform);
		if (brokenLinePoints != null && brokenLinePoints.Length > 0 && points.Length == 0)
		{
			points = new Vector3[brokenLinePoints.Length];
			for (int i = 0; i < points.Length; i++)
				points[i] = brokenLinePoints[i].localPosition;
		}
	}

	public override void Init(Transform tr)
	{
		Self = tr;
		stretch = 0;
		stretchTime = 0f;
		finished = false;
		BeginStretch();
	}

	public void Deserialize(ObstacleComponentFieldInfo info)
	{
		points = info.brokenLinePos ?? new Vector3[0];
		brokenLineEvent = info.brokenLineAnimEvent;
		activeDistance = info.activeDistance;
		openType = info.openType;
		spawnType = info.spawnType;
		spawnID = info.spawnID;
		catchAnimID = info.catchAnimID;
		startSpeed = info.startSpeed;
		gravity = info.gravity;
		if (catchTrans != null && info.catchObsInfo != null)
		{
			catchTrans.localPosition = info.catchObsInfo.localPosition;
			catchTrans.localRotation = Quaternion.Euler(info.catchObsInfo.localRotation);
			catchTrans.localScale = info.catchObsInfo.localScale;
		}
	}

	/// <summary>Whether the path moves before the player comes near.</summary>
	public bool StartsAtOnce
	{
		get { return openType == 1; }
	}

	private BrokenLineAnimEvent CurrentEvent
	{
		get { return brokenLineEvent != null && stretch < brokenLineEvent.Length ? brokenLineEvent[stretch] : null; }
	}

	// Starts the stretch from point stretch to the next, with its animation.
	private void BeginStretch()
	{
		stretchTime = 0f;
		if (stretch >= points.Length - 1)
			return;
		stretchLength = (points[stretch + 1] - points[stretch]).magnitude;
		BrokenLineAnimEvent e = CurrentEvent;
		if (e != null && child != null && !string.IsNullOrEmpty(e.animName))
		{
			Animation anim = child.GetComponentInChildren<Animation>();
			if (anim != null && anim[e.animName] != null)
			{
				anim[e.animName].speed = e.animSpeed > 0f ? e.animSpeed : 1f;
				anim[e.animName].wrapMode = e.loop ? WrapMode.Loop : WrapMode.ClampForever;
				anim.Play(e.animName);
			}
		}
	}

	public override void Logic()
	{
		if (finished || child == null || points.Length < 2)
			return;
		BrokenLineAnimEvent e = CurrentEvent;
		bool jump = e != null && e.type == BrokenLineType.跳跃 && startSpeed > 0f && gravity > 0f;
		float moveSpeed = e != null && e.moveSpeed > 0f ? e.moveSpeed : 5f;
		// A jump is up at startSpeed and back down under gravity: it lasts 2 * startSpeed / gravity.
		float duration = jump ? 2f * startSpeed / gravity : stretchLength / moveSpeed;
		stretchTime += Time.deltaTime;
		float k = duration > 0f ? Mathf.Clamp01(stretchTime / duration) : 1f;
		Vector3 local = Vector3.Lerp(points[stretch], points[stretch + 1], k);
		if (jump)
		{
			float t = k * duration;
			local.y += startSpeed * t - 0.5f * gravity * t * t;
		}
		child.position = Self.TransformPoint(local);
		Vector3 dir = points[stretch + 1] - points[stretch];
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
			child.rotation = Self.rotation * Quaternion.LookRotation(dir);
		if (k >= 1f)
		{
			stretch++;
			if (stretch >= points.Length - 1)
				Finish();
			else
				BeginStretch();
		}
	}

	private void Finish()
	{
		finished = true;
		if (spawnID > 0 && SpawnManager.Instance != null && (spawnType == 0 || UnityEngine.Random.Range(0, 2) == 0))
		{
			GameObject prop = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, spawnID);
			if (prop != null)
			{
				prop.transform.parent = Self.parent;
				prop.transform.position = catchTrans != null ? catchTrans.position : child.position;
				prop.SetActive(true);
			}
		}
		if (owner != null)
			owner.onGetTargetPos();
	}

	public override void DrawGizmos()
	{
		for (int i = 0; brokenLinePoints != null && i < brokenLinePoints.Length - 1; i++)
		{
			if (brokenLinePoints[i] != null && brokenLinePoints[i + 1] != null)
				Debug.DrawLine(brokenLinePoints[i].position, brokenLinePoints[i + 1].position, Color.cyan);
		}
	}
}
