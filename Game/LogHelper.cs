/// <summary>
/// The play log's level: while the game over screen sends its play log, the level stands at the
/// run's endless mode (gameModel, set by the HUD); then the level comes back.
/// </summary>
public class LogHelper
{
	public static readonly LogHelper intance = new LogHelper();

	public int gameModel = -1;
	private int savedLevel;

	public void switchLevel()
	{
		savedLevel = GameDataManager.getVali(G_DataType.G_level, false);
		GameDataManager.setVal(G_DataType.G_level, gameModel);
	}

	public void restoreLevel()
	{
		GameDataManager.setVal(G_DataType.G_level, savedLevel);
	}
}
