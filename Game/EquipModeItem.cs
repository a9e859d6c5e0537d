using UnityEngine;

/// <summary>One piece of in-game equipment on a role's model: its equipment id and its model part.</summary>
[System.Serializable]
public class EquipModeItem
{
	public int equipId;
	public GameObject model;
}
