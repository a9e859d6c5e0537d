/// <summary>
/// 宠物系统用的页面ID定义
/// </summary>
public enum PetPageID
{
	/// <summary>
	/// The only page defined here, with its value fixed at 13.
	/// </summary>
	十连抽界面 = 13,
}
