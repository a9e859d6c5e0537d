/*
 * Xunit tests that drive the game inside Isolated.Run through a Session, sending text commands
 * ("wait", "click", "key", "send"), then checking scenes, labels, sprites, item counts and saved
 * settings through the Ui helpers. Two tests call Isolated.Run twice with one data directory from
 * Isolated.NewDataDir, so the second start reads what the first saved. The others run once.
 * Several tests click the seven day reward's SureButton before using other home screen buttons.
 * Where a step changes state, it comes before the assertion that depends on it.
 */
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The game's own start: the loading screen, DataController's boot, the home screen and its screens, going to a run and back.</summary>
	public class StartTests
	{
		[Fact]
		public void The_loading_bar_leads_to_the_home_screen_the_task_banner_and_a_first_days_reward()
		{
			Isolated.Run(() =>
			{
				// Right after this start the game is still in scene 0 with the loading slider; the
				// one-second wait carries it to scene 1.
				Session game = Session.Start(0.5f);
				Assert.Equal(0, Engine.CurrentScene);
				Assert.NotNull(Find("LoadingGameUI/slider"));
				game.Do("wait 1");
				Assert.Null(Find("LoadingGameUI"));
				Assert.Equal(1, Engine.CurrentScene);
				Assert.NotNull(GameObject.Find("Start/RolePos/Player_1(Clone)"));

				// The player ID label is "ID:" followed by the SDK's uid, so it changes with
				// whatever the SDK returns.
				Assert.Equal("ID:" + AldeniaManager.instance.aldeniaSDK.getUid(), Text("SelectModelUI/labPlayerID"));
				Assert.Equal("activity_wordbtn", Sprite("SelectModelUI/btnEndless/spEndless"));
				Assert.Equal("xuanren_103", Sprite("SelectModelUI/btnAdvance/spAdvance"));
				// No operator channel: the activity and service buttons show; no sign-in, no more games.
				Assert.NotNull(Find("SelectModelUI/rlTopButton/rlActivity"));
				Assert.NotNull(Find("SelectModelUI/rlTopButton/rlKefu"));
				Assert.Null(Find("SelectModelUI/rlTopButton/rlLogin"));
				Assert.Null(Find("SelectModelUI/setupPanel/rlMoreGame"));

				// One progress call on the play-game-time task is enough for the banner to show
				// its one-game task as done.
				TaskManager.instance.onTaskProgress(TaskType.palyGameTime, 0, 1);
				Assert.Equal("完成1局比赛 已完成", Text("TaskNoticeUI/sliderAnima/labMessage"));

				Assert.True(Find("SevenDayReward/items0/arrow").activeSelf);
				// GameObject.Find skips inactive objects, so null here means the second day's
				// arrow is hidden or absent, not necessarily destroyed.
				Assert.Null(Find("SevenDayReward/items1/arrow"));
				Assert.Equal("500", Text("SevenDayReward/m_listSevenItemData0/labelNumber"));
				game.Do("click UI Root/SevenDayReward/SureButton");
				// Claiming adds the 500 from the first day's label to item 2, and the panel is
				// gone afterwards.
				Assert.Equal(500, Count(2));
				Assert.Equal("获得500金币", Text("AlertTip/Label"));
				Assert.Null(Find("SevenDayReward"));

				// The server's module switches the two mode buttons: 3 puts the endless race first.
				GameDataManager.setVal(G_DataType.fengt_module, 3);
				// Hiding and showing the home screen again makes it read the new module value; the
				// sprite checked earlier was set under the default value.
				UIManager.instance.HidePanel(SelectModelUI.Name);
				SelectModelUI.Show();
				Assert.Equal("shouye_3", Sprite("SelectModelUI/btnEndless/spEndless"));
				game.Do("click UI Root/SelectModelUI/btnEndless");
				// The click logs its button ID as an int, and LogSender.Sent keeps the line for
				// this check.
				Assert.Contains("SendDebugLog False " + (int)ButtonID.无尽模式按钮, LogSender.Sent);
				Assert.Null(Find("SelectModelUI"));
			});
		}

		[Fact]
		public void DataControllers_boot_loads_every_managers_tables_and_a_second_start_reads_back_the_first()
		{
			// Both runs below get this directory, which is what lets the second run read the first
			// run's saves.
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// These counts and values come from the tables DataController loads at boot;
				// changing those tables changes these expected numbers.
				Assert.Equal(6, RoleManager.instance.getRoleCount());
				Assert.Equal(4, RoleManager.instance.getRoleLevelAttr(100, 2).blood);
				Assert.Equal("skin_11", RoleManager.instance.getSkin(911).smallLogo);
				Assert.Equal(3, RiderManager.instance.RiderCount);
				Assert.Equal(150, SkillConfigManager.getSkill(21).itemID);
				Assert.Equal(4, EquipmentManage.instance.getEquipmentCount());
				Assert.Equal(3, PetManager.SharedPetManager().PetCount);
				Assert.Equal(6, PayConfigManager.getPayConfig(4).priceInMoney);
				Assert.Equal(101, PushManager.getPushItem(1, false, true).roleId);
				Assert.NotNull(PropPageManager.getRandomPropConfig(1));
				Assert.Equal(3, DataController.lotteryItems.Count);
				Assert.Equal(200, DataController.instance.playerSkillLevels[DataController.instance.playerSkills[170].levelIds[1]].upgradePrice);
				Assert.Equal("艾米熊", SpeakSystem.instance.getSpeakItem(1).name);
				Assert.Equal(20, ModelLevelManager.instance.getLevelNumber());
				Assert.Equal("金币+10%,分数+10%", AdditionManager.instance.GetAddition(2).desc);
				// Boot also installs the interface implementations, and PortMgr's boss interface
				// is the DataController itself.
				Assert.IsType<LevelModelInterface>(ModelLevelUIController.ModelLevelImpl);
				Assert.IsType<RowingUIGameInterface>(LTUIInterface.instance.mInf);
				Assert.Same(DataController.instance, PortMgr.bossInf);

				// Claiming here puts the 500 of item 2 in the save and marks today's reward as
				// taken; both are checked after the restart.
				game.Do("click UI Root/SevenDayReward/SureButton");
				ItemManager.instance.AddItem(ItemID.Diamond, 30);
				LTUIInterface.instance.UnlockRole(101);
				LTUIInterface.instance.UpgradeRole(101);
				ItemManager.instance.AddItem(32, 1);
				PetManager.SharedPetManager().PetLevelUpTo(32, 3);
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, 2);
				ItemManager.instance.AddItem(ItemID.CoinDoubleSkill, 2);
			}, dir);
			Isolated.Run(() =>
			{
				// The second start changes nothing before its checks, so each value read here is
				// the one the first run saved.
				Session.Start();
				Assert.Equal(500, Count(2));
				Assert.Equal(30, Count(1));
				Assert.Equal(1, Count(101));
				Assert.Equal(2, Level(101));
				Assert.Equal(3, Level(32));
				Assert.Equal(2, VIPManager.getVipLevel());
				// The double skills never carry over; today's reward is taken.
				Assert.Equal(0, Count((int)ItemID.CoinDoubleSkill));
				Assert.Null(Find("SevenDayReward"));
			}, dir);
		}

		[Fact]
		public void The_home_screens_buttons_open_their_screens_the_back_key_closes_the_top_and_asks_to_quit()
		{
			// Shared with the second run so the music setting turned off below can be checked
			// after a restart.
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				game.Do("click UI Root/SelectModelUI/rlTopButton/VIPButton");
				Assert.Equal("白银VIP", Text("VIPUI/labLevel"));
				Assert.Equal("金币+5%\n分数+5%", Text("VIPUI/labDesc"));
				// Escape closes only the topmost panel here, the VIP page.
				game.Do("key Escape");
				Assert.Null(Find("VIPUI"));
				game.Do("click UI Root/SelectModelUI/rlTopButton/WheelButton");
				Assert.NotNull(Find("UIBigWheelMainPanel/WheelButton"));
				// The wheel panel is hidden directly instead of by a key, so the home screen is on
				// top again for the setup clicks.
				UIManager.instance.HidePanel("UIBigWheelMainPanel");

				game.Do("click UI Root/SelectModelUI/SetupButton");
				game.Do("click UI Root/SelectModelUI/setupPanel/HelpButton");
				Assert.NotNull(Find("HelpPanel/help"));
				game.Do("key Escape");
				Assert.Null(Find("HelpPanel"));
				game.Do("click UI Root/SelectModelUI/setupPanel/AboutButton");
				game.Do("click UI Root/AboutPanel/CloseButton");
				Assert.Null(Find("AboutPanel"));
				game.Do("click UI Root/SelectModelUI/setupPanel/ExchangeButton");
				Assert.NotNull(Find("InputCodeView/Input"));
				game.Do("click UI Root/InputCodeView/CloseButton");
				game.Do("click UI Root/SelectModelUI/setupPanel/musicButton");
				Assert.False(MusicManager.instance.IsMusicOn);
				// After the toggle the button's normal sprite switches to shouye_4 to match the
				// music being off.
				Assert.Equal("shouye_4", Find("SelectModelUI/setupPanel/musicButton").GetComponent<UIButton>().normalSprite);

				// Back on the home screen asks to quit; staying keeps the game, quitting ends it.
				game.Do("key Escape");
				game.Do("click UI Root/ExitGamePanel/CancelButton");
				Assert.False(game.Ended);
				game.Do("key Escape");
				game.Do("click UI Root/ExitGamePanel/SureButton");
				Assert.True(game.Ended);
			}, dir);
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// The music setting saved in the first run comes back off, and LTUIInterface
				// reports the same state as mute.
				Assert.False(MusicManager.instance.IsMusicOn);
				Assert.True(LTUIInterface.instance.IsMute);
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				Assert.NotNull(Find("LevelMap1"));
			}, dir);
		}

		[Fact]
		public void The_home_screens_start_saves_the_run_drops_a_modelless_pet_or_rider_changes_scene_and_comes_back()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				ItemManager.instance.AddItem(32, 1);
				// The pet is put on board directly, so going to the map must take it off again
				// because it has no model.
				PetManager.SharedPetManager().m_OnBoatPetId = 32;
				game.Do("click UI Root/SevenDayReward/SureButton");
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				Assert.Equal(-1, PetManager.SharedPetManager().m_OnBoatPetId);
				Assert.Equal("宠物未下载，请重新召唤", Text("AlertTip/Label"));
				// Advancing also saves the run's role and life value: role 100 with 3.
				Assert.Equal(100, GameDataManager.getVali(GlobalConfigID.RandomRoleID));
				Assert.Equal(3, GameDataManager.getVali(GlobalConfigID.RandomRoleLifeValue));

				// The map's endless race: a rider without its model is dropped too, then the run's scene loads.
				ItemManager.instance.AddItem(931, 1);
				RiderManager.instance.curRiderId = 931;
				// The map's first speech holds the map until its timed lines end, so the race can
				// only start after this wait.
				game.Do("wait 7");
				game.Do("send UI Root/LevelMap1 EnterEndless");
				Assert.Equal(-1, RiderManager.instance.curRiderId);
				Assert.Equal("坐骑未下载，请重新召唤", Text("AlertTip/Label"));
				Assert.NotNull(Find("LoadGameScenePanel/progressBar"));
				game.Do("wait 0.1");
				// A tenth of a second after the progress bar shows, scene 2 is loaded and the home
				// scene's Start object is gone.
				Assert.Equal(2, Engine.CurrentScene);
				Assert.Null(GameObject.Find("Start"));

				// Going back to the menu scene lands on MainPanel rather than the mode select
				// screen; its BackButton reaches that screen.
				LTUIInterface.instance.GotoMenuScene(false);
				game.Do("wait 0.5");
				Assert.Equal(1, Engine.CurrentScene);
				Assert.Null(Find("LoadGameScenePanel"));
				Assert.Equal("艾米熊", Text("MainPanel/labName"));
				game.Do("click UI Root/MainPanel/BackButton");
				Assert.NotNull(Find("SelectModelUI"));
			});
		}

		[Fact]
		public void DataController_equips_a_new_rider_pet_or_skin_as_it_comes_and_sells_the_boss_wars_ammunition_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// Only a rider or pet with a model goes on at once (the first rider ships with its model).
				ItemManager.instance.AddItem(931, 1);
				Assert.Equal(-1, RiderManager.instance.curRiderId);
				ItemManager.instance.AddItem(930, 1);
				Assert.Equal(930, RiderManager.instance.curRiderId);
				ItemManager.instance.AddItem(31, 1);
				Assert.Equal(-1, PetManager.SharedPetManager().m_OnBoatPetId);
				// A role's first skin is worn; a later one doesn't change it.
				ItemManager.instance.AddItem(911, 1);
				ItemManager.instance.AddItem(910, 1);
				Assert.Equal(1, RoleManager.instance.getRoleAttr(100).SelectedSkin);

				// In a run, the ammunition question pauses; unpaid, nothing is added and the run goes on.
				Master.GameState = GameState.Running;
				PortMgr.bossInf.OnPayByBossBuyBullet(0, true);
				Assert.Equal(0f, Time.timeScale);
				game.Do("click UI Root/NoticeBuyBulletUI/ConfirmButton");
				game.Do("wait 0.1");
				// The stub records one charge and leaves it unpaid, so no PLASTIC is added, and
				// closing restores time scale 1 and the running state.
				Assert.Equal(new[] { "12" }, AndroidStubs.PaymentJoy.Charges);
				Assert.Equal(0, Count((int)ItemID.PLASTIC));
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(GameState.Running, Master.GameState);
			});
		}
	}
}
