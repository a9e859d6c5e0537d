/*
 * Holds one skill's settings. Init turns the comma-separated string fields into integer lists, and
 * Clone makes a copy that carries the scalar fields plus the cooldown and duration data.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillV2
{
    public int skillID = 1;
    public int itemID = 150;
    public float cdTime = 10;
    public float duration;
    public int initiative = 0;
    public int ownerType;
    public int skillType;

    public string cdTimeStr = "";
    public string durationStr = "";
    public List<int> cdTimeList = new List<int>();
    public List<int> durationList = new List<int>();
    public string addCardStr = "";
    public List<int> addCardList = new List<int>();
    public string addtionStr = "";
    public List<int> addtionList = new List<int>();
    /// <summary>
    /// Splits each non-empty string on commas and appends every token that parses as an int to its
    /// list; a bad token is logged and skipped, so "10,,6" yields 10 and 6. The lists are never
    /// cleared, so a second call appends every entry again.
    /// </summary>
    public void Init()
    {
        if (!string.IsNullOrEmpty(addtionStr))
        {
            string[] strs = addtionStr.Split(',');
            int num;
            foreach (string str in strs)
            {
                if (int.TryParse(str, out num))
                {
                    addtionList.Add(num);
                }
                else
                {
                    Debug.LogError("解析技能addtion出错!");
                }
            }
        }

        if (!string.IsNullOrEmpty(cdTimeStr))
        {
            string[] strs = cdTimeStr.Split(',');
            int num;
            int count = strs.Length;
            for (int i = 0; i < count; ++i )
            {
                if (int.TryParse(strs[i], out num))
                {
                    cdTimeList.Add(num);
                }
                else
                {
                    Debug.LogError("解析技能信息出错");
                }
            }
        }
        if (!string.IsNullOrEmpty(durationStr))
        {
            string[] strs = durationStr.Split(',');
            int num;
            int count = strs.Length;
            for (int i = 0; i < count; ++i)
            {
                if (int.TryParse(strs[i], out num))
                {
                    durationList.Add(num);
                }
                else
                {
                    Debug.LogError("解析技能信息出错");
                }
            }
        }

        if (!string.IsNullOrEmpty(addCardStr))
        {
            string[] strs = addCardStr.Split(',');
            int num;
            int count = strs.Length;
            for (int i = 0; i < count; ++i)
            {
                if (int.TryParse(strs[i], out num))
                {
                    addCardList.Add(num);
                }
                else
                {
                    Debug.LogError("解析技能信息出错");
                }
            }
        }
    }

    /// <summary>
    /// Copies the scalar fields and both strings; cdTimeList and durationList are assigned by
    /// reference, so the copy and the source share those two lists and a change through one shows
    /// in the other.
    /// </summary>
    public SkillV2 Clone()
    {
        SkillV2 result = new SkillV2()
        {
            skillID = skillID,
            itemID = itemID,
            cdTime = cdTime,
            duration = duration,
            ownerType = ownerType,
            skillType = skillType,
            initiative = initiative,
            cdTimeList = cdTimeList,
            durationList = durationList,
            cdTimeStr = cdTimeStr,
            durationStr = durationStr,
        };
        return result;
    }
}
