/*
 * Tests the level map's guide and scrolling, the stage detail panel, the privilege wheel and the
 * stamina widget by booting the game, showing the map and sending UI messages to named objects.
 * Two small interface classes are assigned to ModelLevelUIController.ModelLevelImpl to control
 * what the game gets from the level interface. One records the guide's speeches and lets the test
 * end each one; the other grants two free wheel spins. Wheel helpers spin, wait ten seconds and
 * parse the amount won, and Total sums a prize's fields so it can be compared with the sum of the
 * wins.
 */
using System.Collections.Generic;
using AndroidStubs;
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.LevelTests;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The level mode's map guide and scrolling, level details, privilege wheel and stamina widget.</summary>
	public class LevelMapTests
	{
		// The level interface with the guide's speech: each speech runs until the test ends it.
		class SpeakingInf : LevelModelInterface, ModelLevelInf
		{
			/// <summary>
			/// Each call in order, compared at the end of the guide test.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			/// <summary>
			/// Each speech's callback; calling it with true ends that speech and lets the guide go
			/// on.
			/// </summary>
			public readonly List<CallBack_Void_B> Speeches = new List<CallBack_Void_B>();
			/// <summary>
			/// The class lists ModelLevelInf again, so calls made through that interface reach
			/// these new public members rather than the base ones.
			/// </summary>
			public new bool startSpeak(int step, CallBack_Void_B result) { Calls.Add("startSpeak " + step); Speeches.Add(result); return true; }
			public new void showSecondGame() { Calls.Add("showSecondGame"); }
		}

		// The level interface giving two free spins of the privilege wheel a level.
		class TwoFreeSpinsInf : LevelModelInterface, ModelLevelInf
		{
			/// <summary>
			/// Two free spins per level, used through ModelLevelInf as above.
			/// </summary>
			public new float getLettryFreeNumic() { return 2; }
		}

		/// <summary>
		/// The result label holds one leading character before the amount.
		/// </summary>
		static int Won() { return int.Parse(Text("PrivilegePanel/m_labelResult").Substring(1)); }

		static int Spin(Session game)
		{
			game.Do("send UI Root/PrivilegePanel onClickLottey");
			game.Do("wait 10");
			return Won();
		}

		/// <summary>
		/// Sums every prize field, so the wins of all spins must equal the saved award's total.
		/// </summary>
		static int Total(Privilege prize) { return prize.coinNumber + prize.diamondNumber + prize.collectNumber + prize.magnetNum + prize.shildNum + prize.doubleCoinNum; }

		[Fact]
		public void The_map_guide_locks_taps_while_it_speaks_then_points_at_the_stage_to_play_and_the_map_scrolls()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				SpeakingInf speech = new SpeakingInf();
				ModelLevelUIController.ModelLevelImpl = speech;
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				GuidInLevelMap guide = UIMapManager.instance.curMap.rlGuid;
				// While the first speech runs, tapping stage 1 opens nothing.
				game.Do("send UI Root/LevelMap1/items0 Execute");
				Assert.Null(Find("ModelLevelShowPanel"));
				// Ending the speech shows the guide's background and puts the finger under stage
				// items0.
				speech.Speeches[0](true);
				Assert.NotNull(Find("LevelMap1/rlContent/rlBg"));
				Assert.Equal("items0", guide.spFinger.transform.parent.parent.name);
				// While the guide is up, closing the map is refused.
				game.Do("send UI Root/LevelMap1 OnClose");
				Assert.NotNull(Find("LevelMap1"));
				// Tapping the pointed stage removes the guide and saves its first-time flag.
				game.Do("send UI Root/LevelMap1/items0 Execute");
				Assert.Null(Find("LevelMap1/rlContent"));
				Assert.Equal(1, PlayerUtils.GetInt("hasGuidLevelMapFirstTime1", 0));

				// Back from winning level 1: a speech, the logo slides along the path, a second speech, then the finger on stage 2.
				game.Do("send UI Root/ModelLevelShowPanel OnClose");
				UIMapManager.instance.Hide(false);
				Clear(1);
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				// The second speech ends and the logo slides for two seconds; taps stay locked
				// until the next speech ends.
				speech.Speeches[1](true);
				game.Do("wait 2");
				Assert.True(UIMapManager.instance.curMap.lockClick);
				speech.Speeches[2](true);
				// Two speeches at step -1, one at step 4, and then showSecondGame.
				Assert.Equal(new[] { "startSpeak -1", "startSpeak -1", "startSpeak 4", "showSecondGame" }, speech.Calls);
				Assert.Null(Find("LevelMap1/rlContent/rlBg"));
				Assert.Equal("items1", guide.spFinger.transform.parent.parent.name);
				game.Do("send UI Root/LevelMap1/items1 Execute");
				Assert.Equal(1, PlayerUtils.GetInt("hasGuidLevelMapFirstTime2", 0));

				// A drag on a stage moves the map; past either end it comes back to that end.
				Transform map = UIMapManager.instance.curMap.mScroller.transform;
				// A 300-unit downward drag on a stage moves the map to -300.
				game.Do("drag UI Root/LevelMap1/items3 0 -300");
				game.Do("wait 1");
				Assert.Equal(-300, map.localPosition.y);
				// Dragging 3000 past the bottom springs back to 1300 - 3000 = -1700, the lowest
				// position; 5000 the other way returns to 0.
				game.Do("drag UI Root/LevelMap1/mScroller 0 -3000");
				game.Do("wait 1");
				Assert.Equal(1300 - 3000, map.localPosition.y);
				game.Do("drag UI Root/LevelMap1/mScroller 0 5000");
				game.Do("wait 1");
				Assert.Equal(0, map.localPosition.y);
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void A_tapped_stage_shows_its_goals_rewards_and_drops_and_enter_leads_to_the_wheel_or_for_level_20_to_endless()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				Clear(19);
				UIMapManager.instance.ShowMap();
				// items9 on LevelMap2 is level 20, opened by clearing 19.
				game.Do("send UI Root/LevelMap2/items9 Execute");
				Assert.Equal("第20关", Text("ModelLevelShowPanel/m_tileLevel"));
				Assert.Equal("第3名", Text("ModelLevelShowPanel/starts0/labNum"));
				// Entering level 20 sets map type 3 and loads scene 2 directly, skipping the wheel
				// and closing the panels.
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Assert.Equal(3, GameDataManager.getVali(G_DataType.MapType));
				game.Do("wait 0.1");
				Assert.Equal(2, Engine.CurrentScene);
				Assert.Null(Find("ModelLevelShowPanel"));
				Assert.Null(Find("LevelMap2"));
				Assert.Null(Find("PrivilegePanel"));

				UIMapManager.instance.ShowMap();
				// PreMap goes back to the first map.
				game.Do("send UI Root/LevelMap2 PreMap");
				game.Do("send UI Root/LevelMap1/items0 Execute");
				Assert.Equal("第1关", Text("ModelLevelShowPanel/m_tileLevel"));
				Assert.Equal("划行距离300米一星，600米二星，900米三星", Text("ModelLevelShowPanel/targetLabel"));
				Assert.Equal("900米", Text("ModelLevelShowPanel/starts2/labNum"));
				// The first two star icons are lit and the third is dark.
				Assert.Equal(new[] { "ye_light_1", "ye_light_1", "ye_dark_1" }, new[] { Sprite("ModelLevelShowPanel/starts0/spLogo"), Sprite("ModelLevelShowPanel/starts1/spLogo"), Sprite("ModelLevelShowPanel/starts2/spLogo") });
				Assert.Equal("diamond", Sprite("ModelLevelShowPanel/lines2/spLogo"));
				Assert.Equal("5", Text("ModelLevelShowPanel/lines2/labNum"));
				Assert.NotNull(Find("ModelLevelShowPanel/lines1/spFlag"));
				Assert.Null(Find("ModelLevelShowPanel/lines2/spFlag"));
				Assert.Equal("X200", Text("ModelLevelShowPanel/vipRewardGrid/ModelLevelUI_RewardItem(Clone)/labNums"));
				Transform drops = Find("ModelLevelShowPanel/probablyRewardGrid").transform;
				Assert.Equal(new[] { "coin", "petbook" }, new[] { drops.GetChild(0).Find("spLogo").GetComponent<UISprite>().spriteName, drops.GetChild(1).Find("spLogo").GetComponent<UISprite>().spriteName });
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				// Enter opens the wheel, titled with the level's goal text.
				Assert.Equal(Text("ModelLevelShowPanel/targetLabel"), Text("PrivilegePanel/m_labelTitle"));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void The_wheel_spins_free_as_often_as_a_level_allows_then_for_diamonds_and_saves_its_prizes_for_the_run()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				ModelLevelUIController.ModelLevelImpl = new TwoFreeSpinsInf();
				UIMapManager.instance.ShowMap();
				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				game.Do("send UI Root/PrivilegePanel onClickLottey");
				// Starting the game while the wheel spins only shows the wait tip.
				game.Do("send UI Root/PrivilegePanel onClickStartGame");
				Assert.Equal("请等待抽奖结果", Text("AlertTip/Label"));
				game.Do("wait 10");
				int won = Won();
				// After the first spin the button still offers a free try, the second of the two.
				Assert.Equal("免费一试", Text("PrivilegePanel/m_labelButton"));
				won += Spin(game);
				Assert.Equal(won, Total(PrivilegeManage.instance.getPrivilegeAward()));
				// With both free spins used, the next spin costs 1000 diamonds.
				Assert.Equal("X1000", Text("PrivilegePanel/m_labelCostNumber"));

				// Unpaid: the purchase of the diamonds fails and nothing changes.
				game.Do("send UI Root/PrivilegePanel onClickLottey");
				game.Do("wait 10");
				// The attempt charges code 6, and the award total stays the same.
				Assert.Equal(new[] { "6" }, PaymentJoy.Charges);
				Assert.Equal(won, Total(PrivilegeManage.instance.getPrivilegeAward()));

				// With 1500 diamonds the spin is paid, leaving 1500 - 1000 = 500.
				ItemManager.instance.AddItem(ItemID.Diamond, 1500);
				won += Spin(game);
				Assert.Equal(500, Count(ItemID.Diamond));
				Privilege prize = PrivilegeManage.instance.getPrivilegeAward();
				Assert.Equal(won, Total(prize));
				// UsePrivilege moves the coins into the run's coin value, adds the diamonds to the
				// 500 owned and moves the collection into COLLECTION.
				PrivilegeManage.instance.UsePrivilege();
				Assert.Equal(new[] { prize.coinNumber, 500 + prize.diamondNumber, prize.collectNumber }, new[] { GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND), Count(ItemID.Diamond), GameDataManager.getVali(G_DataType.COLLECTION) });

				// Opened again, level 1 has only the first tier's free spin; level 2 has its two.
				game.Do("send UI Root/PrivilegePanel onClickClose");
				game.Do("wait 1");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				// Reopened, level 1's one free spin is used, so the next one costs 1000.
				Spin(game);
				Assert.Equal("X1000", Text("PrivilegePanel/m_labelCostNumber"));
				// After Clear(1), level 2 still offers a free try after one spin.
				Clear(1);
				game.Do("send UI Root/PrivilegePanel onClickClose");
				game.Do("wait 1");
				game.Do("send UI Root/LevelMap1/items1 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Spin(game);
				Assert.Equal("免费一试", Text("PrivilegePanel/m_labelButton"));
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void The_stamina_widget_shows_the_points_the_countdown_to_the_next_and_its_button_buys_stamina_by_money()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				// A new player has 40 points and no countdown.
				Assert.Equal("x40", Text("LevelMap1/Physical/physicalPoint"));
				Assert.Equal("", Text("LevelMap1/Physical/remainTime"));
				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				game.Do("send UI Root/PrivilegePanel onClickStartGame");
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				// Playing level 1 costs 8 points, 40 to 32, and starts a refill countdown of about
				// five minutes.
				Assert.Equal("x32", Text("LevelMap1/Physical/physicalPoint"));
				Assert.Matches("^(5:00|4:5[0-9])$", Text("LevelMap1/Physical/remainTime"));

				// The widget's button opens the purchase by money: unpaid, its charges change nothing;
				// paid, 10 points, then permanent stamina.
				game.Do("click UI Root/LevelMap1/Physical/button");
				game.Do("click UI Root/ModelLeveBuyPhysicalPanel/BuyButton");
				game.Do("click UI Root/ModelLeveBuyPhysicalPanel/PermanentButton");
				game.Do("wait 1");
				// Unpaid, the two buttons only record charges 48 and 49.
				Assert.Equal(new[] { "48", "49" }, PaymentJoy.Charges);
				Assert.Equal("x32", Text("LevelMap1/Physical/physicalPoint"));
				Assert.False(ModelLevelManager.instance.isPermanent());
				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/ModelLeveBuyPhysicalPanel/BuyButton");
				game.Do("wait 1");
				Assert.Null(Find("ModelLeveBuyPhysicalPanel"));
				// Paid, the panel closes and 10 points are added, from 32 to 42.
				Assert.Equal("x42", Text("LevelMap1/Physical/physicalPoint"));
				game.Do("click UI Root/LevelMap1/Physical/button");
				game.Do("click UI Root/ModelLeveBuyPhysicalPanel/PermanentButton");
				game.Do("wait 1");
				// Permanent stamina shows the constant in place of the points and no countdown,
				// while the stored count stays 42.
				Assert.Equal(ConstType.PERMANENT_PHYSICAL, Text("LevelMap1/Physical/physicalPoint"));
				Assert.Equal("", Text("LevelMap1/Physical/remainTime"));
				Assert.Equal(42, ModelLevelManager.instance.getPhysicalNumber());
				Assert.Empty(Exceptions);
			});
		}
	}
}
