/*
 * Holds one equipment-level config row; init parses propertyInfosStr into propertyInfos with
 * Equipment.resolve.
 */
using System.Collections.Generic;

public class EquipmentLevel
{
    public int levelID;
    public string propertyInfosStr = "";
    public List<int> propertyInfos;
    public int upgradePayConfigId;
    public void init() {
        if (!Equipment.resolve(ref propertyInfosStr, out propertyInfos))
            UnityEngine.Debug.LogError("装备信息解析错误!");
    }
}
