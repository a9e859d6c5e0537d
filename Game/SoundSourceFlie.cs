/*
 * Follows a transform for one clip's length, then hands its object to GameObjectDiction. PlaySound
 * arms it and OnEnable disarms it, so each reuse needs a new PlaySound call.
 */
using UnityEngine;

public class SoundSourceFlie : MonoBehaviour
{
	public bool isShowSound = false;
	
	public float deadTime = 0;
	
	Transform trans;
	
	void OnEnable ()
	{
		isShowSound = false;	
	}
	
	public void PlaySound (AudioClip clip, Transform _tr)
	{
		deadTime = clip.length;
		isShowSound = true;

		trans = _tr;
	}
	
	void Update ()
	{
		if (!isShowSound) return;
		
		if (deadTime - Time.deltaTime > 0)
		{
			deadTime -= Time.deltaTime;
			if (trans != null)
				transform.position = trans.position;
		}
		else
		{
			GameObjectDiction.instance.AddItem (gameObject);
		}
	}
}
