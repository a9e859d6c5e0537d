/*
 * Serializable data record of Integration, Glod, PlayerID and Levels, with no behavior.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerGameDates
{
	public int Integration;
	public int Glod;
	public int PlayerID;
	public int[] Levels;
}
