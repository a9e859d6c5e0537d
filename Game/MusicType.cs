/// <summary>Sounds played by name through MusicManager.PlayerSound.</summary>
public enum MusicType
{
	UpgradeMax,
	RunCat_Die,
}
