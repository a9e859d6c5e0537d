/// <summary>
/// The equipment a role's model can wear in a run (PlayerModelController.equipModeInfo); a model
/// without it has no equipment road (GroundManager).
/// </summary>
[System.Serializable]
public class EquipModeInfo
{
	public EquipModeItem[] equip_Game;
}
