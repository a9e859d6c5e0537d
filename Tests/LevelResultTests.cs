/*
 * Drives the level mode's HUD, level end, result panel, card draw and reward popup from test code,
 * without playing a real run. Start boots through LevelTests.Boot and writes the game data a level
 * start needs. Play sets the current level and shows the HUD. RunOut then feeds run time and score
 * into the level manager one second at a time. Each fact calls these in that order, ends the level
 * through GameTimeOver or GameFinish, and checks the panels, sprites, texts and item counts that
 * follow.
 */
using System.Collections.Generic;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The level mode's run and its end: the HUD, the level's end, the results, the cards, the reward popup.</summary>
	public class LevelResultTests
	{
		// Boots as LevelTests does and sets what a level run's start sets (as its driver,
		// LevelModelManager, does in a run): play mode 3 (a level challenge, whose results are saved), the
		// kind of level (PZDZ: a card draw after a win) and an owned role.
		static Session Start(EModelLevelType kind)
		{
			Session game = LevelTests.Boot();
			GameDataManager.setVal(G_DataType.Level_CurrentModelLevelGameType, 3);
			GameDataManager.setVal(G_DataType.CUR_MODELLEVELTYPE, (int)kind);
			// Item 101 is added first, so the role id set on the next line names a role the player
			// owns.
			ItemManager.instance.AddItem(101, 1);
			ModelLevelUIController.ModelLevelImpl.setRoleItemID((ItemID)101);
			return game;
		}

		// Starts a run of the level: the HUD shown (as GameControl does), its goal's intro played.
		static void Play(Session game, int level)
		{
			ModelLevelManager.instance.CurLevelID = level;
			UI_ModelLevelGamePanel.Show();
			// The 4-second wait lets the goal's intro finish before any test reads or updates the
			// HUD.
			game.Do("wait 4");
		}

		// The run's driver over the last 11 seconds up to the time limit: the time run and the score.
		static void RunOut(Session game, int limit, float point)
		{
			// Runs from limit − 11 up to limit inclusive, which is 12 steps. For limit 80 the run
			// time goes 69, 70 … 80, and the same score is pushed with a one-second wait after
			// each step.
			for (int time = limit - 11; time <= limit; time++)
			{
				DynamicData.RunTime = time;
				ModelLevelManager.instance.UpdateGameUI(point);
				game.Do("wait 1");
			}
		}

		[Fact]
		public void The_HUD_shows_the_goal_progress_and_stars_and_counts_the_last_seconds_down_to_the_fail_banner()
		{
			Isolated.Run(() =>
			{
				Session game = Start(EModelLevelType.PZDZ);
				Play(game, 2);
				const string top = "ModelLevelGamePanel/mTopProgress/";
				Assert.Equal("[FFFFFF]第2关[-][E8EA35]收集物品[-]", Text(top + "rlTopInfo/labTarget"));
				Assert.Equal("收集物品 X个", Text("ModelLevelGamePanel/mProgress/labTarget"));
				// Level 2's HUD is expected to have no timer row, while the progress slider is
				// present.
				Assert.Null(Find("ModelLevelGamePanel/mProgress/rlTime"));
				Assert.NotNull(Find(top + "rlLeftInfo/mSlider/foregroundWidget"));
				// The score is pushed twice before the wait, yet the label is expected to read
				// 12/10, so repeating the same score does not add it up.
				ModelLevelManager.instance.UpdateGameUI(12);
				ModelLevelManager.instance.UpdateGameUI(12);
				game.Do("wait 1");
				Assert.Equal("12/10", Text(top + "rlLeftInfo/labProgress"));
				// At 12 points the first star's background and star are lit and the second star
				// stays dark.
				Assert.Equal("star_bg_light", Sprite(top + "rlLeftInfo/star0"));
				Assert.Equal(new[] { "ye_light_1", "ye_dark_1" }, new[] { Sprite(top + "rlLeftInfo/star0/spStar"), Sprite(top + "rlLeftInfo/star1/spStar") });
				Assert.InRange(Find(top + "rlLeftInfo/mSlider").GetComponent<UISlider>().value, 0.3f, 0.4f);

				// The HUD is hidden before the second Play, so level 5 builds a fresh one.
				UI_ModelLevelGamePanel.Hide(true);
				Play(game, 5);
				// Running to 80 leaves 10 seconds on the clock that the next RunOut reaches at 90.
				// The countdown digits are expected as sprites jf1 and jf0 and the time label as
				// 0分10秒00.
				RunOut(game, 80, 0);
				const string countdown = "ModelLevelGamePanel/mTop/rlContent/rlTime/";
				Assert.Equal(new[] { "jf1", "jf0" }, new[] { Sprite(countdown + "num0"), Sprite(countdown + "num1") });
				Assert.Equal("倒计时", Text("ModelLevelGamePanel/mProgress/rlTime/labTimeType"));
				Assert.Equal("0分10秒00", Text("ModelLevelGamePanel/mProgress/rlTime/labTimeMsg"));
				RunOut(game, 90, 0);
				// At 90 the fail banner replaces the countdown row, while the HUD stays up until
				// GameTimeOver ends the level.
				Assert.NotNull(Find("ModelLevelGamePanel/mTop/rlContent/rlFail"));
				Assert.Null(Find("ModelLevelGamePanel/mTop/rlContent/rlTime"));
				// GameTimeOver with score 0 removes the HUD and opens the result panel.
				ModelLevelManager.instance.GameTimeOver(0);
				Assert.Null(Find("ModelLevelGamePanel"));
				Assert.NotNull(Find("ModelLevelResultPanel"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void A_levels_end_grants_its_rewards_once_saves_the_stars_and_opens_the_next_level()
		{
			Isolated.Run(() =>
			{
				// Passes level kind 0 rather than PZDZ.
				Session game = Start(0);
				// Levels 1 to 10 are cleared with two stars so level 11 can be entered. The coins
				// are counted afterwards, so only level 11's rewards show in the difference.
				LevelTests.Clear(10);
				int coins = Count(2);
				Play(game, 11);
				// RunDistance is set to the same 1300 that is pushed to the HUD and then passed to
				// GameTimeOver.
				DynamicData.RunDistance = 1300;
				RunOut(game, 90, 1300);
				ModelLevelManager.instance.GameTimeOver(1300);
				// completion 100, first clear 1000, stars 1 and 2: 200 and 400
				Assert.Equal(coins + 1700, Count(2));
				Assert.Equal(2, ModelLevelCompleteManager.instance.GetStarNum(11));
				Assert.Equal(11, Count(ItemID.CUR_OPEN_LEVEL_ID));

				// The 3-second wait comes before OnClose because the results test below shows the
				// panel ignoring an earlier close.
				game.Do("wait 3");
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				Play(game, 11);
				DynamicData.RunDistance = 1900;
				RunOut(game, 90, 1900);
				ModelLevelManager.instance.GameTimeOver(1900);
				// The replay at 1900 adds only 100 coins, the completion reward, so the
				// first-clear reward and the two stars already won are not paid again. Item 1 is
				// expected at 10 once the third star is won.
				Assert.Equal(coins + 1800, Count(2));
				Assert.Equal(10, Count(1));
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(11));

				// After Clear(10) and the win, ShowMap opens level 11's page. There items[1] is
				// level 12, open and white, and items[2] is level 13, still grey.
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				LevelMapUI page = UIMapManager.instance.curMap;
				Assert.Equal(Color.white, page.items[1].spBackground.color);
				Assert.Equal(Color.grey, page.items[2].spBackground.color);
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void The_results_show_a_win_or_a_loss_pay_the_VIP_reward_once_and_close_to_the_map()
		{
			Isolated.Run(() =>
			{
				Session game = Start(0);
				// VIP is added and raised to level 1 so the result panel offers its VIP reward.
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, 1);
				Play(game, 1);
				// Against level 1's star conditions of 300, 600 and 900, checked in LevelTests, a
				// score of 650 reaches two stars. That gives two lit logos and one dark one.
				ModelLevelManager.instance.GameTimeOver(650);
				const string panel = "ModelLevelResultPanel/";
				Assert.Equal("result_win", Sprite(panel + "winOrLoseLabel"));
				Assert.Equal("下一关", Text(panel + "m_labelButton"));
				Assert.Equal(new[] { "ye_light_1", "ye_light_1", "ye_dark_1" }, new[] { Sprite(panel + "starts0/spLogo"), Sprite(panel + "starts1/spLogo"), Sprite(panel + "starts2/spLogo") });
				Assert.Equal("X200", Text(panel + "starReward1/RewardList"));
				Assert.Equal("划行距离300米一星，600米二星，900米三星", Text(panel + "m_targetInfo"));
				int coins = Count(2);
				// Sent before the 3-second wait, OnClose leaves the panel open.
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				Assert.NotNull(Find("ModelLevelResultPanel"));
				game.Do("send UI Root/ModelLevelResultPanel OnClickGetVIPReward");
				Assert.Equal(coins + 200, Count(2));
				game.Do("wait 3");
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				Assert.Null(Find("ModelLevelResultPanel"));
				// Closing after the VIP reward pays nothing more, so the reward is granted once.
				Assert.Equal(coins + 200, Count(2));
				// Back to the menu after each run.
				Assert.Equal(1, DataController.instance.GameTimes);

				Play(game, 1);
				// GameFinish(100) is below the first star's 300, so the panel shows the loss view
				// with its retry label.
				ModelLevelManager.instance.GameFinish(100);
				Assert.Equal("result_lose", Sprite(panel + "winOrLoseLabel"));
				Assert.Equal("再来一次", Text(panel + "m_labelButton"));
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				Assert.Null(Find("ModelLevelResultPanel"));
				// Closing the loss view grants no coins.
				Assert.Equal(coins + 200, Count(2));
				Assert.Equal(2, DataController.instance.GameTimes);
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void After_a_won_level_a_card_is_drawn_the_rest_collected_at_their_cost_and_the_VIP_card_stays_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = Start(EModelLevelType.PZDZ);
				// These 50 of item 1 are what CardUI's diamond label shows. The baseline below
				// starts item 1 at 50 less, the cost expected for collecting the remaining cards.
				ItemManager.instance.AddItem(1, 50);
				Play(game, 1);
				ModelLevelManager.instance.GameTimeOver(650);
				game.Do("wait 1.5");
				Assert.Equal("x50", Find("CardUI").GetComponent<CardUI>().labDiamond.text);
				game.Do("click UI Root/CardUI/mBtnStartGuidStep");
				// The baseline is taken before any card opens. Card 0's collected reward and cards
				// 1 to 4 from CollectionAll are all added onto it below.
				Dictionary<int, int> counts = new Dictionary<int, int> { { 1, Count(1) - 50 }, { 2, Count(2) }, { 311, Count(311) }, { 313, Count(313) } };
				game.Do("send UI Root/CardUI/cards0 OnClickCard");
				game.Do("wait 1");
				CardItemUI[] cards = Find("CardUI").GetComponentsInChildren<CardItemUI>();
				// The popup for card 0 shows that card's item count with an X in front.
				Assert.Equal("X" + cards[0].bindCard.item.Count, Find("LevelOverRewardUI/tranRwardContainer").GetComponentInChildren<LevelRewardItemUI>().labNums.text);
				game.Do("send UI Root/LevelOverRewardUI OnCollect");
				game.Do("wait 2");

				game.Do("send UI Root/CardUI/cards5 OnClickCard");
				Assert.StartsWith("你当前不是VIP，是否升级为VIP立即获取奖励?", Text("NoticeUI/labMessage"));
				// Confirming the VIP prompt leaves the player without VIP and card 5 still closed,
				// so that card stays out of the totals.
				game.Do("click UI Root/NoticeUI/ConfirmButton");
				Assert.False(VIPManager.HasVip());
				Assert.False(cards[5].rlContent.activeSelf);
				game.Do("send UI Root/CardUI CollectionAll");
				// Only cards 0 to 4 are counted. Each card's count goes onto its item's baseline,
				// so the four tracked ids must cover every drawn item, or the dictionary indexer
				// throws KeyNotFoundException.
				for (int i = 0; i < 5; i++)
					counts[cards[i].bindCard.itemId] += cards[i].bindCard.count;
				foreach (KeyValuePair<int, int> owned in counts)
					Assert.Equal(owned.Value, Count(owned.Key));

				game.Do("send UI Root/CardUI OnClose");
				Assert.Null(Find("CardUI"));
				game.Do("wait 3");
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				Assert.Null(Find("ModelLevelResultPanel"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void The_reward_popup_shows_and_grants_the_drops_times_the_rate_plus_the_bonus()
		{
			Isolated.Run(() =>
			{
				Session game = LevelTests.Boot();
				bool closed = false;
				List<Item> drops = new List<Item> { ItemManager.instance.CloneItem(2, 100), ItemManager.instance.CloneItem(311, 2) };
				// Uses rate 1.5 and bonus 10: 100 coins become 100 × 1.5 + 10 = 160, and 2 books
				// become 2 × 1.5 + 10 = 13.
				LevelOverRewardUI.Show(drops, () => closed = true, true, 1.5f, 10);
				Assert.Equal(new[] { "X160", "X13" }, System.Array.ConvertAll(Find("LevelOverRewardUI/tranRwardContainer").GetComponentsInChildren<LevelRewardItemUI>(), view => view.labNums.text));
				game.Do("send UI Root/LevelOverRewardUI OnCollect");
				game.Do("wait 1");
				// The assertions expect the fresh boot to own none of either item, so the totals
				// equal the granted amounts.
				Assert.Equal(160, Count(2));
				Assert.Equal(13, Count(311));
				Assert.Equal("获得金币 x 160\n获得宠物经验书 x 13\n", Text("AlertTip/Label"));
				// OnCollect runs the callback given to Show and removes the popup.
				Assert.True(closed);
				Assert.Null(Find("LevelOverRewardUI"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}
	}
}
