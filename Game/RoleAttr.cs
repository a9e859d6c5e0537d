/*
 * Serializable configuration record for one playable role. Its level, skin, skill and property id
 * lists come from comma-separated strings that Init parses, skipping and logging entries that are
 * not integers. The chosen skin lives in PlayerUtils under a key built from roleId rather than in
 * the object, and a change is broadcast through a single static event object. Roles sort ascending
 * by showIndex through CompareTo.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoleAttr : System.IComparable
{
    public int ID;
    public int roleId = 100;
    public int unlockPayConfigId = 0;
    public int quickUpgradePayConfigId = 0;
   
    public string levelInfoIdsStr = "";
    public string skinInfosStr = "";
    public string prefabName = "";
    public int allStar = 1;
    public List<int> levelInfoIds = new List<int>();
    public List<int> skinIds = new List<int>();
    public int minLevel = 1;
    public int maxLevel = 5;

    public string skillInfoIdsStr = "";
    public List<int> skillInfoIds = new List<int>();
    public string propertyInfosStr = "";

    public string gamePropertyInfosStr = "";
    public List<int> gamePropertyInfos = new List<int>();

    public List<int> propertyInfos = new List<int>();
    public int showIndex;

    /// <summary>
    /// Static, so every role shares one event object; its three fields are overwritten just before
    /// each dispatch.
    /// </summary>
    private static OnRoleSkinChangeEvent mOnSkinChangeEvent = new OnRoleSkinChangeEvent(-1,-1,-1);
    /// <summary>
    /// The index in skinIds of the skin the role wears, saved per role; -1 while none is chosen.
    /// A change is saved and raised as OnRoleSkinChangeEvent.
    /// </summary>
    public int SelectedSkin
    {
        get
        {
            // The key depends only on roleId, so two records with the same roleId share one saved
            // selection.
            return PlayerUtils.GetInt("role_selected_skin_" + roleId, -1);
        }
        set
        {
            int preSkin = SelectedSkin;
            // Setting the current value again neither saves nor dispatches an event.
            if (preSkin == value)
                return;
            PlayerUtils.Save("role_selected_skin_" + roleId, value);
            mOnSkinChangeEvent.roleId = roleId;
            mOnSkinChangeEvent.preSkin = preSkin;
            mOnSkinChangeEvent.curSkin = value;
            GameEventDispatcher.dispatcherEvent(this, mOnSkinChangeEvent);
        }
    }

    /// <summary>
    /// Each list is only appended to, so calling Init a second time adds every parsed id again.
    /// </summary>
    public void Init()
    {
        if (gamePropertyInfosStr != null && gamePropertyInfosStr != "")
        {
            string[] temp = gamePropertyInfosStr.Split(',');
            int value = 0;
            for (int i = 0; i < temp.Length; i++)
            {
                // A bad entry is logged and skipped, e.g. "3,x,5" yields [3, 5]; an empty entry
                // from ",," is skipped the same way.
                if (int.TryParse(temp[i], out value)) { 
                    gamePropertyInfos.Add(value);
                }
                else
                {
                    Debug.LogError("解析人物等级信息出错");
                }
            }
        }
        
        if (levelInfoIdsStr != null && levelInfoIdsStr != "")
        {
            string[] temp = levelInfoIdsStr.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                int value = 0;
                if (int.TryParse(temp[i], out value)) { 
                    levelInfoIds.Add(value);
                }
                else
                {
                    Debug.LogError("解析人物等级信息出错");
                }
            }
        }

        if (skinInfosStr != null && skinInfosStr != "")
        {
            string[] temp = skinInfosStr.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                int value = 0;
                if (int.TryParse(temp[i], out value)) { 
                    skinIds.Add(value);
                }
                else
                {
                    Debug.LogError("解析装扮信息出错");
                }
            }
        }

        if (skillInfoIdsStr != null && skillInfoIdsStr != "")
        {
            string[] temp = skillInfoIdsStr.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                int value = 0;
                if (int.TryParse(temp[i], out value)) { 
                    skillInfoIds.Add(value);
                }
                else
                {
                    Debug.LogError("解析技能信息出错");
                }
            }
        }

        if (propertyInfosStr != null && propertyInfosStr != "")
        {
            string[] temp = propertyInfosStr.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                int value = 0;
                if (int.TryParse(temp[i], out value)) { 
                    propertyInfos.Add(value);
                }
                else
                {
                    Debug.LogError("解析技能信息出错");
                }
            }
        }
    }

    /// <summary>
    /// Returns showIndex difference, e.g. 2 against 5 gives -3, placing this role first; any object
    /// that is not a RoleAttr compares as -1.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj.GetType() == typeof(RoleAttr))
        {
            RoleAttr attr = (RoleAttr)obj;
            return this.showIndex - attr.showIndex;
        }
        return -1;
    }
}
