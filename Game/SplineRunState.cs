using UnityEngine;

/// <summary>
/// The spline run (CharacterControl.splineRun): on a segment whose road is a spline
/// (SplineController), the character follows the curve at its controller's speed, on its lane
/// beside the curve, and may jump. GroundManager still looks for the road under the character, and
/// switches it back to the lane run on the next segment.
/// </summary>
public class SplineRunState : CharacterState
{
	private CharacterControl ctrl;
	private SplineController spline;
	// The time along the spline (0 .. its Duration).
	private float splineTime;
	private float lane;
	private float height;
	private float verticalVelocity;

	public override void Init()
	{
		base.Init();
		ctrl = GetComponent<CharacterControl>();
	}

	/// <summary>Starts on the given spline at its beginning, on the character's lane.</summary>
	public void Reset(SplineController splineCtrl)
	{
		spline = splineCtrl;
		splineTime = 0f;
		lane = character.trackId;
		height = 0f;
		verticalVelocity = 0f;
		character.isJump = false;
		canControl = true;
	}

	/// <summary>Lanes change as on the lane run; a jump leaves the curve and comes back to it.</summary>
	public override void HandleSwipe(SwipeDir swipeDir)
	{
		if (swipeDir == SwipeDir.Left || swipeDir == SwipeDir.Right)
			ctrl.running.HandleSwipe(swipeDir);
		else if (swipeDir == SwipeDir.Up && !character.isJump)
		{
			character.isJump = true;
			verticalVelocity = ctrl.verticalSpeed;
			ctrl.OnJump();
		}
	}

	public override void Move()
	{
		if (spline == null)
			return;
		float dt = Time.deltaTime;
		UpdateSpeedMultiper(character.isSpeedUp ? 1f : 0f);
		speed = ctrl.currentSpeed * (1f + speedMultiplier);

		// Advance the spline's time so that the point moves speed * dt along the curve.
		float probe = Mathf.Min(splineTime + 0.01f, spline.Duration);
		float rate = (spline.getPointAtTime(probe) - spline.getPointAtTime(splineTime)).magnitude / Mathf.Max(probe - splineTime, 0.0001f);
		if (rate > 0.0001f)
			splineTime = Mathf.Min(splineTime + speed * dt / rate, spline.Duration);

		lane = Mathf.MoveTowards(lane, character.trackId, shiftSpeed * dt / Mathf.Max(ctrl.roadWidth, 0.01f));
		if (character.isJump)
		{
			verticalVelocity -= ctrl.gravity * dt;
			height += verticalVelocity * dt;
			if (height <= 0f)
			{
				height = 0f;
				verticalVelocity = 0f;
				character.isJump = false;
				ctrl.OnGround();
			}
		}

		Quaternion rotation = spline.GetQuaternionAtTime(splineTime);
		Vector3 point = spline.getPointAtTime(splineTime) + rotation * Vector3.right * (lane * ctrl.roadWidth) + Vector3.up * height;
		Vector3 before = Self.position;
		Self.position = point;
		Self.rotation = rotation;
		character.y = verticalVelocity;
		if ((point - before).sqrMagnitude > 0f)
			character.GetMoveDirection(Self.position);
	}

	public override Vector3 GetMoveDirect()
	{
		return spline != null ? spline.GetQuaternionAtTime(splineTime) * Vector3.forward : Vector3.forward;
	}
}
