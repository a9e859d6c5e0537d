/*
 * Plays whole level-mode runs through the scripted Session, from the menu through the map, the
 * level details and the privilege panel into the run scene, then checks the HUD, results, stars
 * and rewards. EnterLevel and RunLevel carry most facts: the first boots, clears the earlier
 * levels and taps through to the level, and the second waits in half-second steps while the game
 * state is Start or Running. Skip taps past the intro panel, and the other helpers steer the
 * player, draw a card or run until death. The endless and event races enter from the endless menu
 * instead and read their running amount from the EndlessRun game data.
 */
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.LevelTests;
using static Tests.Ui;

namespace Tests
{
	/// <summary>
	/// The level-mode runs (scenes 3 and 4, Launcher/LevelScene.cs), entered from the map: the stage,
	/// the level's details, the privilege wheel's start; the boss war level; the endless races.
	/// </summary>
	public class LevelRunTests
	{
		/// <summary>The game started, the levels before `level` won, and that level entered from the map's stage.</summary>
		internal static Session EnterLevel(int level)
		{
			Session game = Boot();
			Clear(level - 1);
			// btnAdvance opens the map from the mode menu.
			game.Do("click UI Root/SelectModelUI/btnAdvance");
			// Each map page holds ten stages. Level 11 gives (10 / 10) + 1 = 2 and 10 % 10 = 0, so
			// LevelMap2/items0, and level 3 gives LevelMap1/items2.
			game.Do("send UI Root/LevelMap" + ((level - 1) / 10 + 1) + "/items" + ((level - 1) % 10) + " Execute");
			game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
			game.Do("send UI Root/PrivilegePanel onClickStartGame");
			return game;
		}

		/// <summary>Runs until the level ends (at most that long).</summary>
		internal static void RunLevel(Session game, float seconds)
		{
			// Stops as soon as the state leaves Start and Running, so callers assert which end
			// state was reached. The time cap is used up in half-second steps, for example 80
			// waits for 40 seconds.
			for (float t = 0; t < seconds && (Master.GameState == GameState.Start || Master.GameState == GameState.Running); t += 0.5f)
				game.Do("wait 0.5");
		}

		/// <summary>A won level's card draw (a card, its reward collected), then the result closed to the menu, whose start opens the map.</summary>
		static void DrawACardAndBackToTheMap(Session game)
		{
			// The 1.5-second wait lets the card view open after the win.
			game.Do("wait 1.5");
			game.Do("click UI Root/CardUI/mBtnStartGuidStep");
			game.Do("send UI Root/CardUI/cards0 OnClickCard");
			game.Do("wait 1");
			game.Do("send UI Root/LevelOverRewardUI OnCollect");
			game.Do("wait 2");
			game.Do("send UI Root/CardUI OnClose");
			Assert.Null(Find("CardUI"));
			// The result panel is closed after a 3-second wait, the same order LevelResultTests
			// uses for its OnClose.
			game.Do("wait 3");
			game.Do("send UI Root/ModelLevelResultPanel OnClose");
			game.Do("wait 1");
			// Scene 1 is where the result closes to, and its start button reopens the map.
			Assert.Equal(1, Engine.CurrentScene);
			game.Do("click UI Root/MainPanel/btnStartGame");
		}

		[Fact]
		public void A_level_from_the_map_spends_stamina_runs_its_kind_with_its_goal_on_the_HUD_and_ends_in_its_stars_the_cards_and_the_menu()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(3);
				// Entering spends 8 of the 40 stamina: 40 − 8 = 32.
				Assert.Equal(32, Count(ItemID.PHYSICAL));
				Assert.Equal(3, Engine.CurrentScene);
				Assert.Equal(LevelType.GetCoin, LevelModelManager.Instance.type);
				Skip(game);
				game.Do("wait 5");
				const string top = "ModelLevelGamePanel/mTopProgress/";
				Assert.Equal("[FFFFFF]第3关[-][E8EA35]收集金币[-]", Text(top + "rlTopInfo/labTarget"));
				Assert.Equal("收集金币 X个", Text("ModelLevelGamePanel/mProgress/labTarget"));
				// The progress label reads the round's coin counter over the goal of 10.
				Assert.Equal(GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND) + "/10", Text(top + "rlLeftInfo/labProgress"));

				int coins = Count(ItemID.COIN);
				RunLevel(game, 40);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				// The run ends with 30 points, although the goal label reads 10.
				Assert.Equal(30, (int)ModelLevelManager.instance.getPoint());
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				// Completion 50, first clear 500, stars 100 and 200, and the run's coins as the result counts them.
				game.Do("wait 0.5");
				// 50 + 500 + 100 + 200 = 850, plus the run's coins that the result's labCoin
				// shows, read after the half-second wait.
				Assert.Equal(coins + 850 + int.Parse(Text("ModelLevelResultPanel/labCoin")), Count(ItemID.COIN));
				Assert.Equal("ye_light_1", Sprite("ModelLevelResultPanel/starts2/spLogo"));
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(3));
				// Winning level 3 moves the open level to 3.
				Assert.Equal(3, Count(ItemID.CUR_OPEN_LEVEL_ID));

				DrawACardAndBackToTheMap(game);
				Assert.NotNull(Find("LevelMap1"));
				Assert.Empty(Exceptions);
			});
		}
	
		[Fact]
		public void A_collect_level_counts_what_its_goal_names_its_pickups_not_its_metres()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(2);
				Assert.Equal(LevelType.GetPickup, LevelModelManager.Instance.type);
				Skip(game);
				game.Do("wait 3");
				Assert.Equal(GameState.Running, Master.GameState);
				// The level road's pickups are its coins.
				int pickups = GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND);
				Assert.Equal(pickups + "/10", Text("ModelLevelGamePanel/mTopProgress/rlLeftInfo/labProgress"));
				RunLevel(game, 60);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				// The point and the round coin counter both end at 30, so this pickup level scores
				// its coin count.
				Assert.Equal(30, (int)ModelLevelManager.instance.getPoint());
				Assert.Equal(30, GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND));
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(2));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void A_level_to_beat_the_boss_counts_the_boss_stretches_got_through()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(10);
				Skip(game);
				game.Do("wait 3");
				// The boss level's progress label starts at 0 and counts times, not metres or
				// coins.
				Assert.Equal("0次", Text("ModelLevelGamePanel/mTopProgress/rlLeftInfo/labProgress"));
				RunLevel(game, 180);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(10));
				Assert.Empty(Exceptions);
			});
		}

		/// <summary>
		/// Waits half a second for the intro panel, then taps its skip button. Every run in this
		/// file calls it after entering, except the prop race on level 6.
		/// </summary>
		internal static void Skip(Session game)
		{
			game.Do("wait 0.5");
			game.Do("click UI Root/SkipCGPanel/SkipButton");
		}

		[Fact]
		public void The_runner_to_catch_runs_ahead_at_its_distance_and_caught_in_time_wins_three_stars()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(5);
				Skip(game);
				game.Do("wait 2");
				NPCControl runner = CharacterManager.Instance.npcs[0];
				// A positive gap means the runner is ahead on z. It is expected to be between 10
				// and 60.
				float gap = runner.trans.position.z - PlayerControl.Instance.trans.position.z;
				Assert.InRange(gap, 10, 60);
				// The distance label ends in 米. Once trimmed, its number must lie between 2 below
				// and 1 above the measured gap.
				Assert.InRange(int.Parse(Text("BearGameRunPanel/enenyDistance").TrimEnd('米')), gap - 2, gap + 1);
				// The catch level shows the timer row and no top target info.
				Assert.Null(Find("ModelLevelGamePanel/mTopProgress/rlTopInfo"));
				Assert.NotNull(Find("ModelLevelGamePanel/mProgress/rlTime"));
				RunLevel(game, 30);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(5));
				Assert.NotNull(Find("ModelLevelResultPanel"));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void The_prop_race_shows_its_racers_then_runs_them_beside_the_player_taking_buff_props_to_its_distance()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(6);
				game.Do("wait 2");
				// Without Skip, level 6 stays in Start while its racers are shown and is Running
				// six seconds in.
				Assert.Equal(GameState.Start, Master.GameState);
				game.Do("wait 4");
				Assert.Equal(GameState.Running, Master.GameState);
				NPCControl[] racers = CharacterManager.Instance.npcs;
				RunLevel(game, 50);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				// Both racers are expected beyond z = 800 when the level completes.
				Assert.True(racers[0].trans.position.z > 800 && racers[1].trans.position.z > 800);
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(6));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void A_time_level_held_to_its_time_offers_its_item_unpaid_before_the_result()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(4);
				Skip(game);
				game.Do("wait 5");
				Assert.Equal("倒计时", Text("ModelLevelGamePanel/mProgress/rlTime/labTimeType"));
				RunLevel(game, 70);
				Assert.Equal(60, (int)ModelLevelManager.instance.getPoint());
				// At 60 points the run is paused with the UIGameBuy offer up and no result panel
				// yet.
				Assert.Equal(GameState.Pause, Master.GameState);
				Assert.Null(Find("ModelLevelResultPanel"));
				game.Do("click UI Root/UIGameBuy/BuyButton");
				game.Do("wait 0.5");
				// The payment stub records one charge of 5, yet item 931 stays at 0, so the charge
				// grants nothing here.
				Assert.Equal(new[] { "5" }, AndroidStubs.PaymentJoy.Charges);
				Assert.Equal(0, Count(931));
				// Closing the offer lets the result open with three stars.
				game.Do("click UI Root/UIGameBuy/CloseButton");
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(4));
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void A_timed_distance_level_ends_at_its_time_limit_with_the_stars_of_its_distance()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(11);
				Skip(game);
				RunLevel(game, 100);
				// The level ends paused at its time limit rather than in LevelComplete. A distance
				// between 1200 and 1800 gives two stars.
				Assert.Equal(GameState.Pause, Master.GameState);
				Assert.InRange(DynamicData.RunDistance, 1200, 1800);
				Assert.Equal(2, ModelLevelCompleteManager.instance.GetStarNum(11));
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Empty(Exceptions);
			});
		}

		/// <summary>Past the runner to catch on the right lane, then back on the middle lane ahead of it.</summary>
		static void PassTheRunner(Session game)
		{
			// Moves to the right lane first. It then waits up to 100 half-seconds until the player
			// is 10 past the runner's z before swiping back left to the middle.
			game.Do("swipe right");
			NPCControl runner = CharacterManager.Instance.npcs[0];
			for (int i = 0; i < 100 && PlayerControl.Instance.trans.position.z < runner.trans.position.z + 10; i++)
				game.Do("wait 0.5");
			game.Do("swipe left");
		}

		[Fact]
		public void A_timed_level_run_out_ends_in_the_failure_result_whose_retry_goes_back_by_the_map()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(5);
				Skip(game);
				// With the runner passed rather than caught, the run goes on to the time limit,
				// which the assertions expect at 90 to 91 seconds.
				PassTheRunner(game);
				RunLevel(game, 100);
				Assert.Equal(GameState.Pause, Master.GameState);
				Assert.InRange(DynamicData.RunTime, 90, 91);
				Assert.Equal("result_lose", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Equal("再来一次", Text("ModelLevelResultPanel/m_labelButton"));
				Assert.Equal(0, ModelLevelCompleteManager.instance.GetStarNum(5));
				// EnterLevel(5) cleared levels 1 to 4, and the loss leaves the open level at 4.
				Assert.Equal(4, Count(ItemID.CUR_OPEN_LEVEL_ID));

				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				game.Do("wait 1");
				game.Do("click UI Root/MainPanel/btnStartGame");
				// items4 is level 5 on the first map page.
				game.Do("send UI Root/LevelMap1/items4 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				game.Do("send UI Root/PrivilegePanel onClickStartGame");
				Assert.Equal(3, Engine.CurrentScene);
				Assert.Equal(LevelType.CatchNPC, LevelModelManager.Instance.type);
				// A second entry spends another 8 stamina: 40 − 8 − 8 = 24.
				Assert.Equal(24, Count(ItemID.PHYSICAL));
				Assert.Empty(Exceptions);
			});
		}
	
		static int Amount
		{
			// Reads the race's running amount, with 0 passed as the default. Both the calls race
			// and the red envelope race use it.
			get { return GameDataManager.getVali(G_DataType.EndlessRun, 0); }
		}

		/// <summary>Runs until the player dies (the revive page up).</summary>
		static void RunToDeath(Session game)
		{
			// Runs for 60 seconds of the level, then waits 2 seconds for the revive page to come
			// up.
			RunLevel(game, 60);
			game.Do("wait 2");
		}

		[Fact]
		public void The_calls_race_counts_its_phone_fares_revives_free_twice_with_a_bonus_then_unpaid_and_ends_in_the_game_over_with_its_calls()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				game.Do("click UI Root/SelectModelUI/btnEndless");
				game.Do("click UI Root/ExcitingEventsUI/CallsButton");
				game.Do("click UI Root/UICalls/StartButton");
				Assert.Equal(2, Engine.CurrentScene);
				Skip(game);
				game.Do("wait 2");
				Assert.True(Find("BearGameRunPanel/m_sliderCalls").activeSelf);
				Assert.Equal("话费:0元", Text("BearGameRunPanel/m_labelEndless"));
				const string page = "PushPanelV3/";
				// Two free revives: the remaining count reads 5 and then 4, and each revive adds
				// the bonus shown on the page to the amount.
				for (int revive = 0; revive < 2; revive++)
				{
					RunToDeath(game);
					int amount = Amount;
					Assert.Equal("当前累计话费：", Text(page + "m_labeltitleInfo"));
					Assert.Equal(amount + "元", Text(page + "m_labeltitleNumber"));
					Assert.Equal(amount + "/100", Text(page + "m_labelProgress"));
					Assert.Equal("剩余次数：" + (5 - revive) + "次", Text(page + "m_labelResurrection"));
					Assert.Equal("继续抢", Text(page + "btnBuy/rlNormal/labNormal"));
					// The bonus is read before the click because the page closes on it.
					int bonus = int.Parse(Text(page + "m_labelNextMoney"));
					game.Do("click UI Root/PushPanelV3/btnBuy");
					game.Do("wait 1.5");
					Assert.Equal(GameState.Running, Master.GameState);
					// After the revive the amount equals the amount before plus the bonus.
					Assert.Equal(amount + bonus, Amount);
					Assert.Equal("话费:" + Amount + "元", Text("BearGameRunPanel/m_labelEndless"));
				}
				// Each run between the deaths picked up a phone fare (one every 100 m).
				int revived = Amount;
				RunToDeath(game);
				Assert.True(Amount > revived);
				// The third death shows a price of 5 in place of the free button. Clicking it
				// charges 5 through the stub, but the game stays paused.
				Assert.Equal("x5", Text(page + "btnBuy/rlPay1/labPrice1"));
				int calls = Amount;
				game.Do("click UI Root/PushPanelV3/btnBuy");
				Assert.Equal(new[] { "5" }, AndroidStubs.PaymentJoy.Charges);
				Assert.Equal(GameState.Pause, Master.GameState);
				game.Do("click UI Root/PushPanelV3/m_buttonClose");
				game.Do("wait 0.5");
				// Closing the page leads to the game over, which shows the amount from before the
				// paid click over 100.
				Assert.Equal(calls + "/100", Text("GameOverPanel/m_labelCalls"));
				Assert.Empty(Exceptions);
			});
		}

		/// <summary>
		/// The red envelope race from the all-stars, on the prop race's level 6 among its racers: the player
		/// goes for a red envelope, in a buff prop's place on a side lane past the rocks, and takes it.
		/// </summary>
		static int TakeARedEnvelope(Session game)
		{
			game.Do("click UI Root/SelectModelUI/btnEndless");
			game.Do("click UI Root/ExcitingEventsUI/AllStarButton");
			game.Do("click UI Root/AllStarUI/StartButton");
			Assert.Equal(3, Engine.CurrentScene);
			Assert.Equal(LevelType.BuffPropMatch, LevelModelManager.Instance.type);
			Skip(game);
			game.Do("wait 1");
			Assert.True(Find("BearGameRunPanel/m_objectRedPaper").activeSelf);
			Assert.Equal("红包:0元", Text("BearGameRunPanel/m_labelEndless"));
			BaseBuffProp envelope = null;
			// Waits up to 60 half-seconds, until a reward prop has been seen and the player has
			// passed z = 400. Each scan keeps the last reward prop it finds.
			for (int i = 0; i < 60 && (envelope == null || PlayerControl.Instance.trans.position.z < 400); i++)
			{
				game.Do("wait 0.5");
				foreach (BaseBuffProp prop in Object.FindObjectsOfType<BaseBuffProp>())
					if (prop.isReward)
						envelope = prop;
			}
			// A negative x means the envelope is on the left, so the swipe moves toward the
			// envelope's lane.
			game.Do(envelope.transform.position.x < 0 ? "swipe left" : "swipe right");
			// Allows up to 10 seconds for the amount to turn positive once the envelope is taken.
			for (int i = 0; i < 20 && Amount == 0; i++)
				game.Do("wait 0.5");
			Assert.True(Amount > 0);
			return Amount;
		}

		[Fact]
		public void The_red_envelope_race_from_the_all_stars_counts_its_envelopes_and_ranks_and_a_death_counts_down_to_the_levels_failure_with_them()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				int amount = TakeARedEnvelope(game);
				game.Do("wait 1.5");
				Assert.Equal("红包:" + amount + "元", Text("BearGameRunPanel/m_labelEndless"));
				Assert.Equal(amount + "元", Text("BearGameRunPanel/m_listRank3/labelMoney"));

				// Its lane's rock kills: the endless revive page counts down, then the level is lost with the envelopes.
				RunToDeath(game);
				const string page = "PushPanelV3/";
				Assert.Equal("当前累计红包：", Text(page + "m_labeltitleInfo"));
				Assert.Equal(amount + "元", Text(page + "m_labeltitleNumber"));
				Assert.EndsWith("秒", Text(page + "m_labelRedPaperDecrease"));
				// With no close button, the page can't be dismissed early and counts down instead.
				Assert.False(Find(page + "m_buttonClose") != null);
				// 11 seconds outlasts the countdown, after which the page is gone and the loss
				// result shows.
				game.Do("wait 11");
				Assert.Null(Find("PushPanelV3"));
				Assert.Equal("result_lose", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.True(Find("ModelLevelResultPanel/m_objectRed").activeSelf);
				// Item 2008 holds the envelope amount after the loss.
				Assert.Equal(amount, Count(2008));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void The_all_star_race_run_to_its_end_keeps_its_red_envelopes_and_writes_no_map_progress()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				TakeARedEnvelope(game);
				// Back on the middle lane, clear of the rocks, to the race's distance.
				game.Do(PlayerControl.Instance.trans.position.x < 0 ? "swipe right" : "swipe left");
				RunLevel(game, 60);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				// The win also credits item 2008 with the full amount.
				Assert.Equal(Amount, Count(2008));
				// The all-star race runs on level 6 but leaves no stars and no open level in the
				// map's progress.
				Assert.Equal(0, ModelLevelCompleteManager.instance.GetStarNum(6));
				Assert.Equal(0, Count(ItemID.CUR_OPEN_LEVEL_ID));
				Assert.Empty(Exceptions);
			});
		}
	
		[Fact]
		public void A_death_in_a_level_offers_the_revive_page_a_revive_runs_on_and_a_refusal_loses_the_level()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(3);
				// The role past level 1: no first-time guide holds the revive page.
				ItemManager.instance.UpgradeItemTo(ItemID.GIRL, 2);
				Skip(game);
				// Onto the left lane past its buff prop, into the obstacle road's rock.
				for (int i = 0; i < 30 && PlayerControl.Instance.trans.position.z < 250; i++)
					game.Do("wait 0.5");
				game.Do("swipe left");
				RunToDeath(game);
				Assert.Equal("继续比赛", Text("PushPanel/btnContinue/rlNormal/labNormal"));
				// On this coin level, the point saved for the level equals the round's coins at
				// the moment of death.
				Assert.Equal(GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND), GameDataManager.getVali(G_DataType.ModelLevelPoint));
				game.Do("click UI Root/PushPanel/btnContinue");
				game.Do("wait 1");
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.Null(Find("PushPanel"));
				// The revived run is not marked complete.
				Assert.False(LevelModelManager.Instance.isComplete);

				RunToDeath(game);
				// rlClose turns down a second revive and ends the level as lost.
				game.Do("click UI Root/PushPanel/rlClose");
				Assert.Equal("result_lose", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Equal("再来一次", Text("ModelLevelResultPanel/m_labelButton"));
				Assert.Equal(0, ModelLevelCompleteManager.instance.GetStarNum(3));
				// The ended level's result runs on the paused run: its chest opens to the card draw.
				game.Do("wait 2");
				Assert.NotNull(Find("CardUI"));
				Assert.Empty(Exceptions);
			});
		}
	
		static int Owned()
		{
			int owned = 0;
			// Sums item counts over five tags, so any grant of a role, rider, pet, skin or
			// equipment raises the total.
			foreach (string tag in new[] { "role", "rider", "pet", "skin", "equipment" })
				foreach (Item item in ItemManager.instance.getItemsByTag(tag))
					owned += item.Count;
			return owned;
		}

		[Fact]
		public void After_an_endless_run_the_game_over_leads_to_the_push_offer_which_unpaid_grants_nothing_and_closes_to_the_menu()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				// The role past level 1: no first-time guide holds the revive page.
				ItemManager.instance.UpgradeItemTo(ItemID.GIRL, 2);
				game.Do("click UI Root/SelectModelUI/btnAdvance");
				// EnterEndless on the first map page starts the endless run.
				game.Do("send UI Root/LevelMap1 EnterEndless");
				Skip(game);
				RunToDeath(game);
				game.Do("click UI Root/PushPanel/rlClose");
				game.Do("wait 1");
				// Closing the game over brings up the push offer checked next.
				game.Do("click UI Root/GameOverPanel/CloseButton");
				game.Do("wait 1");
				Assert.StartsWith("获得", Text("PushPanel/labMessage"));
				int owned = Owned();
				game.Do("click UI Root/PushPanel/btnBuy");
				game.Do("wait 1");
				// Buying makes exactly one charge through the stub, and the owned total stays the
				// same.
				Assert.Single(AndroidStubs.PaymentJoy.Charges);
				Assert.Equal(owned, Owned());
				game.Do("click UI Root/PushPanel/rlClose");
				game.Do("wait 1");
				// Closing the offer returns to scene 1.
				Assert.Equal(1, Engine.CurrentScene);
				Assert.Empty(Exceptions);
			});
		}
	
		[Fact]
		public void A_won_level_feeds_the_maps_task_card_and_the_map_drops_its_box_on_the_way_back()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(3);
				// The server's switch that lets boxes drop.
				ServerData.Dynamicparams["showDropBox"] = "1";
				Skip(game);
				RunLevel(game, 40);
				DrawACardAndBackToTheMap(game);
				game.Do("wait 1");
				// After the return, the map shows the task card button.
				Assert.NotNull(Find("LevelMap1/m_objectTaskCards(Clone)"));
				game.Do("send UI Root/LevelMap1 onClickTaskCards");
				// The first task's label is expected to end in 30, the coin count level 3's run
				// ended with.
				Assert.Equal("收集300金币==30", Text("TaskCardsUI/m_objectTaskItems0/Labeltask"));
				game.Do("send UI Root/TaskCardsUI onClickClose");
				game.Do("wait 1");

				Assert.NotNull(Find("LevelMap1/box"));
				game.Do("send UI Root/LevelMap1 OpenBox");
				int coins = Count(ItemID.Coin);
				// The label's first character is dropped before parsing, which leaves the number
				// of coins the box gives.
				int found = int.Parse(Text("DropBoxUI/labSingleNum").Substring(1));
				game.Do("send UI Root/DropBoxUI GetReward");
				// Getting the reward adds exactly that number of coins.
				Assert.Equal(coins + found, Count(ItemID.Coin));
				Assert.Empty(Exceptions);
			});
		}
	}
}
