/// <summary>
/// Analytics event ids logged with pay intents: the balloon package's buy-all.
/// </summary>
public class et
{
	public const int et_click_channel_suitcase_all = 1;
}
