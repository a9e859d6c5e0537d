/*
 * Serializable holder for a GameObject array, editable as one inspector entry.
 */
using UnityEngine;

[System.Serializable]
public class npcBathManListVO
{
	public GameObject[] npcBathManList;
}
