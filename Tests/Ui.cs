using UnityEngine;

namespace Tests
{
	/// <summary>What the tests read: the screen under the UI root (a path below it), the panels, and the player's items.</summary>
	static class Ui
	{
		internal static GameObject Find(string path) { return GameObject.Find("UI Root/" + path); }
		internal static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
		internal static string Sprite(string path) { return Find(path).GetComponent<UISprite>().spriteName; }
		internal static GameObject Panel(string name) { return UIManager.instance.GetPanel(name); }
		internal static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }
		internal static int Count(ItemID id) { return ItemManager.instance.GetItem(id).Count; }
		internal static int Level(int itemId) { return ItemManager.instance.GetItem(itemId).Level; }
	}
}
