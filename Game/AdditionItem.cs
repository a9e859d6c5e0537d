/*
 * Holds one bonus record loaded from configuration. Each bonus arrives as a string that is either
 * a percentage such as "15%" or a plain number such as "3". Init turns each string into a paired
 * AdditionType and float value, and AdditionManager reads only those parsed pairs. Init therefore
 * has to run after the fields are filled and before the record is summed. The string fields
 * spriteName and desc are not parsed.
 */
using System;
using UnityEngine;

[Serializable]
public class AdditionItem{
	public int id = 0;
	public string propTime =""; 
	public string propCDTime ="";
	public string skillCDTime ="";
	public string skillDurationTime ="";
	public string scoreAdd ="";
	public string coinAdd ="";
	public string dropAdd ="";
	public string spriteName ="";
	public string bossAdd ="";
	public string rewardAdd ="";
	public string noteAdd ="";
	public string letteryAdd ="";
	public string doubleAdd ="";
	public string privilegeAdd ="";
	public string resurrectionAdd ="";
	public string desc;
	

	public AdditionType propTimeType;
	public AdditionType propCDTimeType;
	public AdditionType scoreAddType;
	public AdditionType coinAddType;
	public AdditionType skillCDTimeType;
	public AdditionType skillDurationType;
	public AdditionType dropAddType;
	public AdditionType bossHurtAddType;
	public AdditionType rewardAddType;
	public AdditionType noteAddType;
	public AdditionType letteryAddType;
	public AdditionType doubleAddType;
	public AdditionType privilegeAddType;
	public AdditionType resurrectionAddType;


	public float propTimeValue;
	public float propCDTimeValue;
	public float scoreAddValue;
	public float coinAddValue;
	public float skillCDTimeValue;
	public float skillDurationValue;
	public float dropAddValue;
	public float bossHurtAddValue;
	public float rewardAddValue;
	public float noteAddValue;
	public float letteryAddValue;
	public float doubleAddValue;
	public float privilegeAddValue;
	public float resurrectionAddValue;

	/// <summary>
	/// Each call overwrites the type and value of every bonus it handles from its current string. A
	/// record can be re-parsed after its strings change.
	/// </summary>
	public void Init(){
		coinAddType = checkType(this.coinAdd,ref this.coinAddValue);
		propTimeType = checkType(this.propTime,ref this.propTimeValue);
		propCDTimeType = checkType(this.propCDTime,ref this.propCDTimeValue);
		scoreAddType = checkType(this.scoreAdd,ref this.scoreAddValue);
		skillCDTimeType = checkType(this.skillCDTime,ref this.skillCDTimeValue);
		skillDurationType = checkType(this.skillDurationTime,ref this.skillDurationValue);
		dropAddType = checkType(this.dropAdd,ref this.dropAddValue);
		bossHurtAddType = checkType(this.bossAdd,ref this.bossHurtAddValue);
		rewardAddType = checkType(this.rewardAdd,ref this.rewardAddValue);
		noteAddType = checkType(this.noteAdd,ref this.noteAddValue);
		letteryAddType = checkType(this.letteryAdd,ref this.letteryAddValue);
		privilegeAddType = checkType(this.privilegeAdd,ref this.privilegeAddValue);
		resurrectionAddType = checkType(this.resurrectionAdd,ref this.resurrectionAddValue);
	}


	/// <summary>
	/// Checks the type. str有值则解析 value  抛出Addition的类型
	/// </summary>
	/// <returns>The type.</returns>
	/// <param name="str">String.</param>
	/// <param name="value">Value.</param>
	private AdditionType checkType(string str,ref float value){
		// Null or empty input returns NONE and leaves the ref value untouched, so it keeps any
		// earlier value. "15%" yields Rate with 15, "3" yields NUMBIC with 3, and "abc", "0" or
		// "-2" log an error, set the value to 0 and return NONE. Zero and negative bonuses are
		// rejected.
		if(!string.IsNullOrEmpty(str)){
			if(str.Contains("%")){
				// This drops the last character and assumes the "%" is at the end. "10%" becomes
				// "10", but "1%5" becomes "1%", which fails to parse and returns NONE.
				string content = str.Substring(0,str.Length - 1);
				if(!float.TryParse(content,out value) || value <= 0){
					value = 0;
					Debug.LogError(this.id+"___Addition Parse Error "+ str);
					return AdditionType.NONE;
				}else
					return AdditionType.Rate;
			}else{
				if(!float.TryParse(str,out value)  || value <= 0){
					value = 0;
					Debug.LogError(this.id+"___Addition Parse Error "+ str);
					return AdditionType.NONE;
				}else
					return AdditionType.NUMBIC;
			}
		}else{
			return AdditionType.NONE;
		}
	}
}
