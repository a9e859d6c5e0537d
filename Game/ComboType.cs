/// <summary>
/// What a combo counts (GameRunUI.ShowCombo shows its logo): obstacles hit down (the runner's
/// PlayerDate counts them as DestoryObstacle), mushroom bounces, lane changes, and star coins.
/// </summary>
public enum ComboType
{
	Hit,
	MeshRoom,
	Track,
	Star,

	DestoryObstacle = Hit,
}
