/*
 * Holds per-character run state (buff, driver info, combo and shield counters) in a serializable
 * PlayerDate wrapped by a component. updateInfo must run each frame to end combos after comboCD
 * seconds, and onStartGame resets the counters between runs.
 */
using UnityEngine;

public class PlayerDates : MonoBehaviour{
	public PlayerDate playerDate;
}

[System.Serializable]
public class PlayerDate{
	public bool isHavePet = false;
	public bool isTakePet = false;
	public bool isTakeDriver = false;
	public bool isDriving = false;
	public DriverConfigInfo driverInfo;
	public BuffPropInfo buffInfo = null;
	public CharacterControl character;
	public bool isBuffProtect = false;
	
	public int comboCount = 0;
	public float comboCD = 3;
	public void onStartGame() {
		comboCount = 0;
		useShieldCount = 0;
	}
	
	private int useShieldCount = 0;
	
	private float lastComboTime = 0;
	public void updateInfo() {
		lastComboTime -= Time.deltaTime;
		if (lastComboTime <= 0 && comboCount > 0) {
			lastComboTime = 0;
			comboCount = 0;
			if (GameRunUI.instance != null) GameRunUI.instance.HideCombo();
		}
	}
	private int ls1 = 0;
	private int ls2 = 0;
	/// <summary>
	/// Each hit restarts the countdown and adds ls1 + ls2, capped at 1000: hits give 100, 200, 300,
	/// 500, 800, then 1000 for every later hit.
	/// </summary>
	public void onGotComboObj(ComboType type) {
		lastComboTime = comboCD;
		comboCount ++;
		if (comboCount == 1) {
			ls1 = 0;
			ls2 = 100;
		}
		int addScore = ls1 + ls2;
		ls1 = ls2;
		if (addScore > 1000) addScore = 1000;
		ls2 = addScore;
		DynamicData.RunScore += addScore;
		
		if (GameRunUI.instance != null) GameRunUI.instance.ShowCombo(type, RewardType.Rob, comboCount, addScore);
	}
	
	public void init(CharacterControl chracter) {
		buffInfo = null;
		character = chracter;
	}
	
	public void onGotBuffProp(BuffPropInfo prop){
		buffInfo = prop;
		buffInfo.buffCatser = character;
		Debug.Log (character.gameObject.name + " got this buff:" + prop.type);
	}
	
	public bool canHitBuyOtherCharacter() {
		if (isBuffProtect) return false;
		return true;
	}
	
	public bool canUseBufferItem() {
		return buffInfo != null;
	}
	
	public bool isCanGoOnWhenDied() {
		if (driverInfo != null) {
			// Only driver skill type 5 with its skill available qualifies, and the check uses that
			// skill up.
			if (driverInfo.driverSkillType == 5 && driverInfo.isCanUseSkill) {
				driverInfo.isCanUseSkill = false;
				return true;
			}
		}
		return false;
	}
	
	public bool isCanUseShield() {
		// Allows at most 30 shield uses until onStartGame resets the count.
		if (useShieldCount < 30) {
			useShieldCount ++;
			return true;
		}
		return false;
	}
	
}
