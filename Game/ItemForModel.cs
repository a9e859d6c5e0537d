using UnityEngine;

/// <summary>
/// The pre-level offer of one model (PropUI, PropConfigType.Model): the offered role, pet or rider
/// shown in its container, with the offer's words; its place in the list (height, startY, fixY) as
/// ItemForProps has.
/// </summary>
public class ItemForModel : MonoBehaviour
{
	public Transform modelContainer;
	public UILabel labDesc;

	private PropPageConfig config;
	private GameObject model;

	public void Bind(PropPageConfig config)
	{
		this.config = config;
		labDesc.text = config.desc;
		Refresh();
	}

	/// <summary>
	/// Shows the offered item's model again (its download may have come since).
	/// </summary>
	public void Refresh()
	{
		if (model != null)
		{
			Destroy(model);
		}
		Item item = config.items[0];
		if (item.tag == "pet")
		{
			PetModelItem pet = PetModelManager.SharedPetModelManager().loadPetModel(item.itemId);
			model = pet.isPrefab ? pet.prefab : pet.defaultObj.gameObject;
		}
		else if (item.tag == "rider")
		{
			RiderModelItem rider = RiderModelManager.Instance.loadRiderModel(item.itemId);
			model = rider.isPrefab ? rider.prefab : rider.defaultObj.gameObject;
		}
		else
		{
			RoleModelItem role = RoleManager.instance.getRoleModel(item.itemId, 0);
			model = role.isPrefab ? role.prefab : role.defaultObj.gameObject;
		}
		NGUITools.SetLayer(model, LayerMask.NameToLayer("UI"));
		model.transform.parent = modelContainer;
		model.transform.localPosition = Vector3.zero;
		model.transform.localScale = Vector3.one;
		model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
	}

	///界面布局调整;
	public float height = 300;
	public float startY = -276;
	public float fixY = 50;
}
