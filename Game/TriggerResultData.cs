using UnityEngine;

/// <summary>
/// The settings of an obstacle's trigger result: a bounce's start and landing points (with the
/// mechanisms it opens), its speed and gravity; a speed-up's time; the pickup groups it shows.
/// </summary>
[System.Serializable]
public class TriggerResultData
{
	public Transform bounceTarget;
	public Transform bounceStart;
	public Transform openMechanism1;
	public Transform openMechanism2;
	public Transform openMechanism3;
	public Transform openMechanism4;
	public float flySpeed = 15f;
	public float gravity = 15f;
	public float accTime = 0.7f;
	public GameObject[] pickupTrigger;
}
