/*
 * Serializable so one rank row's UI references can be assigned in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class RankData
{
	public GameObject objectContain;
	
	public UILabel    labelRank;
	public UISprite   headIcon;
	public UILabel    labelMoney;
}
