/*
 * Holds batch settings, including the isSDKBuy flag checked by FireManager.OpenFire.
 */
using UnityEngine;

public class NpcBathManager : MonoBehaviour
{
	public NPCGenrateBatch[] npcGenBatch;
	
	public int curNum = 0;
	
	public bool isSDKBuy = true;
}
