/// <summary>
/// The PetInf PetManager falls back on when it is given none: no shop to open, no purchase, no
/// skill table; notices go to the alert tip.
/// </summary>
public class DefaultPetInfImpl : PetInf
{
	public void AddCoin()
	{
	}

	public void AddDiamond()
	{
	}

	public void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack)
	{
	}

	public void ShowNoticeUI(string message, int itemId, int depth)
	{
		UIManager.instance.showAlertTip(message);
	}

	public string GetSkillName(int petId)
	{
		return "";
	}

	public float GetSkillCDTime(int petid, int evoLevel)
	{
		return 0f;
	}

	public bool GetShowFinger()
	{
		return false;
	}
}
