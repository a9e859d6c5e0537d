using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel's step-by-step guide (the revive page's first-run guide): step n (from 1) shows its
/// object steps[n - 1] alone; the guide runs from the first ShowNextStep until its last step is
/// passed or SetEnd.
/// </summary>
public class GuidManager : MonoBehaviour
{
	public List<GameObject> steps = new List<GameObject>();
	public int curStep = 0;

	public bool isGuiding()
	{
		return curStep > 0 && curStep <= steps.Count;
	}

	public void ShowNextStep()
	{
		curStep++;
		ShowStep();
	}

	public void SetEnd()
	{
		curStep = steps.Count + 1;
		ShowStep();
	}

	void ShowStep()
	{
		for (int i = 0; i < steps.Count; i++)
		{
			steps[i].SetActive(i == curStep - 1);
		}
	}
}
