using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The treasure boxes of a run and what they hold: the boxes picked up are counted (AddBox, under
/// PickUpType.BOX); at the game over each opens to one random item of the mode's kind (phone fares
/// in the calls mode, red envelopes in the red mode, props otherwise), given to the player and
/// handed to the game-over screen (IOpenTresureBox.GetItems, at least three slots). The toy cards
/// come every CardMinDistance .. CardMaxDistance metres (LTUIInterface.GetNextCardDistance).
/// </summary>
public class ItemDropMgr
{
	public static readonly ItemDropMgr instance = new ItemDropMgr();

	public int CardMinDistance = 500;
	public int CardMaxDistance = 1000;

	/// <summary>A run starts with no box.</summary>
	public static void LevelInit()
	{
		GameDataManager.setVal(PickUpType.BOX, 0);
	}

	public static void AddBox()
	{
		GameDataManager.setVal(PickUpType.BOX, GameDataManager.getVali(PickUpType.BOX) + 1);
	}

	public void OpenTresureBoxCalls(IOpenTresureBox box)
	{
		OpenTresureBox(box, "calls");
	}

	public void OpenTresureBoxRed(IOpenTresureBox box)
	{
		OpenTresureBox(box, "red");
	}

	public void OpenTresureBoxEndless(IOpenTresureBox box)
	{
		OpenTresureBox(box, "prop");
	}

	private void OpenTresureBox(IOpenTresureBox box, string tag)
	{
		int boxes = GameDataManager.getVali(PickUpType.BOX);
		Item[] items = new Item[Mathf.Max(3, boxes)];
		List<Item> kinds = ItemManager.instance.getItemsByTag(tag);
		for (int i = 0; i < boxes && kinds.Count > 0; i++)
		{
			int itemId = kinds[Random.Range(0, kinds.Count)].itemId;
			ItemManager.instance.AddItem(itemId, 1);
			items[i] = ItemManager.instance.CloneItem(itemId, 1);
		}
		GameDataManager.setVal(PickUpType.BOX, 0);
		box.GetItems(items);
	}
}
