/*
 * Shows the boss batch label only when NpcManager exists and reports the last batch, else the
 * normal one, and replays the scale tween from its start; HideBathLable turns both off.
 */
using UnityEngine;

public class ProvideBathLable : MonoBehaviour 
{	
	public static ProvideBathLable instance;
	
	public GameObject bathLable;
	
	public GameObject normolProvide;
	public GameObject bossProvide;
	
	public GameObject provideTextLable;
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShowBathLable()
	{
		if((NpcManager.instance != null && NpcManager.instance.isLastBath == true))
		{
			bossProvide.SetActive(true);
		}
		else
		{
			normolProvide.SetActive(true);
		}
		
		bathLable.GetComponent<TweenScale>().ResetToBeginning();
		bathLable.GetComponent<TweenScale>().PlayForward();
	}
	
	public void HideBathLable()
	{
		normolProvide.SetActive(false);
		bossProvide.SetActive(false);
	}
}
