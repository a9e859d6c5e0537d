/// <summary>
/// Where a level's story guide leads (SpeakModelLevel.guidToType, UIStoryGuidPanel.AcceptInvite):
/// the calls contest, the all-star contest, the world tour.
/// </summary>
public static class GuidToType
{
	public const int 花费大奖赛 = 1;
	public const int 全明星赛 = 2;
	public const int 重走世界尽头 = 3;
}
