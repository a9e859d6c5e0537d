/*
 * Holds fourteen pairs of public floats, one Rate and one Numic value per category such as prop
 * time, coin or boss hurt, with no methods, so callers read and write fields directly.
 */
using UnityEngine;

internal class AdditionCount
{
	/// <summary>
	/// Every field starts at 0.0, so any category never set reads as zero.
	/// </summary>
	public float propTimeRateValue = 0.0f;
	public float cdTimeRateValue = 0.0f;
	public float scoreAddRateValue = 0.0f;
	public float coinAddRateValue = 0.0f;
	public float skillDurationTimeRateValue = 0.0f;
	public float skillCDTimeRateValue = 0.0f;
	public float dropAddRateValue = 0.0f;
	public float bossHurtRateValue = 0.0f;
	public float rewardRateValue = 0.0f;
	public float noteRateValue = 0.0f;
	public float letteryRateValue = 0.0f;
	public float doubleRateValue = 0.0f;
	public float privilegeRateValue = 0.0f;
	public float resurrectionRateValue = 0.0f;

	/// <summary>
	/// Each Numic field pairs with the Rate field of the same prefix; adding a category means
	/// adding one to each group.
	/// </summary>
	public float propTimeNumicValue = 0.0f;
	public float cdTimeNumicValue = 0.0f;
	public float scoreAddNumicValue = 0.0f;
	public float coinAddNumicValue = 0.0f;
	public float skillDurationTimeNumicValue = 0.0f;
	public float skillCDTimeNumicValue = 0.0f;
	public float dropAddNumicValue = 0.0f;
	public float bossHurtNumicValue = 0.0f;
	public float rewardNumicValue = 0.0f;
	public float noteNumicValue = 0.0f;
	public float letteryNumicValue = 0.0f;
	public float doubleNumicValue = 0.0f;
	public float privilegeNumicValue = 0.0f;
	public float resurrectionNumicValue = 0.0f;
}
