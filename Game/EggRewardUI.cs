using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows what an opened egg gave: one slot under rlItems per item (spLogo: its icon, labCount:
/// "x" and how many); slots beyond the rewards are hidden.
/// </summary>
public class EggRewardUI : MonoBehaviour
{
	public static string Name = "EggRewardPanel";
	private static EggRewardUI instance;

	public Transform rlItems;

	void Awake()
	{
		instance = this;
	}

	public static void Show(OpenEggFrom from, List<Item> items, int requireItemId, int fragmentId, int fragmentNum, Vector3 center)
	{
		UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
		instance.ShowItems(items);
	}

	void ShowItems(List<Item> items)
	{
		for (int i = 0; i < rlItems.childCount; i++)
		{
			Transform slot = rlItems.GetChild(i);
			slot.gameObject.SetActive(i < items.Count);
			if (i < items.Count)
			{
				slot.FindChild("spLogo").GetComponent<UISprite>().spriteName = items[i].spriteName;
				slot.FindChild("labCount").GetComponent<UILabel>().text = "x" + items[i].Count;
			}
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
	}
}
