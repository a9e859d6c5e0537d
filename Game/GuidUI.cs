using System;
using UnityEngine;

/// <summary>
/// The run HUD's rider-skill guide: it shows the skill's icon over the screen while time slows to
/// a stop (GameRunUI.Update), once a run, until the skill is used (UISkillManager).
/// </summary>
[Serializable]
public class GuidUI
{
	public GameObject rlContent;
	public GameObject rlSkill;
	public UISprite spLogo;
	public bool isTimeSlow;

	private int showCount;
	private bool hasGuid;

	public void InitShowCount()
	{
		showCount = 0;
	}

	public void InitHasGuid()
	{
		hasGuid = false;
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (hasGuid)
			{
				return;
			}
			hasGuid = true;
			showCount++;
		}
		rlContent.SetActive(show);
		if (rlSkill != null)
		{
			rlSkill.SetActive(show);
		}
		isTimeSlow = show;
	}
}
