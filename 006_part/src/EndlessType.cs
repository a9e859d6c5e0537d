/// <summary>
/// The endless run chosen before a result screen (G_DataType.EndlessSelectedType, 0 when none).
/// </summary>
public enum EndlessType
{
    None = 0,
    CallsEndless,       //话费无尽
    RedpaperEndless,    //红包无尽
}
