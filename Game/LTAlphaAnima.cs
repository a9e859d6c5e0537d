using UnityEngine;

/// <summary>
/// Fades its widget: alpha goes from 0 to 1 at startSpeed (per second), or from 1 to 0 when
/// startSpeed is negative.
/// </summary>
public class LTAlphaAnima : LTAnimation
{
	public float startSpeed = 1;

	protected override float Duration()
	{
		return startSpeed != 0 ? 1 / Mathf.Abs(startSpeed) : 0;
	}

	protected override void Apply(float t)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = startSpeed >= 0 ? t : 1 - t;
		}
	}
}
