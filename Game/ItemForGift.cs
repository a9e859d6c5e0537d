using UnityEngine;

/// <summary>
/// The pre-level offer of a gift pack (PropUI: the prop, role, pet or rider gift): the pack's
/// picture (Resources "petegg/&lt;tag&gt;") and words; its place in the list (height, startY, fixY) as
/// ItemForProps has.
/// </summary>
public class ItemForGift : MonoBehaviour
{
	public UITexture texLogo;
	public UILabel labDesc;

	public void Bind(PropPageConfig config)
	{
		labDesc.text = config.desc;
		string tag;
		switch ((PropConfigType)config.type)
		{
			case PropConfigType.RoleGift:
				tag = "rolegift";
				break;
			case PropConfigType.PetGift:
				tag = "petgift";
				break;
			case PropConfigType.RiderGift:
				tag = "ridergift";
				break;
			default:
				tag = "propgift";
				break;
		}
		texLogo.mainTexture = Resources.Load("petegg/" + tag) as Texture;
	}

	///界面布局调整;
	public float height = 300;
	public float startY = -276;
	public float fixY = 50;
}
