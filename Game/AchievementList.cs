using System.Collections;
using UnityEngine;

/// <summary>
/// A list dragged up and down inside its panel (the task rows, the pre-level offers): its rows hang
/// below it, from y 0 down to -height; it eases toward targetPos, kept between 0 and the height the
/// panel cannot show.
/// </summary>
public class AchievementList : MonoBehaviour
{
	public Vector3 targetPos = Vector3.zero;
	public float rate = 0.2f;
	private float maxY = 0;

	/// <summary>
	/// Sets the list's height, a frame later (once its rows stand), and the collider the drags hit.
	/// </summary>
	public IEnumerator generalCollider(float height)
	{
		yield return null;
		UIPanel panel = transform.parent != null ? transform.parent.GetComponent<UIPanel>() : null;
		maxY = Mathf.Max(0, height - (panel != null ? panel.height : 0));
		BoxCollider col = GetComponent<BoxCollider>();
		if (col == null)
		{
			col = gameObject.AddComponent<BoxCollider>();
		}
		col.size = new Vector3(720, height, 1);
		col.center = new Vector3(0, -height / 2, 0);
	}

	void OnDrag(Vector2 delta)
	{
		targetPos.y = Mathf.Clamp(targetPos.y + delta.y, 0, maxY);
	}

	void Update()
	{
		transform.localPosition += (targetPos - transform.localPosition) * rate;
	}
}
