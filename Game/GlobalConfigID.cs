/// <summary>
/// Keys of GameDataManager's values set up for the next run (DataController.SaveGameData): the
/// role, its skin and life, the pet and the rider, and where the driving view comes from.
/// </summary>
public enum GlobalConfigID
{
	RandomRoleID = 1,
	RandomRoleSKinId,
	RandomRoleLifeValue,
	RandomRoleLifeMaxValue,
	RandomPetID,
	RandomRoiderId,
	SourceDriveView,
}
