/*
 * Persistent singleton that moves between chapter map panels held in a list, wrapping from the
 * last map to the first and back. A switch is refused while the current map's animation is still
 * running. Each switch hides the old panel, shows the new one through UIManager, updates the arrow
 * buttons and saves the level the player stands on under "lastUnlockLevelIdInMap". ShowMap without
 * an index picks the map from the player's level.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapManager : MonoBehaviour {

    public static UIMapManager instance;
    public List<MapInfo> maps;
    public int curMapIndex;
    private int preMapIndex;
    public LevelMapUI curMap;
    private int lastUnlockLevelId = -1;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        lastUnlockLevelId = PlayerUtils.GetInt("lastUnlockLevelIdInMap",0);
    }

    public void ShowPre()
    {
        // Moving back from the first map wraps around to the last one.
        if (curMapIndex == 0)
        {
            curMapIndex = 0;
            ShowMap(maps.Count-1);
        }
        else
        {
            ShowMap(curMapIndex - 1);
        }   
    }
    public void ShowNext()
    {
        // Moving forward from the last map wraps around to the first one.
        if (curMapIndex >= maps.Count-1)
        {
            curMapIndex = maps.Count-1;
            ShowMap(0);
        }
        else
        {
            ShowMap(curMapIndex + 1);
        }  
    }

    public void CheckButton()
    {
        // The first flag is false on the last map and the second is false on the first map.
        curMap.ShowButton(curMapIndex != maps.Count - 1, curMapIndex != 0);
    }

	public void ShowMap(int mapIndex)
    {
        string panelName = maps[mapIndex].Name;
        if (mapIndex != curMapIndex)
        {
            string preName = maps[curMapIndex].Name;
            // If the old map is still animating, nothing changes and curMapIndex stays the same.
            if (!CheckStatue(preName))
            {
                return;
            }
            UIManager.instance.HidePanel(preName, false);
        }

        // The field is read before the current position is saved below, so it keeps the value from
        // the previous visit.
        lastUnlockLevelId = PlayerUtils.GetInt("lastUnlockLevelIdInMap", 0);
        int curId = ModelLevelManager.instance.CurBearStandAt;
        curId = Mathf.Max(0, curId);
        // This is checked before ShowPanel, because the panel only exists after it has been shown
        // once.
        bool isFirstTime = UIManager.instance.GetPanel(panelName) == null;
        UIManager.instance.ShowPanel(panelName,0);

        LevelMapUI map = UIManager.instance.GetPanel(panelName).GetComponent<LevelMapUI>();
        curMap = map;
        map.ShowPage(isFirstTime, true);
        PlayerUtils.Save("lastUnlockLevelIdInMap", curId);
        
        preMapIndex = curMapIndex;
        curMapIndex = mapIndex;
        CheckButton();
	}

    public void ShowMap()
    {
        int level = ModelLevelManager.instance.CurBearStandAt;
        // The standing level is capped at the player's chapter count.
        level = Mathf.Min(level, ItemManager.instance.GetItem(ItemID.CHAPTER).Count);

        int count = maps.Count;
        int index = 0;

        // Maps must be sorted by fromLevel. For starts 0, 20, 40 and level 25, the map at index 1
        // is chosen. A level at or past the last start, or below the first one, falls through to
        // the last map.
        for (int i = 0; i < count; i++)
        {
            if (i == count-1)
            {
                index = i;
            }
            else
            {
                if (level >= maps[i].fromLevel && level < maps[i+1].fromLevel)
                {
                    index = i;
                    break;
                }
            }
        }

        ShowMap(index);
    }

    /// <summary>
    /// Returns true when there is no panel, no LevelMapUI or no animation control, so only a
    /// running animation blocks.
    /// </summary>
    private bool CheckStatue(string panelName)
    {
        GameObject panel = UIManager.instance.GetPanel(panelName);
        if (panel != null)
        {
            LevelMapUI map = panel.GetComponent<LevelMapUI>();
            if (map != null)
            {
                if (map.animaControl != null && !map.animaControl.isAnimaFinished)//动画未完成
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void Hide(bool backToMenu)
    {
        string panelName = maps[curMapIndex].Name;
        if (CheckStatue(panelName))
        {
            if (curMap != null && curMap.gameObject.activeSelf)
            {
                curMap.intentToJump = false;
            }
            if (curMap != null)
            {
                curMap.dropBoxController.Hide();
            }
            UIManager.instance.HidePanel(panelName,false);

            if (backToMenu)
            {
                ModelLevelUIController.ModelLevelImpl.BackToMenu();
            }
        }
    }
}

[System.Serializable]
public class MapInfo
{
    /// <summary>
    /// Also used as the panel name passed to UIManager.
    /// </summary>
    public string Name;//地图名字
    public int fromLevel;//开始关卡
}
