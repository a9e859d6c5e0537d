/// <summary>
/// 宠物系统依赖的外部接口定义
/// </summary>
public interface PetInf
{
	void AddCoin();
	void AddDiamond();
	/// <summary>
	/// Each payment request carries a PetPayReason, an item id, a count and a callback.
	/// </summary>
	void StartPay(PetPayReason reason,int itemId,int num,CallBack_Void callBack);
	void ShowNoticeUI(string message, int itemId, int depth);
	string GetSkillName(int petId);
	/// <summary>
	/// The cooldown is looked up by both pet id and evolution level.
	/// </summary>
	float GetSkillCDTime(int petid, int evoLevel);
	bool GetShowFinger();
}
