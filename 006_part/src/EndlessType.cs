/// <summary>
/// The endless run chosen before a result screen (G_DataType.EndlessSelectedType, 0 when none).
/// The pause screen names the same runs by what they collect: the countries, the calls
/// (friends), the red envelopes (the activity).
/// </summary>
public enum EndlessType
{
    None = 0,
    CallsEndless,       //话费无尽
    RedpaperEndless,    //红包无尽
    EndlessCountry = None,
    EndlessFriend = CallsEndless,
    EndlessActivity = RedpaperEndless,
}
