/// <summary>
/// Sub-slots of G_DataType.Disposable (GameDataManager.getVali(key, sub)): the day's count of
/// red envelopes given and of those given in packages.
/// </summary>
public static class G_Disposable
{
	public const int dayLimenNumber = 1;
	public const int packageDayLimenNumber = 2;
}
