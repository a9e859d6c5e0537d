/// <summary>
/// The countries of the level mode's contests beside the world tour's (2000-2006): Mars, where the
/// all-star contest is raced.
/// </summary>
public class MODELLEVEL_COUNTRY
{
	public const int MODEL_MARS = 2009;
}
