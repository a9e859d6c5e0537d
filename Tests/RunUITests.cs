using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>
	/// The run's screens over the endless run (scene 2), from the home screen
	/// (RunTests.StartRun): the HUD's props and skills, the pause page, the revive page and the game
	/// over, the buys a run offers, the new player's tutorial and the story dialogue.
	/// </summary>
	public class RunUITests
	{
		const string Hud = "UI Root/BearGameRunPanel/";

		static bool Shown(string name)
		{
			GameObject panel = Panel(name);
			return panel != null && panel.activeSelf;
		}

		[Fact]
		public void The_props_come_from_their_items_the_privilege_count_or_diamonds_and_with_none_left_the_buy_prompt_asks_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(3);
				ItemManager.instance.AddItem(ItemID.MAGNET, 1);
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				Privilege privilege = PrivilegeManage.instance.getPrivilegeAward();
				privilege.shildNum = 1;
				PrivilegeManage.instance.setPrivilegeAward(privilege);
				game.Do("wait 5");
				Assert.Equal("1", GameRunUI.instance.magnetNum.text);
				Assert.Equal("1", GameRunUI.instance.shieldNum.text);

				game.Do("click " + Hud + "rlProps/MagnetButton");
				Assert.True(PlayerControl.Instance.character.isMagnet);
				Assert.Equal(0, Count(ItemID.MAGNET));
				Assert.Equal("0", GameRunUI.instance.magnetNum.text);

				game.Do("click " + Hud + "rlProps/ShieldButton");
				Assert.True(PlayerControl.Instance.character.isShield);
				Assert.Equal(0, PrivilegeManage.instance.getPrivilegeAward().shildNum);

				// No double coins: 20 diamonds buy four, and one is used.
				game.Do("click " + Hud + "rlProps/DoubleCoinButton");
				Assert.True(LTUIInterface.instance.mInf.isDoubleCoin());
				Assert.Equal(0, Count(ItemID.DIAMOND));
				Assert.Equal(3, Count(ItemID.DOUBLE_COIN));
				Assert.Equal("3", GameRunUI.instance.doublecoinNum.text);

				// Nothing left to pay with: the diamond offer, which the billing answers unpaid.
				game.Do("click " + Hud + "rlProps/MagnetButton");
				Assert.True(Shown(BuyDiamondUI.Name));
				game.Do("click UI Root/BuyDiamondUI/BuyButton");
				game.Do("wait 0.5");
				Assert.Single(PaymentJoy.Charges);
				Assert.False(Shown(BuyDiamondUI.Name));
				Assert.Equal(0, Count(ItemID.DIAMOND));
				Assert.Equal(0, Count(ItemID.MAGNET));
				Assert.Equal(GameState.Running, Master.GameState);

				// A random mission's prop: the one shown flies to its button and is added.
				GameRunUI.instance.ShowRandomMissionAward(RandomMissionType.PropItem);
				ItemID shown = System.Array.Find(new[] { ItemID.MAGNET, ItemID.SHIELD, ItemID.SHARK }, id => ItemManager.instance.GetItem(id).spriteName == GameRunUI.instance.propItemSprite.spriteName);
				game.Do("wait 3");
				Assert.Equal(1, Count(shown));
				Assert.Equal(0, Count(ItemID.DIAMOND));

				// A prop priced in coins is paid in coins.
				ItemManager.instance.GetItem(ItemID.DOUBLE_COIN).price = 2;
				ItemManager.instance.UseItem(ItemID.DOUBLE_COIN, 3);
				ItemManager.instance.AddItem(ItemID.COIN, 1000);
				ItemManager.instance.AddItem(ItemID.DIAMOND, 1000);
				int coins = Count(ItemID.COIN);
				game.Do("click " + Hud + "rlProps/DoubleCoinButton");
				Assert.Equal(coins - 1000, Count(ItemID.COIN));
				Assert.Equal(1000, Count(ItemID.DIAMOND));
			});
		}

		[Fact]
		public void The_mount_and_equipment_skills_work_and_show_their_cooldowns()
		{
			Isolated.Run(() =>
			{
				// The first mount and the role's own equipment, got before the run's scene is built.
				Session game = RunTests.StartRun(3);
				ItemManager.instance.AddItem(930, 1);
				RiderManager.instance.curRiderId = 930;
				ItemManager.instance.AddItem(850, 1);
				game.Do("wait 5");

				game.Do("click " + Hud + "m_buttonRiderSkill");
				Assert.True(PlayerControl.Instance.character.isRide);
				Assert.True(GameRunUI.instance.m_spriteRiderSkill.fillAmount > 0.9f);
				game.Do("wait 3");
				Assert.InRange(GameRunUI.instance.m_spriteRiderSkill.fillAmount, 0.5f, 0.95f);
				game.Do("click " + Hud + "m_buttonRiderSkill");
				Assert.Equal("冷却中，暂时无法使用！", Text("AlertTip/Label"));
				game.Do("wait 3");
				Assert.False(PlayerControl.Instance.character.isRide);

				game.Do("click " + Hud + "m_buttonEquipmentSkill");
				Assert.True(GameRunUI.instance.m_spriteEquipmentSkill.fillAmount > 0.9f);
			});
		}

		[Fact]
		public void The_pause_page_shows_the_run_so_far_then_resumes_it_or_goes_back_to_the_menu()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(3);
				game.Do("wait 5");
				RunTests.RunTo(game, 192);
				GameRunUI.instance.ShowRandomMissionAward(RandomMissionType.TresureBox);
				game.Do("click " + Hud + "PauseButton");
				Assert.Equal(GameState.Pause, Master.GameState);
				PauseUI pause = Panel("GamePausePanel").GetComponent<PauseUI>();
				Assert.Equal("3", pause.currentCoin.text);
				Assert.Equal("1", pause.currentDebris.text);
				Assert.Matches("^00:00:0[89]$", pause.currentTimes.text);
				float z = PlayerControl.Instance.trans.position.z;
				game.Do("wait 1");
				Assert.Equal(z, PlayerControl.Instance.trans.position.z);

				game.Do("click UI Root/GamePausePanel/ContinueButton");
				Assert.False(Shown("GamePausePanel"));
				game.Do("wait 0.5");
				Assert.True(PlayerControl.Instance.trans.position.z > z + 5);

				game.Do("click " + Hud + "PauseButton");
				game.Do("click UI Root/GamePausePanel/MenuButton");
				game.Do("click UI Root/BackMainPanel/SureButton");
				game.Do("wait 2");
				Assert.Equal(1, Application.loadedLevel);
				Assert.False(Shown("GamePausePanel"));
				Assert.True(Shown("MainPanel"));
				Assert.Equal(1f, Time.timeScale);
			});
		}

		// Runs into what kills the one-heart player at z (the rock on the left lane at 245, the old
		// boat's bombs on the middle lane at 395 and 695) and waits for the revive page.
		static void RunToDeath(Session game, float z)
		{
			RunTests.RunTo(game, z - 5);
			game.Do("wait 2");
			Assert.Equal(GameState.Pause, Master.GameState);
			Assert.True(Shown(PushUI.Name));
		}

		// The revive button's text and price.
		static PushUIPayInfo Revive
		{
			get { return Panel(PushUI.Name).GetComponent<PushUI>().mUI.mBottom.mPay; }
		}

		[Fact]
		public void A_death_opens_the_revive_page_whose_free_VIP_and_diamond_revives_each_resume_the_run()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(1);
				game.Do("wait 5");
				game.Do("swipe left");
				RunToDeath(game, 245);
				Assert.Equal("继续比赛", Revive.labNormal.text);
				// The first death's page guides the player (role 100 at level 1): its close holds.
				game.Do("click UI Root/PushPanel/rlClose");
				Assert.True(Shown(PushUI.Name));
				game.Do("click UI Root/PushPanel/btnContinue");
				Assert.False(Shown(PushUI.Name));
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Equal(1, Healthy.instance.HealthyValue);
				Assert.Equal("blood_light", GameRunUI.instance.spBloods[0].spriteName);

				// The second free revive was had before: a VIP's revive of the day.
				PlayerUtils.Save("free_resurrect_count", 2);
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, 1);
				RunToDeath(game, 395);
				Assert.Equal("VIP继续比赛", Revive.labNormal.text);
				game.Do("click UI Root/PushPanel/btnContinue");
				Assert.Equal(GameState.Running, Master.GameState);

				// Then diamonds: 5 for the first revive paid for.
				ItemManager.instance.AddItem(ItemID.DIAMOND, 5);
				RunToDeath(game, 695);
				Assert.Equal("x5", Revive.labPrice1.text);
				game.Do("click UI Root/PushPanel/btnContinue");
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Equal(0, Count(ItemID.DIAMOND));
				game.Do("wait 1");
				Assert.True(PlayerControl.Instance.trans.position.z > 700);
			});
		}

		[Fact]
		public void Without_a_revive_the_game_over_counts_the_run_up_raises_the_player_level_keeps_the_coins_and_goes_back_to_the_menu()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(1);
				PlayerUtils.Save("free_resurrect_count", 2);
				PlayerLevelManager.Instance.ExpUp(60, null);
				int coins = Count(ItemID.COIN);
				game.Do("wait 5");
				// The three coins on the middle lane, not the shield after them.
				RunTests.RunTo(game, 181);
				game.Do("swipe left");
				RunToDeath(game, 245);
				Assert.Equal("立即复活", Revive.labNormal.text);

				// No diamonds: the revive asks to buy 70, unpaid; the page stays.
				game.Do("click UI Root/PushPanel/btnContinue");
				game.Do("wait 0.5");
				Assert.Single(PaymentJoy.Charges);
				Assert.True(Shown(PushUI.Name));
				Assert.Equal(GameState.Pause, Master.GameState);

				game.Do("click UI Root/PushPanel/rlClose");
				Assert.False(Shown("BearGameRunPanel"));
				GameOverUI over = Panel("GameOverPanel").GetComponent<GameOverUI>();
				int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
				game.Do("wait 2");
				Assert.Equal("3", over.labCoin.text);
				Assert.Equal(score.ToString(), over.labScore.text);

				game.Do("click UI Root/GameOverPanel/CloseButton");
				Assert.Equal(1, PlayerLevelManager.Instance.Level);
				Assert.Equal("1", Panel("PlayerLevelUPUI").GetComponent<PlayerLevelUPUI>().mUI.labLevel.text);
				Assert.Equal(coins, Count(ItemID.COIN));
				game.Do("click UI Root/PlayerLevelUPUI/btnContinue");
				Assert.Equal(coins + 3, Count(ItemID.COIN));
				Assert.False(Shown("GameOverPanel"));

				// The offer after a run; closing it goes back to the menu.
				game.Do("click UI Root/PushPanel/rlClose");
				game.Do("wait 2");
				Assert.Equal(1, Application.loadedLevel);
				Assert.True(Shown("MainPanel"));
			});
		}

		[Fact]
		public void A_world_tour_s_game_over_lists_the_country_s_cards_collected()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(1);
				PlayerUtils.Save("free_resurrect_count", 2);
				game.Do("wait 5");
				game.Do("swipe left");
				RunToDeath(game, 245);
				// The tour of Egypt (2002), with three of its cards picked up and no box.
				GameDataManager.setVal(G_DataType.CurEndlessType, (int)GameLevelType.ENDLESS_OTHER);
				CallsManager.instance.setCountryID(2002);
				GameDataManager.setVal(G_DataType.JumpCallsNumber, 3);
				// The revive asked for (unpaid) ends the first death's guide; the refusal ends the run.
				game.Do("click UI Root/PushPanel/btnContinue");
				game.Do("wait 0.5");
				game.Do("click UI Root/PushPanel/rlClose");
				game.Do("wait 0.5");
				GameOverUI over = Panel("GameOverPanel").GetComponent<GameOverUI>();
				Assert.Equal(ItemManager.instance.GetItem(2002).name + "X3", over.itemNumLabel[1].text);
			});
		}

		[Fact]
		public void The_in_run_offers_of_equipment_the_relay_and_an_upgrade_charge_unpaid_and_a_paid_relay_takes_the_run_over()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(1);
				game.Do("wait 5");

				// The role's own equipment, not owned yet: its skill button offers it.
				game.Do("click " + Hud + "m_buttonEquipmentSkill");
				Assert.Equal(GameState.Pause, Master.GameState);
				Assert.True(Shown(UILockEquipmentAlertView.c_name));
				game.Do("click UI Root/LockEquipmentAlertView/BuyButton");
				game.Do("wait 0.5");
				Assert.Single(PaymentJoy.Charges);
				Assert.Equal(0, Count(850));
				game.Do("click UI Root/LockEquipmentAlertView/CloseButton");
				Assert.False(Shown(UILockEquipmentAlertView.c_name));
				Assert.Equal(GameState.Running, Master.GameState);

				// The relay's role is not owned: the offer, then the run goes on with the same role.
				game.Do("click " + Hud + "m_buttonBuyRole");
				Assert.Equal(GameState.Pause, Master.GameState);
				Assert.Equal("立即接力", UIGameBuyRole.s_instance.m_labelButtonGet.text);
				game.Do("click UI Root/UIGameBuyRole/BuyButton");
				game.Do("wait 0.5");
				Assert.Equal(2, PaymentJoy.Charges.Count);
				game.Do("click UI Root/UIGameBuyRole/CloseButton");
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Equal(100, RoleManager.instance.curRoleID);

				// On the revive page, the role's upgrade.
				game.Do("swipe left");
				RunToDeath(game, 245);
				game.Do("click UI Root/PushPanel/btnBuy");
				Assert.True(Shown("UpgradeGaming"));
				game.Do("click UI Root/UpgradeGaming/rlPay/UpgradeButton");
				game.Do("wait 0.5");
				Assert.Equal(3, PaymentJoy.Charges.Count);
				Assert.Equal(1, Level(100));
				game.Do("click UI Root/UpgradeGaming/traClose");
				Assert.False(Shown("UpgradeGaming"));
				Assert.Equal(GameState.Pause, Master.GameState);
				game.Do("click UI Root/PushPanel/btnContinue");
				Assert.Equal(GameState.Running, Master.GameState);

				// Paid, the relay's role is bought and takes the run over.
				game.Do("wait 2");
				PaymentJoy.PaidByTest = true;
				game.Do("click " + Hud + "m_buttonBuyRole");
				game.Do("click UI Root/UIGameBuyRole/BuyButton");
				Assert.False(Shown("UIGameBuyRole"));
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Equal(101, RoleManager.instance.curRoleID);
				Assert.Equal("role_100", GameRunUI.instance.m_spriteRole.spriteName);
			});
		}

		[Fact]
		public void In_the_red_envelope_race_the_bombs_are_used_then_offered_unpaid()
		{
			Isolated.Run(() =>
			{
				// The race's start: its endless type and the level it runs as.
				Session game = RunTests.StartRun(3);
				GameDataManager.setVal(G_DataType.ENDLESS_GAME, 2);
				ModelLevelManager.instance.CurLevelID = 1;
				game.Do("wait 5");
				Assert.Equal(5, Count(808));
				for (int i = 0; i < 5; i++)
					game.Do("click " + Hud + "m_objectRedPaper");
				Assert.Equal("X0", GameRunUI.instance.m_labelRedPaper.text);
				Assert.Equal(GameState.Running, Master.GameState);

				game.Do("click " + Hud + "m_objectRedPaper");
				Assert.Equal(GameState.Pause, Master.GameState);
				game.Do("click UI Root/GamePropUI/OKButton");
				game.Do("wait 0.5");
				Assert.Single(PaymentJoy.Charges);
				Assert.True(Shown(UIGameProp.c_name));
				game.Do("click UI Root/GamePropUI/CloseButton");
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Equal(0, Count(808));
			});
		}

		[Fact]
		public void The_map_s_first_speech_runs_its_lines_on_their_timers_holds_the_map_until_it_ends_and_is_not_said_again()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				game.Do("wait 0.5");
				UISpeak speak = Panel("UISpeak").GetComponent<UISpeak>();
				Assert.Equal("艾米熊", speak.m_labelHeadName.text);
				Assert.Equal("欢迎来到划船大赛！", speak.m_labelMessage.text);
				// A line that may not be broken waits for its timer, and the map for the speech.
				game.Do("click UI Root/UISpeak");
				Assert.Equal("欢迎来到划船大赛！", speak.m_labelMessage.text);
				game.Do("send UI Root/LevelMap1 EnterEndless");
				Assert.False(Shown("LoadGameScenePanel"));

				game.Do("wait 3");
				Assert.Equal("点开始，去地图上闯关吧。", speak.m_labelMessage.text);
				game.Do("wait 3");
				Assert.False(Shown("UISpeak"));

				UIMapManager.instance.Hide(false);
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				Assert.False(Shown("UISpeak"));
				game.Do("send UI Root/LevelMap1 EnterEndless");
				Assert.True(Shown("LoadGameScenePanel"));
			});
		}

		[Fact]
		public void The_new_player_s_level_stops_the_run_at_each_move_s_hint_until_the_swipe()
		{
			Isolated.Run(() =>
			{
				Session game = LevelRunTests.EnterLevel(1);
				LevelRunTests.Skip(game);
				TutorialUI hints = Panel("TutorialPanel").GetComponent<TutorialUI>();
				GameObject[] panels = { hints.leftPanel, hints.rightPanel, hints.upPanel, hints.downPanel };
				string[] swipes = { "left", "right", "up", "down" };
				for (int i = 0; i < 4; i++)
				{
					for (int t = 0; t < 40 && !panels[i].activeSelf; t++)
						game.Do("wait 0.1");
					float z = PlayerControl.Instance.trans.position.z;
					game.Do("wait 1");
					Assert.True(PlayerControl.Instance.trans.position.z < z + 2);
					game.Do("swipe " + swipes[i]);
					Assert.False(panels[i].activeSelf);
				}
				game.Do("wait 1");
				Assert.False(TutorialManager.instance.isTutorial);
				Assert.True(PlayerControl.Instance.trans.position.z > 170);
			});
		}
	}
}
