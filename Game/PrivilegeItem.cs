using System.Collections.Generic;

/// <summary>
/// A privilege wheel row (privilegeattrs), one per level: for each sector, the item it gives
/// (-1 collectibles) and how many, and the sector odds in percent for a free spin, a spin paid
/// in coins and one paid in diamonds; each a ','-separated list that init reads.
/// </summary>
public class PrivilegeItem
{
    public int ID;
    public string itemSpecies = "";
    public string itemNumbers = "";
    public string probabilityForFree = "";
    public string probabilityForCoin = "";
    public string probabilityForDiamond = "";

    [System.NonSerialized] public List<int> m_itemSpecies;
    [System.NonSerialized] public List<int> m_itemNumbers;
    [System.NonSerialized] public List<float> m_itemProbabilityForFree;
    [System.NonSerialized] public List<float> m_itemProbabilityForCoin;
    [System.NonSerialized] public List<float> m_itemProbabilityForDiamond;

    public void init()
    {
        m_itemSpecies = ModelLevelUtil.ChangeStringToIntList(itemSpecies);
        m_itemNumbers = ModelLevelUtil.ChangeStringToIntList(itemNumbers);
        m_itemProbabilityForFree = ChangeStringToRates(probabilityForFree);
        m_itemProbabilityForCoin = ChangeStringToRates(probabilityForCoin);
        m_itemProbabilityForDiamond = ChangeStringToRates(probabilityForDiamond);
    }

    static List<float> ChangeStringToRates(string text)
    {
        return ModelLevelUtil.ChangeStringToIntList(text).ConvertAll(rate => (float)rate);
    }
}
