using UnityEngine;

/// <summary>
/// The lane run (CharacterControl.running): the character moves forward along the road GroundManager
/// finds under it, at its controller's speed (raised while sped up), slides to its lane (trackId
/// times the lane width from the road's centre line), and jumps, rolls, falls and bounces under
/// gravity.
/// </summary>
public class RunningState : CharacterState
{
	private CharacterControl ctrl;
	// The character's vertical speed.
	private float verticalVelocity;
	// A bounce under way: where it lands, its forward speed and gravity.
	private Vector3 bounceTarget;
	private float bounceSpeed;
	private float bounceGravity;
	private Vector3 lastForward = Vector3.forward;

	public override void Init()
	{
		base.Init();
		ctrl = GetComponent<CharacterControl>();
	}

	/// <summary>Back on the ground and under control, with no jump, roll, fall, bounce or speed-up.</summary>
	public void Reset()
	{
		character.isJump = false;
		character.isRoll = false;
		character.isFall = false;
		character.isBounce = false;
		verticalVelocity = 0f;
		canControl = true;
		StopAcc();
	}

	public bool canJump()
	{
		return characterController.isGrounded && !character.isJump && !character.isBounce && !character.isFly;
	}

	public override void HandleSwipe(SwipeDir swipeDir)
	{
		switch (swipeDir)
		{
			case SwipeDir.Left:
				if (character.isCanShift && character.trackId > -1)
				{
					ctrl.changeTargetTrackId(character.trackId - 1);
					ctrl.OnTurnLeft(false);
				}
				break;
			case SwipeDir.Right:
				if (character.isCanShift && character.trackId < 1)
				{
					ctrl.changeTargetTrackId(character.trackId + 1);
					ctrl.OnTurnRight(false);
				}
				break;
			case SwipeDir.Up:
				if (canJump())
				{
					character.isJump = true;
					character.isRoll = false;
					verticalVelocity = ctrl.verticalSpeed;
					ctrl.OnJump();
				}
				break;
			case SwipeDir.Down:
				if (characterController.isGrounded)
				{
					character.isRoll = true;
					character.rollTime = character.MaxRollTime;
					ctrl.OnRoll();
				}
				else if (!character.isFly)
				{
					// In the air a swipe down brings the character straight down.
					verticalVelocity = -ctrl.verticalSpeed;
				}
				break;
		}
	}

	public override void Move()
	{
		TrackInfo info = character.GetMoveDirection(Self.position);
		Vector3 forward = new Vector3(info.direct.x, 0f, info.direct.z);
		if (forward.sqrMagnitude > 0.0001f)
			lastForward = forward.normalized;
		forward = lastForward;
		Vector3 right = Vector3.Cross(Vector3.up, forward);

		UpdateSpeedMultiper(character.isSpeedUp ? 1f : 0f);
		speed = ctrl.currentSpeed * (1f + speedMultiplier);
		float dt = Time.deltaTime;
		Vector3 motion;

		if (character.isBounce)
		{
			Vector3 flat = bounceTarget - Self.position;
			flat.y = 0f;
			float step = Mathf.Min(bounceSpeed * dt, flat.magnitude);
			motion = (flat.sqrMagnitude > 0.0001f ? flat.normalized : forward) * step;
			verticalVelocity -= bounceGravity * dt;
		}
		else
		{
			// The lane: its offset from the road's centre line, reached at shiftSpeed.
			float offset = Vector3.Dot(Self.position - info.start, right);
			float target = character.trackId * ctrl.roadWidth;
			float shift = Mathf.Clamp(target - offset, -shiftSpeed * dt, shiftSpeed * dt);
			motion = forward * speed * dt + right * shift;
			if (character.isFly)
				verticalVelocity = (character.flyHeight - Self.position.y) * 5f;
			else
				verticalVelocity -= ctrl.gravity * dt;
		}

		bool wasGrounded = characterController.isGrounded;
		characterController.Move(motion + Vector3.up * verticalVelocity * dt);
		Self.rotation = Quaternion.LookRotation(forward);
		character.y = verticalVelocity;

		if (characterController.isGrounded)
		{
			if (verticalVelocity < 0f)
			{
				if (character.isJump || character.isFall || character.isBounce)
				{
					if (character.isBounce)
						OnBounceLanded(info, right);
					character.isJump = false;
					character.isFall = false;
					character.isBounce = false;
					ctrl.OnGround();
				}
				verticalVelocity = 0f;
			}
		}
		else if (wasGrounded && !character.isJump && !character.isBounce && !character.isFly)
		{
			// Ran off an edge.
			character.isFall = true;
			ctrl.OnFall();
		}
	}

	// After a bounce the character runs on the lane it landed on.
	private void OnBounceLanded(TrackInfo info, Vector3 right)
	{
		float offset = Vector3.Dot(Self.position - info.start, right);
		int lane = Mathf.Clamp(Mathf.RoundToInt(offset / ctrl.roadWidth), -1, 1);
		if (lane != character.trackId)
			GameEventDispatcher.dispatcherEvent(this, new CharacterChangeTrackEvent(ctrl, lane));
	}

	public override void StartAcc(float accTime = 0f)
	{
		character.isSpeedUp = true;
		character.acceleratorTime = accTime > 0f ? accTime : character.MaxAccTime;
		if (ctrl.speedParticle != null)
			ctrl.speedParticle.SetActive(true);
	}

	public override void StopAcc()
	{
		character.isSpeedUp = false;
		character.acceleratorTime = 0f;
		if (ctrl != null)
			ctrl.StopSpeedParticle();
	}

	/// <summary>
	/// The bounce takes the time the forward distance needs at speedX; its upward speed makes it
	/// land on target at that time.
	/// </summary>
	public override void BounceToPosition(Vector3 start, Vector3 target, float speedX, float gravity)
	{
		Vector3 flat = target - start;
		flat.y = 0f;
		float time = speedX > 0f ? flat.magnitude / speedX : 0f;
		if (time <= 0f)
			return;
		bounceTarget = target;
		bounceSpeed = speedX;
		bounceGravity = gravity;
		verticalVelocity = (target.y - Self.position.y + 0.5f * gravity * time * time) / time;
		character.isBounce = true;
		character.isJump = false;
		character.isRoll = false;
		ctrl.OnBounceJump();
	}

	public override void UpdateLate()
	{
		base.UpdateLate();
		if (character.isSpeedUp)
		{
			character.acceleratorTime -= Time.deltaTime;
			if (character.acceleratorTime <= 0f)
				StopAcc();
		}
	}
}
