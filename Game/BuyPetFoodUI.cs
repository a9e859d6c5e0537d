using UnityEngine;

/// <summary>The pet food chosen on the food panel: its icon, name and how many the player has.</summary>
public class BuyPetFoodUI : MonoBehaviour
{
	public static string Name = "BuyPetFoodPanel";

	public UISprite spFood;
	public UILabel labName;
	public UILabel labCount;

	/// <summary>Sent by PetFoodUI with the food's index in the food list.</summary>
	void Init(int index)
	{
		PetManager petManager = PetManager.SharedPetManager();
		Item food = petManager.GetPetFoodItem(petManager.m_PetConfigs.m_PetFoodArr[index]);
		spFood.spriteName = food.spriteName;
		labName.text = food.name;
		labCount.text = "x" + food.Count;
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
	}
}
