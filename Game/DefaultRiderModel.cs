using UnityEngine;

/// <summary>
/// The placeholder shown for a rider, role or pet whose model is not downloaded (the prefabs
/// Drivers/default/DefaultDriver, Players/default/DefaultPlayer, Pets/default/DefaultPet): the
/// item's logo on rlLogo. BindPet shows the logo of the item given.
/// </summary>
public class DefaultRiderModel : MonoBehaviour
{
	public GameObject rlLogo;
	public int itemId = -1;

	public void BindPet(int itemId)
	{
		this.itemId = itemId;
		if (rlLogo == null)
			return;
		UISprite logo = rlLogo.GetComponent<UISprite>();
		if (logo != null)
			logo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
	}
}
