using System;
using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The role screen (MainUI), the role's upgrades, the gift packs and the menu's stage.</summary>
	public class RoleTests
	{
		/// <summary>The game from its start to the role screen: the first start's map, closed.</summary>
		internal static Session ToRoleScreen()
		{
			Session game = Session.Start();
			game.Do("click UI Root/SevenDayReward/SureButton");
			game.Do("click UI Root/SelectModelUI/btnAdvance");
			game.Do("send UI Root/LevelMap1 OnClose");
			return game;
		}

		static int Hearts()
		{
			int lit = 0;
			foreach (UISprite blood in MainUI.instance.mTopInfo.spBloods)
				lit += blood.spriteName == "blood_light" ? 1 : 0;
			return lit;
		}

		[Fact]
		public void The_role_screen_pages_the_roles_shows_each_ones_hearts_skills_price_and_model_and_starts_with_an_owned_one()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				Assert.Equal("艾米熊", Text("MainPanel/labName"));
				Assert.Equal(6, MainUI.instance.mButtonInfo.nodes.Count);
				Assert.Equal(1.3f, MainUI.instance.mButtonInfo.nodes[0].transform.localScale.x);
				Assert.Equal(3, Hearts());
				Assert.Equal("金币翻倍", Text("MainPanel/m_skillName0"));
				Assert.Equal("分数翻倍", Text("MainPanel/m_skillName1"));
				Assert.Equal("升 级", Text("MainPanel/rlPayUpgrade/labUpgrade"));
				Assert.Equal("4", Text("MainPanel/rlNums/labNum"));
				Assert.NotNull(GameObject.Find("Start/RolePos/Player_1(Clone)"));
				Assert.Null(Find("MainPanel/rlDownload"));

				// The next role, not owned and not downloaded: its logo on the stage, the unlock button.
				game.Do("click UI Root/MainPanel/NextButton");
				Assert.Equal("白银舵手", Text("MainPanel/labName"));
				Assert.Equal(1.3f, MainUI.instance.mButtonInfo.nodes[1].transform.localScale.x);
				Assert.Equal(1f, MainUI.instance.mButtonInfo.nodes[0].transform.localScale.x);
				Assert.Equal("解 锁", Text("MainPanel/rlPayUpgrade/labUpgrade"));
				Assert.Null(Find("MainPanel/m_skillName1"));
				Assert.Equal("role_101", GameObject.Find("Start/RolePos/DefaultPlayer(Clone)/rlLogo").GetComponent<UISprite>().spriteName);
				Assert.NotNull(Find("MainPanel/rlDownload"));
				game.Do("swipe right");
				Assert.Equal("艾米熊", Text("MainPanel/labName"));
				game.Do("swipe left");
				game.Do("swipe left");
				Assert.Equal("黄金舵手", Text("MainPanel/labName"));
				game.Do("click UI Root/MainPanel/PreButton");
				game.Do("click UI Root/MainPanel/PreButton");
				game.Do("click UI Root/MainPanel/PreButton");
				Assert.Equal(1.3f, MainUI.instance.mButtonInfo.nodes[5].transform.localScale.x);

				// A role not owned: the start shows its lock; its buy is a money purchase, unpaid.
				game.Do("click UI Root/MainPanel/btnStartGame");
				Assert.Equal("herohead_6", Sprite("LockRoleAlertView/spLogo"));
				game.Do("click UI Root/LockRoleAlertView/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "40" }, PaymentJoy.Charges);
				Assert.Equal(0, Count(105));
				Assert.Null(Find("LockRoleAlertView"));
				// Closed, the lock turns the screen to an owned role.
				game.Do("click UI Root/MainPanel/btnStartGame");
				game.Do("click UI Root/LockRoleAlertView/CloseButton");
				Assert.Equal("艾米熊", Text("MainPanel/labName"));

				// The owned role starts: its data saved, the map.
				game.Do("click UI Root/MainPanel/btnStartGame");
				Assert.Null(Find("MainPanel"));
				Assert.NotNull(Find("LevelMap1"));
				Assert.Equal(100, RoleManager.instance.curRoleID);
				Assert.Equal(100, GameDataManager.getVali(GlobalConfigID.RandomRoleID));
			});
		}

		[Fact]
		public void The_upgrade_screen_levels_the_role_with_coins_or_diamonds_buys_short_coins_and_sells_the_top_level_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				game.Do("click UI Root/MainPanel/btnUpgrade");
				Assert.Null(Find("MainPanel"));
				Assert.Equal("艾米熊", Text("UpgradePanel/labName"));
				Assert.Equal("金币+5%,分数+5%", Text("UpgradePanel/m_skillInfos0"));
				Assert.Equal("金币+10%,分数+10%", Text("UpgradePanel/m_skillInfos2"));
				Assert.Equal("x1000", Text("UpgradePanel/labPrice"));
				Assert.Equal("4", Text("UpgradePanel/labNum"));
				Assert.Equal("blood_dark", Sprite("UpgradePanel/rlBefore/blood1"));
				Assert.Equal("blood_light", Sprite("UpgradePanel/rlAfter/blood1"));

				// 500 coins are too few for 1000: the shortage is a purchase of coins, unpaid.
				game.Do("click UI Root/UpgradePanel/rlContent/UpgradeButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "1" }, PaymentJoy.Charges);
				Assert.Equal(1, Level(100));
				ItemManager.instance.AddItem(ItemID.COIN, 1500);
				game.Do("click UI Root/UpgradePanel/rlContent/UpgradeButton");
				Assert.Equal(2, Level(100));
				Assert.Equal("1000", Text("UpgradePanel/labCoin"));
				Assert.Equal("3", Text("UpgradePanel/labNum"));
				Assert.Equal("blood_light", Sprite("UpgradePanel/rlBefore/blood1"));
				game.Do("click UI Root/UpgradePanel/rlContent/UpgradeButton");
				Assert.Equal("x20", Text("UpgradePanel/labPrice"));
				Assert.Equal("diamond", Sprite("UpgradePanel/spCurrencyLogo"));
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				game.Do("click UI Root/UpgradePanel/rlContent/UpgradeButton");
				Assert.Equal(4, Level(100));
				Assert.Equal(0, Count(1));

				// The one-key top level is a money purchase: unpaid, nothing.
				game.Do("click UI Root/UpgradePanel/m_buttonOneKey");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "1", "10" }, PaymentJoy.Charges);
				Assert.Equal(4, Level(100));
				game.Do("click UI Root/UpgradePanel/m_skillButton1");
				Assert.Equal("分数翻倍", Text("SkillPanel/m_skillName"));
				game.Do("click UI Root/SkillPanel/CloseButton");
				game.Do("wait 0.5");
				Assert.Null(Find("SkillPanel"));
				game.Do("click UI Root/UpgradePanel/CloseButton");
				Assert.Equal("1", Text("MainPanel/rlNums/labNum"));

				// The top level's panel: the role on its boat, the top bonuses, its purchase unpaid.
				UpgradeMaxUI.Show(100);
				Assert.Equal("分数+25%", Text("OneKeyFullLevelPanel/maxPropAttrLabel"));
				Assert.NotNull(Find("OneKeyFullLevelPanel/LeftArea/Boat/Player_1(Clone)"));
				game.Do("click UI Root/OneKeyFullLevelPanel/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal("10", PaymentJoy.Charges[2]);
				Assert.Equal(4, Level(100));
				// Paid, the role reaches the top level and the panel closes.
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/OneKeyFullLevelPanel/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal(5, Level(100));
				Assert.Null(Find("OneKeyFullLevelPanel"));
			});
		}

		[Fact]
		public void A_skill_learns_the_role_shown_and_the_lock_view_unlocks_a_role_with_diamonds()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				game.Do("click UI Root/MainPanel/NextButton");
				game.Do("click UI Root/MainPanel/m_skillName0");
				Assert.Equal("金币翻倍", Text("SkillPanel/m_skillName"));
				Assert.Equal("金币+5%,分数+5%", Text("SkillPanel/m_skillAddtionDes0"));
				Assert.Null(Find("SkillPanel/m_skillAddtionDes1"));
				Assert.Equal("立即学习", Text("SkillPanel/UpgradeButton/m_buttonInfo"));
				ItemManager.instance.AddItem(ItemID.COIN, 500);
				game.Do("click UI Root/SkillPanel/UpgradeButton");
				Assert.Equal(1, Count(101));
				Assert.Equal(0, Count(2));
				Assert.Equal(1, Level(100));
				Assert.Equal("升 级", Text("MainPanel/rlPayUpgrade/labUpgrade"));

				// The lock view of a role priced in diamonds: bought with them, it closes and the role is owned.
				game.Do("click UI Root/MainPanel/NextButton");
				game.Do("click UI Root/MainPanel/btnStartGame");
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				game.Do("click UI Root/LockRoleAlertView/BuyButton");
				Assert.Equal(1, Count(102));
				Assert.Equal(0, Count(1));
				Assert.Null(Find("LockRoleAlertView"));
				Assert.Equal("黄金舵手", Text("MainPanel/labName"));
			});
		}

		[Fact]
		public void The_upgrade_all_screen_levels_a_skill_with_coins_and_sells_the_roles_top_level_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				game.Do("wait 7");
				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel ShowUpgrade");
				Assert.Equal("1/5", Text("UpgradeAll/items0/labLevel"));
				Assert.Equal("升级", Text("UpgradeAll/items0/labBtn"));
				Assert.Equal("a12", Sprite("UpgradeAll/items0/lv0"));
				Assert.Equal("a11", Sprite("UpgradeAll/items0/lv1"));
				Assert.Equal("0/5", Text("UpgradeAll/items2/labLevel"));
				Assert.Equal("购买", Text("UpgradeAll/items2/labBtn"));
				Assert.Equal("(100金币)", Text("UpgradeAll/items3/labPrice"));

				game.Do("click UI Root/UpgradeAll/items3/UpgradeButton");
				Assert.Equal(400, Count(2));
				Assert.Equal(1, Level(170) + Level(171));
				Assert.Equal("(200金币)", Text("UpgradeAll/items3/labPrice"));
				// The paid level gives the skill: its row reads its level and upgrades.
				Assert.Equal("1/5", Text("UpgradeAll/items3/labLevel"));
				Assert.Equal("升级", Text("UpgradeAll/items3/labBtn"));
				// The role at its first level: the one-key top level, a money purchase, unpaid.
				game.Do("click UI Root/UpgradeAll/items0/UpgradeButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "10" }, PaymentJoy.Charges);
				Assert.Equal(1, Level(100));
				game.Do("click UI Root/UpgradeAll/CloseButton");
				Assert.Null(Find("UpgradeAll"));
			});
		}

		static int[] Counts(params int[] itemIds) { return Array.ConvertAll(itemIds, Count); }

		[Fact]
		public void The_gift_packs_give_every_item_of_the_pack_only_when_paid()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				// The all-star gift of the role screen.
				game.Do("click UI Root/MainPanel/GiftButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "15" }, PaymentJoy.Charges);
				Assert.Equal(new[] { 1, 0, 0, 0 }, Counts(100, 101, 102, 103));
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/MainPanel/GiftButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { 1, 1, 1 }, Counts(101, 102, 103));
				Assert.Equal("恭喜你解锁白银舵手\n解锁黄金舵手\n解锁钻石舵手\n", Text("AlertTip/Label"));
				Assert.Null(Find("MainPanel/rlGift"));
				PaymentJoy.PaidByTest = false;

				// Back from a run, the role screen offers the package (the server's rates at 100%).
				ServerData.Dynamicparams["randomSkinInMain"] = "100";
				ServerData.Dynamicparams["randomPackageInMain"] = "100";
				LTUIInterface.instance.GotoMenuScene(false);
				game.Do("wait 1");
				Assert.Equal("超值大礼包", Text("GiftUI/labName"));
				game.Do("click UI Root/GiftUI/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal("123", PaymentJoy.Charges[2]);
				Assert.Equal(new[] { 0, 0 }, Counts(930, 853));
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/GiftUI/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { 1, 1 }, Counts(930, 853));
				Assert.True(CallsManager.instance.isZXJPackage());
				Assert.Null(Find("GiftUI"));

				// The pets' pack in the same dialog, and the riders' and a skin's as their screens buy them.
				GiftUI.Show(GiftType.Pet);
				for (int paid = 0; paid < 2; paid++)
				{
					PaymentJoy.PaidByTest = paid == 1;
					game.Do("click UI Root/GiftUI/BuyButton");
					PaymentManager.instance.StartPayByTag(-1, "ridergift", -1, null);
					game.Do("wait 0.1");
					PaymentManager.instance.StartPayByTag(-1, "skingift_12", 1, null);
					game.Do("wait 0.1");
					Assert.Equal(new[] { paid, paid, paid, paid, paid, paid, paid + 1 }, Counts(31, 32, 33, 931, 932, 912, 101));
				}
				Assert.Equal(new[] { "13", "14", "18" }, PaymentJoy.Charges.GetRange(4, 3));
			});
		}

		static float StageTurn() { return StartSceneCtrl.instance.m_objectStage.transform.localEulerAngles.y; }

		[Fact]
		public void The_menus_stage_shows_the_models_and_turns_to_the_rider_pet_and_role_stands_and_back_to_the_role_screen()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				// A later start from the home screen plays the camera's clip, then turns to the role.
				game.Do("click UI Root/MainPanel/BackButton");
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				Assert.True(StartSceneCtrl.instance.sceneCamera.GetComponent<Animation>().IsPlaying("Take 001"));
				Assert.Null(Find("MainPanel"));
				game.Do("wait 2");
				Assert.NotNull(Find("MainPanel"));
				Assert.NotNull(GameObject.Find("Start/RolePos/Player_1(Clone)"));
				Assert.NotNull(GameObject.Find("Start/PetPos/DefaultPet(Clone)"));

				// The rider's stand: a rider's model, the stage's turn (the rider's screen opens there).
				game.Do("click UI Root/MainPanel/RiderButton");
				Assert.Null(Find("MainPanel"));
				Assert.Equal(1, StartSceneCtrl.instance.riderPos.childCount);
				game.Do("wait 2");
				Assert.Equal(270f, StageTurn(), 3);
				game.Do("send Start cameraBackFromRider");
				game.Do("wait 3");
				Assert.Equal(0f, StageTurn(), 3);
				Assert.NotNull(Find("MainPanel"));

				// The pet's stand and the role's (its equipment), and back.
				game.Do("click UI Root/MainPanel/randomAnims0");
				game.Do("wait 2");
				Assert.Equal(90f, StageTurn(), 3);
				game.Do("send Start cameraBackFromPet");
				game.Do("wait 3");
				game.Do("click UI Root/MainPanel/btnSkin");
				game.Do("wait 2");
				Assert.Equal(180f, StageTurn(), 3);
				Assert.Null(Find("MainPanel"));
				game.Do("send Start cameraBackFromRole");
				game.Do("wait 3");
				Assert.NotNull(Find("MainPanel"));
			});
		}

		[Fact]
		public void A_role_without_its_model_is_downloaded_before_its_start_and_fails_with_no_network()
		{
			Isolated.Run(() =>
			{
				Session game = ToRoleScreen();
				ItemManager.instance.AddItem(101, 1);
				game.Do("click UI Root/MainPanel/NextButton");
				game.Do("click UI Root/MainPanel/rlDownload/DownloadButton");
				Assert.Equal("网络异常，请检查网络", Text("AlertTip/Label"));
				game.Do("click UI Root/MainPanel/btnStartGame");
				Assert.Equal("白银舵手还未到场，是否通知白银舵手参加?", Text("NoticeUI/labMessage"));
				game.Do("click UI Root/NoticeUI/ConfirmButton");
				Assert.Null(Find("DownRoleModelUI"));
				Assert.False(RoleModelManager.Instance.HasRoleModel(101));
				Assert.NotNull(Find("MainPanel"));

				// With a network (the bundle in the local folder), the model comes and the stage shows it.
				Isolated.Network("cdn.example/u3d/232/Player1.unity3d");
				game.Do("click UI Root/MainPanel/rlDownload/DownloadButton");
				game.Do("wait 0.1");
				Assert.True(RoleModelManager.Instance.HasRoleModel(101));
				Assert.NotNull(GameObject.Find("Start/RolePos/Player_2(Clone)"));
				Assert.Null(Find("MainPanel/rlDownload"));
				game.Do("click UI Root/MainPanel/btnStartGame");
				Assert.NotNull(Find("LevelMap1"));
			});
		}
	}
}
