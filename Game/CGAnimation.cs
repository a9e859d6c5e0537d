using UnityEngine;

/// <summary>
/// The scene's opening film (GameControl.cgAnimation): its Animation plays once when the object is
/// shown, and the object hides itself when the film ends.
/// </summary>
public class CGAnimation : MonoBehaviour
{
	private Animation anim;

	void OnEnable()
	{
		anim = GetComponent<Animation>();
		if (anim != null && anim.clip != null)
			anim.Play();
	}

	void Update()
	{
		if (anim != null && !anim.isPlaying)
			gameObject.SetActive(false);
	}
}
