/*
 * Plays the level mode's reward features through the UI by sending messages to named panels, then
 * reads their labels and sprites and checks item counts. LevelTests.Boot starts the game and
 * LevelTests.Clear(n) moves progress forward; Clear(5), for example, fills the chapter bar to 10
 * of 30 stars. Purchases go through PaymentJoy, which records each charge code and, unpaid, grants
 * nothing. Helpers bundle the repeated flows of reopening the map, saving a won score and counting
 * rewards. Each test ends by asserting that LevelTests.Exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The level mode's gifts: the map's drop box, the chapter gift, the task cards, the online reward.</summary>
	public class LevelGiftTests
	{
		// The player comes back to the map from the menu and taps the box when one has dropped;
		// returns the opened box's panel, or null when none dropped.
		static GameObject EnterAndOpenBox(Session game)
		{
			// The first ShowMap after the switch is set shows no box, so each try closes the map
			// and shows it again, then waits a second for a box to appear.
			game.Do("send UI Root/LevelMap1 OnClose");
			UIMapManager.instance.ShowMap();
			game.Do("wait 1");
			if (Find("LevelMap1/box") == null)
				return null;
			game.Do("click UI Root/LevelMap1/box");
			// Tapping removes the box from the map and opens its panel.
			Assert.Null(Find("LevelMap1/box"));
			return Find("DropBoxUI");
		}

		[Fact]
		public void The_maps_drop_box_gives_coins_then_a_prop_and_offers_the_pet_gift_and_diamonds_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = LevelTests.Boot();
				// The server's switch that lets boxes drop on the map.
				ServerData.Dynamicparams["showDropBox"] = "1";
				LevelTests.Clear(2);
				UIMapManager.instance.ShowMap();
				Assert.Null(Find("LevelMap1/box"));

				EnterAndOpenBox(game);
				// The label holds one leading character before the amount, so Substring(1) leaves
				// the number, expected between 90 and 110.
				int coins = int.Parse(Text("DropBoxUI/labSingleNum").Substring(1));
				Assert.InRange(coins, 90, 110);
				int before = Count(ItemID.Coin);
				// Taking the reward adds exactly the shown coins, shows them in the tip and closes
				// the panel.
				game.Do("send UI Root/DropBoxUI GetReward");
				Assert.Equal(before + coins, Count(ItemID.Coin));
				Assert.Equal("获得" + coins + "金币", Text("AlertTip/Label"));
				Assert.Null(Find("DropBoxUI"));

				// The second box holds a single prop, labelled x1. The prop is found by matching
				// the panel's logo sprite against five candidates, and Single fails if none or
				// several match.
				EnterAndOpenBox(game);
				Assert.Equal("x1", Text("DropBoxUI/labSingleNum"));
				Item prop = new[] { ItemID.PETBOOK, ItemID.Skull, ItemID.doubleFireForce, ItemID.doubleCoin, ItemID.depthBomb }
					.Select(id => ItemManager.instance.GetItem(id)).Single(item => item.spriteName == Sprite("DropBoxUI/spSingleLogo"));
				game.Do("send UI Root/DropBoxUI GetReward");
				Assert.Equal(1, prop.Count);
				Assert.Equal("获得1个" + prop.name, Text("AlertTip/Label"));

				// Later boxes hold the pet gift or the diamond offer, each a purchase: unpaid, nothing comes.
				List<string> offers = new List<string>();
				// A box does not drop every time, so up to 20 tries are made until both offers
				// have been seen.
				for (int i = 0; i < 20 && offers.Count < 2; i++)
				{
					GameObject box = EnterAndOpenBox(game);
					if (box == null)
						continue;
					string offer = Find("DropBoxUI/rlPetGift") != null ? "rlPetGift" : "rlDiamondPay";
					Assert.NotNull(Find("DropBoxUI/" + offer));
					if (!offers.Contains(offer))
						offers.Add(offer);
					// Unpaid, GetReward leaves the panel open, so the loop closes it itself.
					game.Do("send UI Root/DropBoxUI GetReward");
					Assert.NotNull(Find("DropBoxUI"));
					game.Do("send UI Root/DropBoxUI OnClose");
				}
				Assert.Equal(2, offers.Count);
				// Both offers tried their charges, 13 and 5, and neither went through, so no pet
				// and no diamonds arrived.
				Assert.Contains("13", PaymentJoy.Charges);
				Assert.Contains("5", PaymentJoy.Charges);
				Assert.False(PetManager.SharedPetManager().IsAllPetGot());
				Assert.Equal(0, Count(ItemID.Diamond));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void The_chapter_gift_fills_its_star_bar_and_gives_each_reached_row_once()
		{
			Isolated.Run(() =>
			{
				Session game = LevelTests.Boot();
				UIMapManager.instance.ShowMap();
				game.Do("send UI Root/LevelMap1 ShowLevelGift");
				Assert.Equal("第一章", Text("LevelGift/labTitle"));
				// The three rows need 10, 20 and 30 stars.
				Assert.Equal(new[] { "10", "20", "30" }, new[] { 0, 1, 2 }.Select(i => Text("LevelGift/uiItems" + i + "/labCount")));
				Assert.Equal("友谊值", Text("LevelGift/uiItems2/labShownName"));
				UIProgressBar bar = Find("LevelGift").GetComponent<LevelGiftUI>().spProgress;
				// With no stars, the bar's fill is hidden and GetReward only shows the tip that
				// nothing can be claimed.
				Assert.False(bar.foregroundWidget.gameObject.activeSelf);
				game.Do("send UI Root/LevelGift GetReward");
				Assert.Equal("暂时没有可领取的奖励！", Text("AlertTip/Label"));
				game.Do("send UI Root/LevelGift OnClose");

				LevelTests.Clear(5);
				game.Do("send UI Root/LevelMap1 ShowLevelGift");
				// Five cleared levels give 10 of 30 stars, so the bar reads 0.333.
				Assert.Equal(10 / 30f, bar.value, 3);
				Assert.True(bar.foregroundWidget.gameObject.activeSelf);
				int coins = Count(ItemID.Coin);
				game.Do("send UI Root/LevelGift GetReward");
				// Only the reached 10-star row is paid, 1000 coins; a second GetReward finds
				// nothing left.
				Assert.Equal("获得 金币 x 1000\n", Text("AlertTip/Label"));
				Assert.Equal(coins + 1000, Count(ItemID.Coin));
				game.Do("send UI Root/LevelGift GetReward");
				Assert.Equal("暂时没有可领取的奖励！", Text("AlertTip/Label"));

				LevelTests.Clear(10);
				game.Do("send UI Root/LevelGift OnClose");
				game.Do("send UI Root/LevelMap1 ShowLevelGift");
				// Ten cleared levels reach the 20-star row; reopening refreshes the bar to 0.667.
				Assert.Equal(20 / 30f, bar.value, 3);
				coins = Count(ItemID.Coin);
				game.Do("send UI Root/LevelGift GetReward");
				// Only the new row's 20 diamonds are given, and no coins again, so the first row
				// is never paid twice.
				Assert.Equal("获得 钻石 x 20\n", Text("AlertTip/Label"));
				Assert.Equal(20, Count(ItemID.Diamond));
				Assert.Equal(coins, Count(ItemID.Coin));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		// A won level's result (UI_ModelLevelResultPanel) leaves its score for the task card's goal
		// item; the map adds it to the card's progress when it opens again. Then the card is opened.
		static void WinAndOpenTaskCard(Session game, int score)
		{
			game.Do("wait 1");
			// Saves what the won level would leave: coins as the goal item and the score as the
			// amount. The map reads it on the next ShowMap.
			TaskCardsManager.intance.saveTaskCardsData(new TaskCardsData { itemID = (int)ItemID.Coin, itemNumber = score });
			game.Do("send UI Root/LevelMap1 OnClose");
			UIMapManager.instance.ShowMap();
			Assert.NotNull(Find("LevelMap1/m_objectTaskCards(Clone)"));
			game.Do("send UI Root/LevelMap1 onClickTaskCards");
		}

		[Fact]
		public void Task_cards_count_won_levels_toward_their_goals_give_their_rewards_and_go_on_to_the_next_card()
		{
			Isolated.Run(() =>
			{
				Session game = LevelTests.Boot();
				LevelTests.Clear(2);
				UIMapManager.instance.ShowMap();
				game.Do("send UI Root/LevelMap1 onClickTaskCards");
				// A task label reads goal, then "==", then progress: 300 coins with 0 so far. With
				// no task done, there is no claim button.
				Assert.Equal("收集300金币==0", Text("TaskCardsUI/m_objectTaskItems0/Labeltask"));
				Assert.Equal("coin", Sprite("TaskCardsUI/m_objectTaskItems0/taskIcon"));
				Assert.Equal(new[] { "金币X2000", "钻石X10" }, new[] { 0, 1 }.Select(i => Text("TaskCardsUI/m_objectReward" + i + "/Label")));
				Assert.Null(Find("TaskCardsUI/m_buttonGetReward"));
				game.Do("send UI Root/TaskCardsUI onClickClose");
				game.Do("wait 1");
				Assert.Null(Find("TaskCardsUI"));

				// After 500 coins the 300 task is stamped and the 600 task shows 500; after 400
				// more the third task is stamped and the claim button appears.
				WinAndOpenTaskCard(game, 500);
				Assert.Equal("收集600金币==500", Text("TaskCardsUI/m_objectTaskItems1/Labeltask"));
				Assert.NotNull(Find("TaskCardsUI/m_objectTaskItems0/Spritestamp"));
				Assert.Null(Find("TaskCardsUI/m_objectTaskItems1/Spritestamp"));
				Assert.Null(Find("TaskCardsUI/m_buttonGetReward"));
				game.Do("send UI Root/TaskCardsUI onClickClose");
				WinAndOpenTaskCard(game, 400);
				Assert.NotNull(Find("TaskCardsUI/m_objectTaskItems2/Spritestamp"));
				int coins = Count(ItemID.Coin), diamonds = Count(ItemID.Diamond);
				Assert.NotNull(Find("TaskCardsUI/m_buttonGetReward"));
				game.Do("click UI Root/TaskCardsUI/m_buttonGetReward");
				game.Do("wait 1");
				// Claiming pays the card's two rewards shown earlier: 2000 coins and 10 diamonds.
				Assert.Equal(coins + 2000, Count(ItemID.Coin));
				Assert.Equal(diamonds + 10, Count(ItemID.Diamond));

				// The next card starts from nothing; after the last card the first comes again.
				game.Do("send UI Root/LevelMap1 onClickTaskCards");
				Assert.Equal("收集1000金币==0", Text("TaskCardsUI/m_objectTaskItems0/Labeltask"));
				game.Do("send UI Root/TaskCardsUI onClickClose");
				// The next two cards are finished with large scores and claimed, after which the
				// first card's 300-coin task comes back at 0.
				foreach (int score in new[] { 3000, 8000 })
				{
					WinAndOpenTaskCard(game, score);
					game.Do("click UI Root/TaskCardsUI/m_buttonGetReward");
					game.Do("wait 1");
				}
				game.Do("send UI Root/LevelMap1 onClickTaskCards");
				Assert.Equal("收集300金币==0", Text("TaskCardsUI/m_objectTaskItems0/Labeltask"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		// The online reward's items (diamonds, coins, pet books, passes): how many of each the player
		// owns; then what came since, and what a group of the panel shows, each as "sprite count" lines.
		static readonly int[] RewardItems = { 1, 2, 311, 905 };

		/// <summary>
		/// Current counts of RewardItems in the same order, so that Got can subtract index by
		/// index.
		/// </summary>
		static int[] Owned() { return RewardItems.Select(id => Count(id)).ToArray(); }

		/// <summary>
		/// Lists each item whose count changed as its sprite name and the difference, sorted, and
		/// joins them with commas; the result is "" when nothing changed.
		/// </summary>
		static string Got(int[] before)
		{
			int[] now = Owned();
			return string.Join(",", RewardItems.Select((id, i) => ItemManager.instance.GetItem(id).spriteName + " " + (now[i] - before[i]))
				.Where((line, i) => now[i] != before[i]).OrderBy(line => line));
		}

		/// <summary>
		/// Reads the group's up to three slots that have content, each as logo sprite plus the
		/// labNums text after its first two characters, sorted like Got so the two strings compare
		/// directly.
		/// </summary>
		static string Shown(string group)
		{
			return string.Join(",", new[] { 0, 1, 2 }.Where(i => Find("Online_Reward_Panel/" + group + i + "/rlContent") != null)
				.Select(i => Find("Online_Reward_Panel/" + group + i + "/spLogo").GetComponent<UISprite>().spriteName + " " + Text("Online_Reward_Panel/" + group + i + "/labNums").Substring(2)).OrderBy(line => line));
		}

		[Fact]
		public void The_online_reward_counts_down_gives_the_shown_group_when_due_and_its_double_first_free_then_paid()
		{
			Isolated.Run(() =>
			{
				Session game = LevelTests.Boot();
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				// The countdown starts between four and five minutes, with no effect while the
				// reward is not due.
				Assert.Matches("^0[45]:[0-5][0-9]$", Text("LevelMap1/OnlineReward/remainTime"));
				Assert.Null(Find("LevelMap1/OnlineReward/effect"));
				game.Do("send UI Root/LevelMap1/OnlineReward OnGetReward");
				Assert.Equal(Text("LevelMap1/OnlineReward/remainTime"), Text("Online_Reward_Panel/remainTime"));
				game.Do("send UI Root/Online_Reward_Panel OnClickNormalRewards");
				Assert.Equal("时间未到，不可领取", Text("AlertTip/Label"));
				game.Do("send UI Root/Online_Reward_Panel OnClickClose");

				// Five minutes online (the timer reads the device clock).
				PlayerUtils.Save(Online_Reward_Mananger.LastGetTime(), DateTime.Now.AddMinutes(-5).Ticks.ToString());
				// Backdating the last claim by five minutes makes the reward due after a frame.
				game.Do("wait 0.1");
				game.Do("send UI Root/LevelMap1/OnlineReward OnGetReward");
				// Due: the map's countdown is empty and its effect shows, and the panel shows tips
				// in place of a countdown.
				Assert.Equal("", Text("LevelMap1/OnlineReward/remainTime"));
				Assert.NotNull(Find("LevelMap1/OnlineReward/effect"));
				Assert.Null(Find("Online_Reward_Panel/remainTime"));
				Assert.NotNull(Find("Online_Reward_Panel/m_labelTips"));

				// The double reward: the first free, then for 10 diamonds, bought when short (unpaid: nothing).
				Assert.NotNull(Find("Online_Reward_Panel/m_objectFirstTime"));
				int[] before = Owned();
				string shown = Shown("doubleRewards");
				// The first double reward is free and gives exactly the shown double group.
				game.Do("send UI Root/Online_Reward_Panel OnClickDoubleRewards");
				Assert.Equal(shown, Got(before));
				Assert.NotNull(Find("Online_Reward_Panel/m_objectNotFirst"));
				Assert.Equal("X10", Text("Online_Reward_Panel/m_labelDiomandNumber"));
				before = Owned();
				// The second costs 10 diamonds. With none owned, a purchase is tried under charge
				// 5, and unpaid it gives nothing.
				game.Do("send UI Root/Online_Reward_Panel OnClickDoubleRewards");
				Assert.Equal("", Got(before));
				Assert.Equal(new[] { "5" }, PaymentJoy.Charges);

				before = Owned();
				shown = Shown("normalRewards");
				// The normal reward gives its shown group, sets the claim counter to 1 and
				// restarts a countdown of about ten minutes.
				game.Do("send UI Root/Online_Reward_Panel OnClickNormalRewards");
				Assert.Equal(shown, Got(before));
				Assert.Equal(1, PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(), 0));
				Assert.Matches("^(09:5[0-9]|10:00)$", Text("LevelMap1/OnlineReward/remainTime"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}
	}
}
