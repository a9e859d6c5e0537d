/*
 * Holds one equipment config row. init turns its comma-separated string fields into integer lists
 * and logs an error for each field that fails to parse. The static resolve is the shared parser,
 * and EquipmentLevel uses it too.
 */
using System.Collections.Generic;

public class Equipment
{
    public int equipmentID;
    public string gradeSprite = "grade_A";
    public int skillInfoID;
    public string exclusiveStr = "";
    public List<int> exclusive;
    public string levelInfoIdsStr = "";
    public List<int> levelInfoIds;
    public int unlockPayConfigId;
    public int quickUpgradePayConfigId;
    public string strUpgradeCount = "1,2,3,4,5";
    public List<int> upgradeCounts;
    public string smallLogo = "";
    public void init() {
        if (!resolve(ref exclusiveStr, out exclusive))
            UnityEngine.Debug.LogError("解析装备失败");
        if (!resolve(ref levelInfoIdsStr, out levelInfoIds))
            UnityEngine.Debug.LogError("解析装备等级失败");
        if (!resolve(ref strUpgradeCount, out upgradeCounts))
            UnityEngine.Debug.LogError("解析装备第二等级失败");
    }
    /// <summary>
    /// A null or empty string gives an empty list and true. Parsing stops at the first token that
    /// is not an integer and returns false, so "1,,2" fails on the empty token and leaves lt
    /// holding only 1.
    /// </summary>
    public static bool resolve(ref string st,out List<int> lt) {
        lt = new List<int>();
        if (!string.IsNullOrEmpty(st))
        {
            string[] strs = st.Split(',');
            int size = strs.Length;
            int value = 0;
            for (int i = 0; i < size; ++i)
            {
                if (int.TryParse(strs[i], out value))
                {
                    lt.Add(value);
                }
                else return false;
            }
        }
        return true;
    }
}
