using UnityEngine;

/// <summary>The pet being looked at (PetManager's selected pet).</summary>
public class CheckPetUI : MonoBehaviour
{
	public static string Name = "CheckPetPanel";

	/// <summary>Sent when the player confirms the change: the pet looked at goes on the boat.</summary>
	void ChangeShowPet()
	{
		PetManager petManager = PetManager.SharedPetManager();
		petManager.m_OnBoatPetId = petManager.GetPetItemId(petManager.GetSelectedPetId());
	}
}
