using System;
using UnityEngine;

/// <summary>
/// An obstacle that moves along a curve (ObstacleType.曲线移动): its moving part follows the curve
/// through its guide points (mTransforms in the editor, their local places in a run) at speed,
/// once the player is within ActiveDistance; round and round when isLoop, else once, reporting its
/// arrival (ObstacleComponent.onGetTargetPos).
/// </summary>
[Serializable]
public class SplineObstacleAttribute : ObstacleAttribute
{
	public bool isLoop = false;
	public bool AutoClose = true;
	public float speed = 5f;
	public float ActiveDistance = 50f;
	public Transform[] mTransforms;

	private Vector3[] nodePos = new Vector3[0];
	private Quaternion[] nodeRot = new Quaternion[0];
	private Transform child;
	private ObstacleComponent owner;
	private float u;
	private bool finished;

	public void Init(ObstacleComponent obstacle, Transform child)
	{
		owner = obstacle;
		this.child = child;
		Init(obstacle.transform);
		if (mTransforms != null && mTransforms.Length > 0 && nodePos.Length == 0)
		{
			nodePos = new Vector3[mTransforms.Length];
			nodeRot = new Quaternion[mTransforms.Length];
			for (int i = 0; i < mTransforms.Length; i++)
			{
				nodePos[i] = mTransforms[i].localPosition;
				nodeRot[i] = mTransforms[i].localRotation;
			}
		}
	}

	public override void Init(Transform tr)
	{
		Self = tr;
		u = 0f;
		finished = false;
	}

	public void Deserialize(ObstacleComponentFieldInfo info)
	{
		isLoop = info.isLoop;
		AutoClose = info.AutoClose;
		speed = info.moveSpeed;
		ActiveDistance = info.activeDistance;
		nodePos = info.splineNodePos ?? new Vector3[0];
		nodeRot = info.splineNodeRot ?? new Quaternion[0];
	}

	public override void Logic()
	{
		if (finished || child == null || nodePos.Length < 2)
			return;
		bool closed = isLoop && AutoClose;
		// Advance so that the part moves speed * dt along the curve.
		float probe = Mathf.Min(u + 0.01f, 1f);
		float rate = (SplineController.Point(nodePos, probe, closed) - SplineController.Point(nodePos, u, closed)).magnitude / Mathf.Max(probe - u, 0.0001f);
		if (rate > 0.0001f)
			u += speed * Time.deltaTime / rate;
		if (u >= 1f)
		{
			if (isLoop)
				u -= 1f;
			else
			{
				u = 1f;
				finished = true;
			}
		}
		child.position = Self.TransformPoint(SplineController.Point(nodePos, u, closed));
		child.rotation = Self.rotation * SplineController.Rotation(nodeRot, u, closed);
		if (finished && owner != null)
			owner.onGetTargetPos();
	}

	public override void DrawGizmos()
	{
		for (int i = 0; mTransforms != null && i < mTransforms.Length - 1; i++)
		{
			if (mTransforms[i] != null && mTransforms[i + 1] != null)
				Debug.DrawLine(mTransforms[i].position, mTransforms[i + 1].position, Color.green);
		}
	}
}
