using UnityEngine;

/// <summary>
/// A mount's model (ShipsControl.startRide): the character riding it and the bone the rider sits on.
/// startDriver sets the mount running.
/// </summary>
public class DriverModelController : MonoBehaviour
{
	[HideInInspector]
	public CharacterControl charactorCtrl;
	/// <summary>The seat: the rider's container is parented here while riding.</summary>
	public Transform playerDriverBoneTrans;

	public void startDriver()
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
			animator.SetTrigger("IsRunning");
		Animation anim = GetComponentInChildren<Animation>();
		if (anim != null && anim.clip != null)
			anim.Play();
	}
}
