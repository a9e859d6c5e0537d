/// <summary>
/// Where the runner's driving view was opened from (GlobalConfigID.SourceDriveView); Invalid when
/// it was not opened, as every start sets it.
/// </summary>
public enum SourceDriveView
{
	Invalid = -1,
}
