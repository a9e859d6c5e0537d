/// <summary>
/// The screens whose views DebugLog.SendPageLog records (sent as their number, as VIPPageID and
/// ModelLevelPageID are).
/// </summary>
public enum PageID
{
	待机界面 = 0,
	选人界面,
	变身界面,
	宠物界面,
	坐骑界面,
	升级界面,
	商店界面,
	运行界面,
	死亡复活界面,
	结算推送界面,
	关前推送界面,
	提升能力界面,
	游戏中升级界面,
}
