using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What opening an egg costs and gives. Prices are pay config ids (PayConfigManager) from the
/// shipped table "openEggConfig": the pet exchange ones for Exchange_Pet, the normal ones for
/// every other source. A normal egg gives one item drawn from "eggNormalItems"; a super egg one
/// pack drawn from "eggRewardPacks", among the packs of the required item, else the packs for any (-1).
/// </summary>
public class PetRewardManager
{
	private static PetRewardManager m_Instance;

	private OpenEggConfig mConfig = new OpenEggConfig();
	private OpenEggInfo mInfo = new OpenEggInfo();

	public static PetRewardManager SharedPetRewardManager()
	{
		if (m_Instance == null)
		{
			m_Instance = new PetRewardManager();
		}
		return m_Instance;
	}

	public void Initialize()
	{
		FileUtil.loadConfig<OpenEggConfig>("openEggConfig", ref mConfig, null);
		List<Item> normalItems = new List<Item>();
		FileUtil.loadConfig<List<Item>>("eggNormalItems", ref normalItems, null);
		List<EggRewardPack> packs = new List<EggRewardPack>();
		FileUtil.loadConfig<List<EggRewardPack>>("eggRewardPacks", ref packs, null);

		mInfo = new OpenEggInfo();
		mInfo.normalItems = normalItems;
		foreach (EggRewardPack pack in packs)
		{
			if (!mInfo.packages.ContainsKey(pack.itemId))
			{
				mInfo.packages.Add(pack.itemId, new List<EggRewardPack>());
			}
			mInfo.packages[pack.itemId].Add(pack);
		}
	}

	public int GetEggPrice(OpenEggFrom from, EggType eggType)
	{
		if (from == OpenEggFrom.Exchange_Pet)
		{
			return eggType == EggType.Normal ? mConfig.petExchangePetPriceNormal : mConfig.petExchagnePetPriceSuper;
		}
		return eggType == EggType.Normal ? mConfig.normalTypePriceNormal : mConfig.normalTypePriceSuper;
	}

	public Item GetNormalItems(OpenEggFrom from)
	{
		Item item = mInfo.normalItems[Random.Range(0, mInfo.normalItems.Count)];
		return ItemManager.instance.CloneItem(item.itemId, item.Count);
	}

	public EggRewardPack getEggPackage(OpenEggFrom from, int requireItemId)
	{
		List<EggRewardPack> packs;
		if (!mInfo.packages.TryGetValue(requireItemId, out packs))
		{
			packs = mInfo.packages[-1];
		}
		return packs[Random.Range(0, packs.Count)];
	}
}
