// Stand-in for iTween, the tweening plug-in that Unity compiles into the game's assembly: only the
// call the game makes (ShakePosition), doing what it does.
using UnityEngine;

/// <summary>
/// A running tween on an object. ShakePosition moves the object by a random offset within the
/// given amount each frame, the offset shrinking to nothing over the time, then puts it back
/// where it was and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	Vector3 amount;
	float time;
	float elapsed;
	Vector3 origin;

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.amount = amount;
		tween.time = time;
		tween.origin = target.transform.localPosition;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			transform.localPosition = origin;
			Destroy(this);
			return;
		}
		float left = 1f - elapsed / time;
		transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x) * left, Random.Range(-amount.y, amount.y) * left, Random.Range(-amount.z, amount.z) * left);
	}
}
