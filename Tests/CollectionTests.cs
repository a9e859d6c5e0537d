using AndroidStubs;
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>
	/// The menu's collection screens, from the home screen: pets (PetChooseUIV2, the pet
	/// atlas), riders (RiderUI), skins, the swimsuit offer and the all-star race (SkinUI, SwinsuitUI,
	/// AllStarUI), equipment (EquipmentUI). The role screen's buttons turn the stage ("Start") to the
	/// pet, the rider or the role's stand, which opens the screen; its back button turns it back.
	/// </summary>
	public class CollectionTests
	{
		/// <summary>
		/// The game started, today's reward (500 coins) taken and the role screen up (the first start's
		/// map closed, its speech over); with a handler, the role screen's button that turns the stage
		/// to a stand, whose screen opens.
		/// </summary>
		static Session ToRoleScreen(string handler = null)
		{
			Session game = RoleTests.ToRoleScreen();
			game.Do("wait 7");
			if (handler != null)
			{
				game.Do("send UI Root/MainPanel " + handler);
				game.Do("wait 3");
			}
			return game;
		}

		[Fact]
		public void The_pet_screen_previews_unlocks_and_upgrades_a_pet_equips_it_once_downloaded_and_opens_the_egg_and_the_atlas()
		{
			Isolated.Run(() =>
			{
				// A pet that came without its model is not on the boat: the screen shows it.
				ItemManager.instance.AddItem(32, 1);
				Session game = ToRoleScreen("onPetClick");
				Assert.Equal("小黄", Text("PetChooseUIV2/namelabel"));
				Assert.Equal("未召唤", Text("PetChooseUIV2/rlEquip/labStatue"));
				Assert.Equal("pet_2", StartSceneCtrl.instance.Pet.GetComponentInChildren<UISprite>().spriteName);
				game.Do("swipe left");
				Assert.Equal("小黑", Text("PetChooseUIV2/namelabel"));
				game.Do("click UI Root/PetChooseUIV2/PreButton");
				game.Do("swipe right");
				game.Do("wait 0.5");
				Assert.Equal("小白", Text("PetChooseUIV2/namelabel"));
				Assert.Equal("金币+5%\n分数+5%\n技能:磁铁", Text("PetChooseUIV2/labDesc"));
				Assert.Equal("x20", Text("PetChooseUIV2/rlPay/rlPay1/labPrice"));

				// The egg offers the pet; too few diamonds start an unpaid purchase of 70.
				game.Do("click UI Root/PetChooseUIV2/rlOpenEgg");
				Assert.Equal("[ff0000]传说级坐骑、S级坐骑[-]", Text("OpenEggPanel/labDescSuper"));
				game.Do("send UI Root/OpenEggPanel OnClose");
				game.Do("click UI Root/PetChooseUIV2/rlPay");
				Assert.Equal(new[] { "5" }, PaymentJoy.Charges);
				Assert.Equal(0, Count(31));

				// 20 diamonds unlock it; its model isn't here and there is no network to fetch it.
				ItemManager.instance.AddItem(ItemID.Diamond, 20);
				game.Do("click UI Root/PetChooseUIV2/rlPay");
				game.Do("wait 0.5");
				Assert.Equal(new[] { 1, 0 }, new[] { Count(31), Count(1) });
				Assert.Equal("网络异常，请检查网络", Text("AlertTip/Label"));
				Assert.Equal("未召唤", Text("PetChooseUIV2/rlEquip/labStatue"));
				Assert.Equal("9", Text("PetChooseUIV2/rlPay/rlNums/labNum"));

				// Coins raise a level; the quick upgrade is money, unpaid.
				ItemManager.instance.AddItem(ItemID.Coin, 500);
				game.Do("click UI Root/PetChooseUIV2/rlPay");
				Assert.Equal(2, Level(31));
				Assert.Equal("8", Text("PetChooseUIV2/rlPay/rlNums/labNum"));
				Assert.Equal("金币加成6%", Text("PetChooseUIV2/rlLevel/labDesc2"));
				game.Do("click UI Root/PetChooseUIV2/btnQuickUpgrade");
				Assert.Equal("44", PaymentJoy.Charges[1]);
				Assert.Equal(2, Level(31));

				// With a network the model comes, and the pet goes on the boat.
				Isolated.Network("assets.example/u3d/pet/Pet1.unity3d");
				game.Do("click UI Root/PetChooseUIV2/rlEquip");
				game.Do("wait 0.5");
				Assert.Equal(31, PetManager.SharedPetManager().m_OnBoatPetId);
				Assert.Equal("已召唤", Text("PetChooseUIV2/rlEquip/labStatue"));
				Assert.Null(Find("PetChooseUIV2/rlDownload"));

				// The atlas: a page of pets, the downloaded one as its model; loading all of them
				// asks first, then brings what the server has and 2500 pet fragments.
				game.Do("click UI Root/PetChooseUIV2/AtlasButton");
				Assert.NotNull(Find("BearPetAtlasPanel/pets/Pet1/Pet_1(Clone)"));
				Assert.Equal("小黄", Text("BearPetAtlasPanel/pets/Pet2/Label"));
				game.Do("click UI Root/BearPetAtlasPanel/OkButton");
				game.Do("click UI Root/LoadingPetModelPanel/OkButton");
				Assert.NotNull(Find("LoadingAllPetAssetPanel"));
				game.Do("wait 0.5");
				Assert.Null(Find("LoadingAllPetAssetPanel"));
				Assert.True(PetManager.SharedPetManager().IsPetAtlasLoad);
				Assert.Equal(2500, Count((int)ItemID.DEBRIS));
				game.Do("click UI Root/BearPetAtlasPanel/CloseButton");

				game.Do("click UI Root/PetChooseUIV2/BackButton");
				game.Do("wait 3");
				Assert.Equal("艾米熊", Text("MainPanel/labName"));
			});
		}

		[Fact]
		public void The_rider_screen_pages_to_the_gift_unlocks_upgrades_and_equips_a_rider_and_downloads_one()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen("OnSelectRide");
				Assert.Equal("坐骑1", Text("RiderUI/namelabel"));
				Assert.Equal("坐骑1", Text("RiderUI/m_bottomInfo/m_bottomName"));
				Assert.Equal("zhujiemian_8", Sprite("RiderUI/rlNodes/m_listPreviewNodes0"));

				// Before the first rider, the gift page: the ZXJ package, whose dialog opens once the
				// chest has opened; unpaid, nothing comes.
				game.Do("click UI Root/RiderUI/PreButton");
				Assert.Equal("免费解锁", Text("RiderUI/rlPay/rlPay1/labMoney"));
				Assert.Equal("超值大礼包", Text("RiderUI/m_bottomInfo/m_bottomName"));
				game.Do("click UI Root/RiderUI/rlPay");
				Assert.Null(Find("GiftUI"));
				game.Do("wait 1.1");
				Assert.Equal("超值大礼包", Text("GiftUI/labName"));
				game.Do("click UI Root/GiftUI/BuyButton");
				Assert.False(CallsManager.instance.isZXJPackage());
				game.Do("click UI Root/GiftUI/CloseButton");

				// The first rider, for 20 diamonds, goes on at once (its model ships).
				game.Do("click UI Root/RiderUI/NextButton");
				ItemManager.instance.AddItem(ItemID.Diamond, 20);
				game.Do("click UI Root/RiderUI/rlPay");
				game.Do("wait 0.5");
				Assert.Equal(1, Count(930));
				Assert.Equal(930, RiderManager.instance.curRiderId);
				Assert.NotNull(Find("RiderUI/spEquipFlag"));

				// 1000 coins a level; level 2 needs two paid steps; too few coins start a purchase.
				ItemManager.instance.AddItem(ItemID.Coin, 1500);
				game.Do("click UI Root/RiderUI/rlPay");
				Assert.Equal(2, Level(930));
				Assert.Equal("blood_light", Sprite("RiderUI/m_spriteStar1"));
				game.Do("click UI Root/RiderUI/rlPay");
				Assert.Equal(2, Level(930));
				Assert.Equal("1/2", Text("RiderUI/m_bottomProperty/m_labelUpgradeProgress"));
				game.Do("click UI Root/RiderUI/rlPay");
				Assert.Equal(new[] { 2, 0 }, new[] { Level(930), Count(2) });
				Assert.Equal(new[] { "123", "1" }, PaymentJoy.Charges.ToArray());

				// The quick upgrade is money: unpaid nothing, paid level 5.
				game.Do("click UI Root/RiderUI/btnQuickUpgrade");
				Assert.Equal(2, Level(930));
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/RiderUI/btnQuickUpgrade");
				Assert.Equal(5, Level(930));
				Assert.NotNull(Find("RiderUI/rlMax"));
				PaymentJoy.PaidByTest = false;

				// The second: no network for its model; with one, the model is fetched as the rider
				// comes, and the rider goes on.
				game.Do("click UI Root/RiderUI/NextButton");
				game.Do("click UI Root/RiderUI/rlOpenEgg");
				Assert.Equal("[ff0000]传说级坐骑、S级坐骑[-]", Text("OpenEggPanel/labDescNormal"));
				game.Do("send UI Root/OpenEggPanel OnClose");
				game.Do("click UI Root/RiderUI/rlDownload");
				Assert.Equal("网络异常，请检查网络", Text("AlertTip/Label"));
				Isolated.Network("assets.example/u3d/232/Driver2.unity3d");
				ItemManager.instance.AddItem(931, 1);
				Assert.Equal("正在下载坐骑 坐骑2 ,请稍等", Text("DownRiderModelUI/labInfo"));
				game.Do("wait 0.5");
				Assert.Null(Find("DownRiderModelUI"));
				Assert.Equal(931, RiderManager.instance.curRiderId);
				Assert.Equal("Driver", StartSceneCtrl.instance.rider.transform.GetChild(0).name);

				game.Do("click UI Root/RiderUI/BackButton");
				game.Do("wait 3");
				Assert.NotNull(Find("MainPanel"));
			});
		}

		[Fact]
		public void Skins_are_bought_and_worn_the_swimsuit_is_sold_unpaid_or_paid_and_the_all_star_race_is_free_five_times_then_offers_the_all_star_buy()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				// The swimsuit offer: unpaid nothing; paid the swimsuit and its role.
				game.Do("click UI Root/MainPanel/m_buttonSwinsuit");
				Assert.Equal("莉拉泳装", Text("SwinsuitUI/m_labelName"));
				Assert.Equal("立即拥有泳装莉拉并直接换装", Text("SwinsuitUI/m_labelTip"));
				game.Do("click UI Root/SwinsuitUI/BuyButton");
				Assert.Equal(new[] { "47" }, PaymentJoy.Charges);
				Assert.Equal(new[] { 0, 0 }, new[] { Count(131), Count(105) });
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/SwinsuitUI/BuyButton");
				Assert.Equal(new[] { 1, 1 }, new[] { Count(131), Count(105) });
				Assert.Null(Find("SwinsuitUI"));
				PaymentJoy.PaidByTest = false;

				// Nothing in the game opens the skins yet (the role screen's skin button says so):
				// opened as its callers do. A skin bought for 20 diamonds is worn, the second one at
				// once, back to the role screen; an owned one is worn by its equip button.
				SkinUI.Show(100);
				game.Do("wait 0.5");
				Assert.Equal("装扮11", Text("SkinUI/namelabel"));
				game.Do("click UI Root/SkinUI/PreButton");
				game.Do("wait 0.5");
				Assert.Equal("装扮10", Text("SkinUI/namelabel"));
				ItemManager.instance.AddItem(ItemID.Diamond, 40);
				game.Do("click UI Root/SkinUI/rlPay");
				Assert.Equal(1, Count(910));
				Assert.Equal(0, RoleManager.instance.getRoleAttr(100).SelectedSkin);
				Assert.Equal("4", Text("SkinUI/rlPay/rlNums/labNum"));
				game.Do("click UI Root/SkinUI/NextButton");
				game.Do("click UI Root/SkinUI/rlPay");
				Assert.Equal(new[] { 1, 0 }, new[] { Count(911), Count(1) });
				Assert.Equal(1, RoleManager.instance.getRoleAttr(100).SelectedSkin);
				Assert.Null(Find("SkinUI"));
				game.Do("wait 3");
				Assert.NotNull(Find("MainPanel"));
				SkinUI.Show(100);
				game.Do("click UI Root/SkinUI/PreButton");
				Assert.Equal("变 身", Text("SkinUI/btnEquip/labEquip"));
				game.Do("click UI Root/SkinUI/btnEquip");
				Assert.Equal(0, RoleManager.instance.getRoleAttr(100).SelectedSkin);
				game.Do("wait 3");

				// The all-star race, from the events: the owned role's race, then the last role's,
				// free five times; each goes to the level's scene, from which the menu comes back.
				game.Do("click UI Root/MainPanel/btnPK");
				game.Do("click UI Root/ExcitingEventsUI/AllStarButton");
				Assert.Equal("开始比赛", Text("AllStarUI/StartButton/m_labelButton"));
				Assert.NotNull(Find("AllStarUI/m_objectContainer/Player_1(Clone)"));
				for (int i = 1; i <= 5; i++)
				{
					game.Do("click UI Root/AllStarUI/PreButton");
					Assert.Equal("免费比赛", Text("AllStarUI/StartButton/m_labelButton"));
					game.Do("click UI Root/AllStarUI/StartButton");
					game.Do("wait 0.5");
					Assert.Equal(3, Engine.CurrentScene);
					Assert.Equal(i, PlayerUtils.GetInt("all_star_enter_times___"));
					Assert.Equal(6, GameDataManager.getVali(G_DataType.CurModelLevel, false));
					LTUIInterface.instance.GotoMenuScene(false);
					game.Do("wait 0.5");
					game.Do("click UI Root/MainPanel/btnPK");
					game.Do("click UI Root/ExcitingEventsUI/AllStarButton");
				}
				game.Do("click UI Root/AllStarUI/PreButton");
				Assert.Equal("开始比赛", Text("AllStarUI/StartButton/m_labelButton"));
				Assert.Null(Find("AllStarUI/StartButton/m_objectFree"));
				// Its free races used, the role not owned: the lock view and the all-star buy offer.
				game.Do("click UI Root/AllStarUI/StartButton");
				Assert.NotNull(Find("LockRoleAlertView"));
				Assert.NotNull(Find("UIBuyAllStar/BuyButton"));
			});
		}

		[Fact]
		public void Equipment_is_bought_upgraded_step_by_step_short_of_fragments_unpaid_for_money_and_downloaded()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen("OnSelectWeapon");
				Assert.Equal("装备1", Text("EquipmentUI/m_buyObject/m_buyInfoName"));
				Assert.Equal("x20", Text("EquipmentUI/m_buyObject/m_buttonBuy/labCost"));
				Assert.Equal("500", Text("EquipmentUI/m_objectTopInfo/m_coinNumber"));

				// Too few diamonds: a purchase of 70, unpaid; then 20 buy it.
				game.Do("click UI Root/EquipmentUI/m_buyObject/m_buttonBuy");
				Assert.Equal(new[] { "5" }, PaymentJoy.Charges);
				ItemManager.instance.AddItem(ItemID.Diamond, 20);
				game.Do("click UI Root/EquipmentUI/m_buyObject/m_buttonBuy");
				Assert.Equal(new[] { 1, 1 }, new[] { Count(850), Level(850) });
				Assert.Equal("x1000", Text("EquipmentUI/m_upgradeObject/btnUpgrade/labCost"));
				Assert.Equal("0", Text("EquipmentUI/m_objectTopInfo/m_diamondNumber"));

				// 1000 coins a step: level 2, then one step of the two level 3 needs.
				ItemManager.instance.AddItem(ItemID.Coin, 1500);
				game.Do("click UI Root/EquipmentUI/m_upgradeObject/btnUpgrade");
				Assert.Equal(2, Level(850));
				Assert.Equal("star", Sprite("EquipmentUI/m_upgradeObject/stars/star1"));
				game.Do("click UI Root/EquipmentUI/m_upgradeObject/btnUpgrade");
				Assert.Equal(2, Level(850));
				Assert.Equal("1/2", Text("EquipmentUI/m_upgradeObject/m_labelUpgradeProgress"));
				game.Do("click UI Root/EquipmentUI/m_upgradeObject/btnOneKey");
				Assert.Equal(new[] { "5", "46" }, PaymentJoy.Charges.ToArray());
				Assert.Equal(2, Level(850));

				// The third is sold for 10 fragments (its price shown in them), else 50 diamonds.
				game.Do("click UI Root/EquipmentUI/NextButton");
				game.Do("click UI Root/EquipmentUI/NextButton");
				Assert.Equal("x10", Text("EquipmentUI/m_buyObject/m_buttonBuy/labCost"));
				Assert.Equal("magnet_fragment", Sprite("EquipmentUI/m_buyObject/m_buttonBuy/spKind"));
				ItemManager.instance.AddItem(1040, 9);
				ItemManager.instance.AddItem(ItemID.Diamond, 50);
				game.Do("click UI Root/EquipmentUI/m_buyObject/m_buttonBuy");
				Assert.Equal(new[] { 1, 9, 0 }, new[] { Count(852), Count(1040), Count(ItemID.Diamond) });

				// The fourth's model: no network, then fetched from the role's bundle.
				game.Do("click UI Root/EquipmentUI/NextButton");
				game.Do("click UI Root/EquipmentUI/m_buttonDownload");
				Assert.Equal("网络异常，请检查网络", Text("AlertTip/Label"));
				Isolated.Network("cdn.example/u3d/232/Player3.unity3d");
				game.Do("click UI Root/EquipmentUI/m_buttonDownload");
				Assert.Equal("正在下载装备 装备4 ,请稍等", Text("DownEquipmentModelUI/m_labelInfo"));
				game.Do("wait 0.5");
				Assert.True(EquipmentModelManager.instance.HasEquipmentModel(853));
				game.Do("click UI Root/DownEquipmentModelUI/CloseButton");

				// After the last, the gift page: the chest opens, then the ZXJ package's dialog.
				game.Do("click UI Root/EquipmentUI/NextButton");
				Assert.Equal("超值大礼包", Text("EquipmentUI/m_buyObject/m_buyInfoName"));
				game.Do("click UI Root/EquipmentUI/m_buyObject/m_objectGift");
				game.Do("wait 1.1");
				Assert.Equal("超值大礼包", Text("GiftUI/labName"));
				game.Do("click UI Root/GiftUI/CloseButton");
				game.Do("click UI Root/EquipmentUI/NextButton");
				Assert.Equal("装备1", Text("EquipmentUI/m_upgradeObject/m_equipmentName"));

				game.Do("click UI Root/EquipmentUI/BackButton");
				game.Do("wait 3");
				Assert.NotNull(Find("MainPanel"));
			});
		}
	}
}
