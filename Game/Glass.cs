/*
 * Plays its particles while enabled and deactivates itself after clearTime seconds of RUN state,
 * pausing effect and timer while the game is out of RUN; OnEnable restarts the timer for pooled
 * reuse.
 */
using UnityEngine;

public class Glass : MonoBehaviour 
{
	public float clearTime = 1.0f;
	
	private float curTime = 0.0f;
	
	private bool isJustPause = false;
	
	void OnEnable()
	{
		curTime = 0.0f;
		particleSystem.Play();		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.gameState != GameState.RUN)
		{
			particleSystem.Pause();
			isJustPause = true;
			return;
		}
		
		if(isJustPause)
		{
			particleSystem.Play();
			isJustPause = false;
		}
		
		if(curTime >= clearTime)
		{
			particleSystem.Stop();
			gameObject.SetActive(false);
		}
		
		curTime += Time.deltaTime;
	}
}
