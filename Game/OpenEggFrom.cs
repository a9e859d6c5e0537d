/// <summary>
/// Implicit values 0 to 5 (Pet and 圣兽界面 are other names of Exchange_Pet, FromLevelMap of LevelMap);
/// add new sources only at the end.
/// </summary>
public enum OpenEggFrom
{
	Normal,         //普通页面打开
	Exchange_Pet,   //宠物兑换替换蛋打开
	Evolue_Pet,     //宠物进化替换蛋打开
	Lottery,        //抽奖选中
	LevelMap,       //关卡获得
	OnPetAtlas,     //宠物图鉴打开
	Pet = Exchange_Pet,      //宠物界面兑换宠物打开
	圣兽界面 = Exchange_Pet, //坐骑界面兑换坐骑打开
	FromLevelMap = LevelMap, //选关界面打开
}
