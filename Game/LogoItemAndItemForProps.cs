/*
 * Shows a page of props: ItemForProps.Bind puts a config's description and items into a fixed list
 * of slot widgets, while LogoItem only holds two sprite references.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoItem:MonoBehaviour
{
	public UISprite spLogo;
	public UISprite spGrade;
	
}
public class ItemForProps:MonoBehaviour
{
	public List<ItemLogoInfo>props;
	public UILabel labDesc;

	private PropPageConfig config;
	public void Bind(PropPageConfig config)
	{
		this.config = config;
		int num = config.items.Count;
		labDesc.text = config.desc;
		Item item;
		ItemLogoInfo info;
		int i =0 ;
		for(;i<num;i++)
		{
			item = config.items[i];
			info = props[i];
			info.rlContent.SetActive(true);
			info.spLogo.spriteName = item.spriteName;
			info.labNum.text = item.Count.ToString();
		}
		num = props.Count;
		// i carries on from the first loop, so only the slots past the last item are hidden; props
		// needs at least as many slots as config.items.
		for(;i<num;i++)
		{
			info = props[i];
			info.rlContent.SetActive(false);
		}
		
	}
	




    ///界面布局调整;
    public float height = 100;
    public float startY = -276;
    public float fixY = 50;
}
