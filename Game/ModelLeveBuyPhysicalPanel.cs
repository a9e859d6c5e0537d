using UnityEngine;

/// <summary>
/// The stamina purchase, opened by the map's stamina widget (UI_Physical.OnClickBuyPhysicalButton):
/// ModelLevelConfig.physicAdd points of stamina or permanent stamina, each bought by money through
/// PaymentManager (its charge row's tag). A paid purchase hands the stamina over through
/// ModelLevelManager (buyPhysical, buyPermanent) and closes; an unpaid one changes nothing.
/// </summary>
public class ModelLeveBuyPhysicalPanel : MonoBehaviour
{
	const string Name = "ModelLeveBuyPhysicalPanel";

	public void OnClickBuyPhysical()
	{
		PaymentManager.instance.StartPayByTag(-1, "physical", 1, buyPhysicalMoneyResult);
	}

	public void OnClickBuyPermanent()
	{
		PaymentManager.instance.StartPayByTag(-1, "permanentPhysical", 1, buyPermanentMoneyResult);
	}

	void buyPhysicalMoneyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			ModelLevelManager.instance.buyPhysical(ModelLevelConfig.physicAdd);
			OnClose();
		}
	}

	void buyPermanentMoneyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			ModelLevelManager.instance.buyPermanent();
			OnClose();
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
