/// <summary>
/// The distribution channel a build is made for (app stores, carriers, platforms); some screens
/// and payments differ by channel. None is the plain build, which is what this build is.
/// </summary>
public enum GameChannel
{
	None = 0,
	CMMM,
	Ch360,
	ChTencent,
	ChTencentRepair,
	IOSBASE,
	LanbeRen,
	UC,
	YIJIEWANG,
	Yozi_Kingsoft,
	微信,
}
