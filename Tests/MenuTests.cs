/*
 * Walks the home screen's secondary screens end to end, each test in its own Isolated.Run, using
 * Session.Do commands and then checking labels, item counts and saved keys. Payments go through
 * AndroidStubs.PaymentJoy: Charges records every charge id requested, and nothing is granted
 * unless PaidByTest is set. The tests therefore read Charges to see what was asked for and item
 * counts to see what was granted. SDK requests are checked through AldeniaSDK.Calls. RoleScreen
 * and the first-day reward click bring a fresh start to the screens under test.
 */
using System;
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The home screen's other screens: the shop, tasks, the daily rewards, rank and nickname, the events, the exchanges and the player level.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Joins the recorded charge ids with commas, in order, so "1,4" means charge 1 and then
		/// charge 4.
		/// </summary>
		static string Charges() { return string.Join(",", AndroidStubs.PaymentJoy.Charges); }

		/// <summary>The role screen, as a later start from the home screen reaches it (the stage's camera turns to it).</summary>
		static Session RoleScreen()
		{
			Session game = Session.Start();
			game.Do("click UI Root/SevenDayReward/SureButton");
			PlayerUtils.Save("clickTimes_SelectModelUI", 1);
			game.Do("click UI Root/SelectModelUI/btnAdvance");
			game.Do("wait 3");
			return game;
		}

		[Fact]
		public void The_shop_pages_its_table_buys_with_coins_or_diamonds_and_a_paid_coin_pack_plays_the_coin_animation()
		{
			Isolated.Run(() =>
			{
				Session game = RoleScreen();
				game.Do("click UI Root/MainPanel/ShopButton");
				const string goods = "UI Root/StorePanel/DragPanel/goods/";
				Assert.Equal("钻石x20", Text("StorePanel/DragPanel/goods/good1/labName"));
				Assert.Equal("5元", Text("StorePanel/DragPanel/goods/good1/labPrice"));
				Assert.Equal("1000", Text("StorePanel/DragPanel/goods/good6/labPrice"));
				// Seven goods, six a page: the next page lies two columns (620) to the left.
				game.Do("click UI Root/StorePanel/nextButton");
				game.Do("wait 1");
				// The table lies one page, -620 on x, to the left after the tap.
				Assert.Equal(-620f, Find("StorePanel/DragPanel").transform.localPosition.x);

				// A magnet for 1000 coins: with 500 the coins are bought first (unpaid: nothing), with 1500 it is bought.
				game.Do("click " + goods + "good6/BuyButton");
				// Short of coins, the buy asks for charge 1 instead, and no magnet is given.
				Assert.Equal("1", Charges());
				Assert.Equal(0, Count((int)ItemID.MAGNET));
				// The 500 held plus 1000 makes 1500; the magnet costs 1000 and leaves 500.
				ItemManager.instance.AddItem(ItemID.COIN, 1000);
				game.Do("click " + goods + "good6/BuyButton");
				Assert.Equal(1, Count((int)ItemID.MAGNET));
				Assert.Equal(500, Count((int)ItemID.COIN));
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				// 20 diamonds buy the shield and leave none.
				game.Do("click " + goods + "good7/BuyButton");
				Assert.Equal(1, Count((int)ItemID.SHIELD));
				Assert.Equal(0, Count((int)ItemID.DIAMOND));
				// Diamonds for money, unpaid: nothing.
				game.Do("click " + goods + "good1/BuyButton");
				// Charge 4 is appended to the charge list.
				Assert.Equal("1,4", Charges());
				Assert.Equal(0, Count((int)ItemID.DIAMOND));

				// A coin pack paid for (the test's own call): its coins, then the coin animation adds 50000
				// more, the shop held open until it ends.
				AndroidStubs.PaymentJoy.PaidByTest = true;
				game.Do("click " + goods + "good4/BuyButton");
				// The coin animation object is showing while the animation plays.
				Assert.True(Find("StorePanel/doubleCoinObj").activeSelf);
				game.Do("click UI Root/StorePanel/CloseButton");
				// A close during the animation leaves the shop open.
				Assert.NotNull(Find("StorePanel"));
				game.Do("wait 7");
				// The 500 plus the pack's own coins plus the 50000 from the animation make 60500,
				// so the pack itself gives 10000.
				Assert.Equal(60500, Count((int)ItemID.COIN));
				Assert.Equal("60500", Text("StorePanel/currency/labelCoin"));
				Assert.Null(Find("StorePanel/doubleCoinObj"));
				game.Do("click UI Root/StorePanel/CloseButton");
				Assert.Null(Find("StorePanel"));
			});
		}

		[Fact]
		public void The_task_tabs_list_claimable_tasks_first_and_a_claim_grants_once()
		{
			Isolated.Run(() =>
			{
				Session game = RoleScreen();
				game.Do("click UI Root/MainPanel/TaskButton");
				// The first row of the task list; the clone name is the same for every row, so
				// Text reads the first.
				const string row = "BearTaskPanel/list/itemParent/item(Clone)/";
				Assert.Equal("完成1局比赛", Text(row + "awardNeed"));
				// The first main task is not yet reached.
				Assert.Equal("未达成", Text(row + "gotBtn/labBtn"));

				// Five jumps complete the second daily task: the banner tells it, and its tab lists it first.
				for (int i = 0; i < 5; i++)
					TaskManager.instance.onTaskProgress(TaskType.kitty_action, 1, 1);
				Assert.Equal("今日跳跃5次 已完成", Text("TaskNoticeUI/sliderAnima/labMessage"));
				game.Do("click UI Root/BearTaskPanel/DailyTab");
				Transform rows = Find("BearTaskPanel/list/itemParent").transform;
				// The completed task moves ahead of the unfinished one.
				Assert.Equal("今日跳跃5次", rows.GetChild(0).Find("awardNeed").GetComponent<UILabel>().text);
				Assert.Equal("今日完成3局比赛", rows.GetChild(1).Find("awardNeed").GetComponent<UILabel>().text);
				Assert.Equal("领 取", Text(row + "gotBtn/labBtn"));
				game.Do("click UI Root/" + row + "gotBtn");
				// The claim grants one shield and shows a tip.
				Assert.Equal(1, Count((int)ItemID.SHIELD));
				Assert.Equal("获得护盾x1", Text("AlertTip/Label"));
				// Claimed, it goes last with its button off; asked again, it gives nothing.
				Transform claimed = rows.GetChild(1);
				Assert.Equal("已领取", claimed.Find("gotBtn/labBtn").GetComponent<UILabel>().text);
				Assert.False(claimed.Find("gotBtn").GetComponent<BoxCollider>().enabled);
				// Claiming the same task again by direct call gives no second shield.
				TaskManager.instance.getTaskAward(TaskManager.instance.curDailyTaskList[1]);
				Assert.Equal(1, Count((int)ItemID.SHIELD));

				// A claimed main task moves the main line on.
				TaskManager.instance.onTaskProgress(TaskType.palyGameTime, 0, 1);
				game.Do("click UI Root/BearTaskPanel/MainTab");
				game.Do("click UI Root/" + row + "gotBtn");
				// Claiming it gives 1000 coins and shows the next main task in that row.
				Assert.Equal(1000, Count((int)ItemID.COIN));
				Assert.Equal("跳跃10次", Text(row + "awardNeed"));
				game.Do("click UI Root/BearTaskPanel/AchieveTab");
				Assert.Equal("复活5次", Text(row + "awardNeed"));
				game.Do("click UI Root/BearTaskPanel/CloseButton");
				Assert.Null(Find("BearTaskPanel"));
			});
		}

		[Fact]
		public void The_fourth_days_reward_is_taken_once_and_the_balloon_packages_free_step_comes_before_its_paid_one()
		{
			// Both runs share this folder, so the second start sees what the first one saved.
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				// Three days taken, the last yesterday: today is the fourth.
				PlayerPrefs.SetString("loginDay", MD5Code.Encode(DateTime.Now.AddDays(-1).Day + "_3_1"));
				Session game = Session.Start();
				// The arrow marks the fourth item, items3, and no arrow exists on the fifth.
				Assert.True(Find("SevenDayReward/items3/arrow").activeSelf);
				Assert.False(Find("SevenDayReward/items4/arrow"));
				game.Do("click UI Root/SevenDayReward/SureButton");
				// Confirming grants 3 double coins.
				Assert.Equal(3, Count((int)ItemID.DOUBLE_COIN));
				Assert.Equal("获得3双倍金币", Text("AlertTip/Label"));
			}, dir);
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// On the same day the reward is not offered again, and the 3 double coins remain.
				Assert.Null(Find("SevenDayReward"));
				Assert.Equal(3, Count((int)ItemID.DOUBLE_COIN));

				// The map's online reward offers the balloon package once three passes are held.
				ItemManager.instance.AddItem(ItemID.PassCard, 3);
				UIMapManager.instance.ShowMap();
				// The wait lets the map's online reward come up before it is sent OnGetReward.
				game.Do("wait 7");
				game.Do("send UI Root/LevelMap1/OnlineReward OnGetReward");
				Assert.Equal("免费领取", Text("BallonPackageUI/GetButton/m_labelButton"));
				game.Do("click UI Root/BallonPackageUI/GetButton");
				Assert.Equal(1000, Count((int)ItemID.COIN));
				// The free step gives 1000 coins and 2 double coins, raising 3 to 5.
				Assert.Equal(5, Count((int)ItemID.DOUBLE_COIN));
				Assert.Equal("秒抢礼包", Text("BallonPackageUI/GetButton/m_labelButton"));
				Assert.Equal("钻石X20", Text("BallonPackageUI/m_listBallonRewardItem1/m_labelNameAndNumber"));
				// The paid step, unpaid: nothing, and the step stays.
				game.Do("click UI Root/BallonPackageUI/GetButton");
				// The paid step asks for charge 16.
				Assert.Equal("16", Charges());
				Assert.Equal(1000, Count((int)ItemID.COIN));
				Assert.Equal(0, Count((int)ItemID.DIAMOND));
				Assert.Equal("秒抢礼包", Text("BallonPackageUI/GetButton/m_labelButton"));
			}, dir);
		}

		[Fact]
		public void The_leaderboards_first_showing_asks_a_nickname_which_the_sdk_refuses_and_an_empty_one_is_refused_first()
		{
			// The environment variable is set outside the run, and Run clears it when it ends.
			Isolated.Network();
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				// Records 1234 as the player's best score, which the board shows later.
				RankManager.instance.HandlePlayerScoreOnGameOver(1234);
				// As the game over screen's rank button does.
				SDKManager.instance.sdkInstance.ShowRank("RankPanel");
				game.Do("wait 0.1");
				game.Do("click UI Root/UpdateNicknamePanel/ConfirmButton");
				// An empty nickname is refused with a tip before the SDK is called.
				Assert.Equal("昵称不能为空", Text("AlertTip/Label"));
				game.Do("type UI Root/UpdateNicknamePanel/Input 小熊");
				game.Do("click UI Root/UpdateNicknamePanel/ConfirmButton");
				Assert.Contains("UpdateNickName 小熊", AldeniaSDK.Calls);
				// The SDK is asked with the typed name, but the panel stays open.
				Assert.NotNull(Find("UpdateNicknamePanel"));
				// Closed, the board is asked for: none (no server), the player's own best score.
				game.Do("click UI Root/UpdateNicknamePanel/CloseButton");
				Assert.Null(Find("UpdateNicknamePanel"));
				Assert.Equal("1234", Text("RankPanel/scoreLabel"));
				// Without a server the board's list stays empty.
				Assert.Equal(0, Find("RankPanel/DragPanel/grid").transform.childCount);
				game.Do("click UI Root/RankPanel/rewardBtn");
				// The reward button asks the SDK for the daily rank.
				Assert.Contains("openOldRank  dailyRank", AldeniaSDK.Calls);
				game.Do("click UI Root/RankPanel/CloseButton");
				Assert.Null(Find("RankPanel"));
			});
		}

		[Fact]
		public void The_events_world_tour_counts_the_cards_and_sells_its_race_the_calls_race_starts_a_run()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				// The endless button opens the events screen.
				game.Do("click UI Root/SelectModelUI/btnEndless");
				game.Do("click UI Root/ExcitingEventsUI/WorldTourButton");
				Assert.Equal("怀旧之旅", Text("WorldTourUI/m_labelName"));
				Assert.Equal("X20", Text("WorldTourUI/m_labelMoney"));
				ItemManager.instance.AddItem(2003, 2);
				// Two of item 2003 show against a need of 6 on the third country.
				Assert.Equal("2/6", Text("WorldTourUI/m_listCountyNumber3"));
				// 20 diamonds, none held: the diamonds are bought instead (unpaid: nothing).
				game.Do("click UI Root/WorldTourUI/GameButton");
				// Holding no diamonds, the race asks for charge 5 and the tour screen stays open.
				Assert.Equal("5", Charges());
				Assert.NotNull(Find("WorldTourUI"));
				game.Do("click UI Root/WorldTourUI/CloseButton");
				game.Do("wait 1");
				Assert.Null(Find("WorldTourUI"));

				// A tour priced in money is bought, never taken from the inventory: unpaid, no race.
				ServerData.Dynamicparams["country_invitation"] = "2";
				// The server parameter switches the tour to another one when the screen is opened
				// again.
				game.Do("click UI Root/ExcitingEventsUI/WorldTourButton");
				Assert.Equal("埃及之旅", Text("WorldTourUI/m_labelName"));
				game.Do("click UI Root/WorldTourUI/GameButton");
				Assert.Equal("5,70", Charges());
				Assert.NotNull(Find("WorldTourUI"));
				// Charge 70 is requested, and item 2002 is not granted.
				Assert.Equal(0, Count(2002));
				UIManager.instance.HidePanel("WorldTourUI");

				ExcitingEventsUI.Show(ExcitEnterFrom.NONE);
				game.Do("click UI Root/ExcitingEventsUI/CallsButton");
				game.Do("click UI Root/UICalls/StartButton");
				// The calls race picks country 2007, and 0.1 seconds later scene 2 is loaded.
				Assert.Equal(2007, CallsManager.instance.getCountryID());
				game.Do("wait 0.1");
				Assert.Equal(2, Engine.CurrentScene);
			});
		}

		[Fact]
		public void A_speech_with_a_guide_invites_to_the_world_tour_whose_diamond_race_starts_a_run()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				// The friendship value 1 has a speech with the world tour's invite.
				ItemManager.instance.AddItem(ItemID.ITEMID_MONEY, 1);
				UIMapManager.instance.ShowMap();
				// The wait lets the map's story guide appear.
				game.Do("wait 5");
				game.Do("click UI Root/StoryGuidUI/rlMask");
				Assert.Equal("重走世界尽头开始了，快来参加吧！", Text("StoryGuidUI/rlInfo/labMessage"));
				// Accepting closes the guide and opens the world tour.
				game.Do("click UI Root/StoryGuidUI/rlInfo/AcceptButton");
				Assert.Null(Find("StoryGuidUI"));
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				game.Do("click UI Root/WorldTourUI/GameButton");
				// The diamond race spends all 20 diamonds, picks country 2000 and loads scene 2.
				Assert.Equal(0, Count((int)ItemID.DIAMOND));
				Assert.Equal(2000, CallsManager.instance.getCountryID());
				game.Do("wait 0.1");
				Assert.Equal(2, Engine.CurrentScene);
			});
		}

		[Fact]
		public void The_fragment_exchange_trades_ten_fragments_and_refuses_a_trade_short_of_them_the_toy_exchange_shows_the_cards()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				// 12 fragments of item 1040 are enough for one trade of 10.
				ItemManager.instance.AddItem(1040, 12);
				ItemManager.instance.AddItem(ItemID.TOY_2, 2);
				// As the game over screen's exchange button does.
				UIManager.instance.ShowPanel("ExchangePanel", 2000);
				Assert.Equal("12/10", Text("ExchangePanel/scrollView/items0/Text/numLabel"));
				game.Do("click UI Root/ExchangePanel/scrollView/items0/button1");
				Assert.Equal(1, Count((int)ItemID.MAGNET));
				// The trade takes 10 fragments and leaves 2, and the label reads "2/10".
				Assert.Equal(2, Count(1040));
				Assert.Equal("兑换磁铁成功!", Text("AlertTip/Label"));
				Assert.Equal("2/10", Text("ExchangePanel/scrollView/items0/Text/numLabel"));
				game.Do("click UI Root/ExchangePanel/scrollView/items1/button2");
				// Short of shield fragments, the other row refuses with a tip and grants nothing.
				Assert.Equal("护盾碎片不足!", Text("AlertTip/Label"));
				Assert.Equal(0, Count((int)ItemID.SHIELD));

				game.Do("click UI Root/ExchangePanel/goodsReward");
				// The toy exchange shows the 2 cards of TOY_2.
				Assert.Equal("2", Text("ToyExchangePanel/toyCard2Num"));
				game.Do("click UI Root/ToyExchangePanel/exchageButton");
				// Its exchange button asks the SDK for the exchange rank.
				Assert.Contains("openOldRank  exchange", AldeniaSDK.Calls);
				game.Do("click UI Root/ToyExchangePanel/CloseButton");
				game.Do("click UI Root/ExchangePanel/CloseButton");
				Assert.Null(Find("ExchangePanel"));
			});
		}

		/// <summary>
		/// A static field, because the Isolated.Run body must capture nothing.
		/// </summary>
		static int levelUpEvent = -1;

		[Fact]
		public void Experience_raises_the_player_level_once_its_table_says_and_the_level_up_popups_offer_is_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("click UI Root/SevenDayReward/SureButton");
				// The listener stores the level carried by the level-up event.
				GameEventDispatcher.addListener(PlayerLevelUpEvent.EVT_TAG, (s, e) => levelUpEvent = ((PlayerLevelUpEvent)e).curLevel);
				bool? levelled = null;
				// As the game over screen gives it: 50 of the first level's 100, then 70 more.
				PlayerLevelManager.Instance.ExpUp(50, up => levelled = up);
				// 50 is short of the first level's 100, so no level-up.
				Assert.False(levelled);
				PlayerLevelManager.Instance.ExpUp(70, up => levelled = up);
				// 50 plus 70 is 120: level 1 is reached, and the 20 left over are kept.
				Assert.True(levelled);
				Assert.Equal(1, levelUpEvent);
				Assert.Equal(20, PlayerLevelManager.Instance.Exp);
				Assert.Equal(1, PlayerUtils.GetInt("player_level____", 0));

				bool closed = false;
				PlayerLevelUPUI.Show(0.5f, PlayerLevelManager.Instance.ExpProgress, () => closed = true);
				Assert.Equal("1", Text("PlayerLevelUPUI/labLevel"));
				// OK asks for exactly one charge; unpaid, the popup stays and the callback is not
				// run.
				game.Do("click UI Root/PlayerLevelUPUI/btnOK");
				Assert.Single(AndroidStubs.PaymentJoy.Charges);
				Assert.NotNull(Find("PlayerLevelUPUI"));
				Assert.False(closed);
				game.Do("wait 2");
				// The bar shows 20 out of the next level's 300 experience, about 0.067.
				Assert.Equal(20f / 300, Find("PlayerLevelUPUI/proExp").GetComponent<UIProgressBar>().value, 3);
				game.Do("click UI Root/PlayerLevelUPUI/btnContinue");
				// Continue runs the callback and removes the popup.
				Assert.True(closed);
				Assert.Null(Find("PlayerLevelUPUI"));
			});
		}
	}
}
