using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a UIGrid with reward views (a prefab carrying LevelRewardItemUI): icons with counts, or
/// icons alone.
/// </summary>
public static class Extensions
{
    public static void DeleteAllChild(this Transform parent)
    {
        // Detached first, so the grid lays out only the new children before the old are gone.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static void AddItemToGrid(this Transform grid, GameObject prefab, List<Item> items, bool autoFitPicture)
    {
        foreach (Item item in items)
        {
            LevelRewardItemUI view = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<LevelRewardItemUI>();
            view.autoFitPicture = autoFitPicture;
            view.Show(item.spriteName, item.Count, Vector3.zero);
        }
    }

    public static void AddItemToGrid(this Transform grid, GameObject prefab, List<string> spriteNames)
    {
        foreach (string spriteName in spriteNames)
        {
            LevelRewardItemUI view = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<LevelRewardItemUI>();
            view.Show(spriteName, 0, Vector3.zero);
            view.labNums.text = "";
        }
    }

    public static void RefreshUIGrid(this Transform grid)
    {
        grid.GetComponent<UIGrid>().Reposition();
    }
}
