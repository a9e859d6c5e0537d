/// <summary>
/// The endless run chosen before a result screen (G_DataType.EndlessSelectedType, the endless type:
/// -1 when none, 0 the world tour's countries). The pause screen names the same runs by what they
/// collect: the countries, the calls (friends), the red envelopes (the activity).
/// </summary>
public enum EndlessType
{
    None = -1,
    EndlessCountry = 0,
    CallsEndless,       //话费无尽
    RedpaperEndless,    //红包无尽
    EndlessFriend = CallsEndless,
    EndlessActivity = RedpaperEndless,
}
