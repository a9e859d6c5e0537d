/*
 * Sits beside NpcEnermy and BloodBar on an enemy; once the enemy's z gap to the player falls to
 * speedUpDistanceFromPlayer in RUN state, it plays the move-help sound and shows move help, once
 * per enabling. Disabling resets the tutorial hand once the game is ready.
 */
using UnityEngine;

public class HelpPlayerMovePoint : MonoBehaviour 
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
		
		if(Mathf.Abs(GetComponent<NpcEnermy>().transform.position.z - AvatarPlayer.instance.transform.position.z) <= 
            GetComponent<NpcEnermy>().speedUpDistanceFromPlayer)
		{
			AudioSource aSource = SoundManager.instance.GetCurSound(SoundManager.instance.helpMoveSound, transform);
			
			isShowHand = true;
			GetComponent<BloodBar>().ShowHelpMove();
		}
	}
	
	void OnDisable()
	{
		if(!GameObjectDiction.instance.isGameReady)
			return;
		
		if(BeginnerHelp.instance != null)
		    BeginnerHelp.instance.Reset();
	}
}
