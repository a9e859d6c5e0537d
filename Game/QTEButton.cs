/*
 * Runs one QTE key: enabling re-enables its collider, resets its tweens and clears the hit flag,
 * and after QTE.instance.delayTime the background alpha tween plays. A tap through HitKeyEnable
 * disables the collider, plays the hit tweens and notifies both its QTEButtonList and QTE. It must
 * sit as the child of a slot inside a QTEButtonList, since it reaches them through its parent and
 * grandparent.
 */
using UnityEngine;

public class QTEButton : MonoBehaviour 
{
	public static QTEButton instence;
	public TweenAlpha backGroundTA;
	public TweenAlpha forwardGroundTA;
	public TweenAlpha uilabTA;
	
	public TweenRotation backGroundTR;
	public TweenRotation forwardGroundTR;
	
	public TweenScale[] allTween;
	
	public float curTime;
	
	public void Reset()
	{
		foreach(TweenScale t in allTween)
		{
			t.ResetToBeginning();
			t.enabled = false;
		}
		
		backGroundTA.enabled = false;
		backGroundTA.ResetToBeginning();
		
		forwardGroundTA.ResetToBeginning();
		forwardGroundTA.enabled = false;
		
		uilabTA.ResetToBeginning();
		uilabTA.enabled = false;
		
		backGroundTR.ResetToBeginning();
		forwardGroundTR.ResetToBeginning();
		
		curTime = 0.0f;
	}
	
	public void AllPause()
	{
		foreach(TweenScale t in allTween)
		{
			t.enabled = false;
		}
		
		backGroundTA.enabled = false;
		forwardGroundTA.enabled = false;
		uilabTA.enabled = false;
		
		backGroundTR.enabled = false;
		forwardGroundTR.enabled = false;
	}
	
	public void AllResume()
	{
		foreach(TweenScale t in allTween)
		{
			t.enabled = true;
		}
		
		backGroundTA.enabled = true;
		forwardGroundTA.enabled = true;
		uilabTA.enabled = true;
		
		backGroundTR.enabled = true;
		forwardGroundTR.enabled = true;
	}
	
	void OnEnable()
	{
		GetComponent<BoxCollider>().enabled = true;
		Reset();
		
		isHit = 0;
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		if(QTE.instance.delayTime <= curTime)
		{
			backGroundTA.PlayForward();
		}
		
		// Dividing by timeScale counts unscaled time, so slow motion does not delay the tween: at
		// timeScale 0.5 a 0.01 s frame adds 0.02.
		curTime += Time.deltaTime * (1.0f / Time.timeScale);
	}
	
	/// <summary>
	/// 1 after a hit, 0 otherwise; HideButton uses it to take the hit back from
	/// QTE.instance.isHitKeyList.
	/// </summary>
	public int isHit = 0;
	
	public void HideButton()
	{
		if(isHit == 0)
		{
			GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			GetComponent<BoxCollider>().enabled = false;
			QTE.instance.isHitKeyList --;
		    isHit = 0;
		}
		
		transform.parent.gameObject.SetActive(false);
	}
	
	public void HitKeyEnable()
	{
		if(GameManager.gameState != GameState.RUN)
			return;		
		
		GetComponent<BoxCollider>().enabled = false;
		isHit = 1;
		
		backGroundTA.ResetToBeginning();
		backGroundTA.enabled = false;
		
		forwardGroundTA.PlayForward();
		
		uilabTA.PlayForward();
		
		foreach(TweenScale t in allTween)
		{
			t.PlayForward();
		}
		
		transform.parent.parent.GetComponent<QTEButtonList>().kickButton ++;		
		
		QTE.instance.HitKeyButton();
	}
}
