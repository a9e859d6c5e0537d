/// <summary>
/// Implicit values 0 to 4; add new sources only at the end.
/// </summary>
public enum OpenEggFrom
{
	Normal,         //普通页面打开
	Exchange_Pet,   //宠物兑换替换蛋打开
	Evolue_Pet,     //宠物进化替换蛋打开
	Lottery,        //抽奖选中
	LevelMap,       //关卡获得
}
