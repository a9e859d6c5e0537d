/*
 * Once the enemy's hurtPoint is no longer -1 in RUN state, plays the point-help sound and shows
 * point help, once per enabling; disabling resets the tutorial hand once the game is ready.
 */
using UnityEngine;

public class HelpPlayerPointPosition : MonoBehaviour 
{
	public bool isShowHand = false;
	
	void OnEnable()
	{
		isShowHand = false;
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		if(isShowHand)
		    return;
		
		if(GetComponent<NpcEnermy>().hurtPoint == -1)
			return;
		
		AudioSource aSource = SoundManager.instance.GetCurSound(SoundManager.instance.helpPointSound, transform);
		
		isShowHand = true;
		GetComponent<BloodBar>().ShowPointPosition();
	}
	
	void OnDisable()
	{
		if(!GameObjectDiction.instance.isGameReady)
			return;
		
		if(BeginnerHelp.instance != null)
		    BeginnerHelp.instance.Reset();
	}
}
