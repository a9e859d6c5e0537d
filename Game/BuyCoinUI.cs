using UnityEngine;

/// <summary>
/// The offer of coins (panel "BuyCoinUI"), closed with BuyDiamondUI's when a payment ends.
/// </summary>
public class BuyCoinUI : MonoBehaviour
{
	const string Name = "BuyCoinUI";

	/// <summary>Closes the panel when it is open.</summary>
	public static void Hide()
	{
		UIManager.instance.HidePanel(Name);
	}
}
