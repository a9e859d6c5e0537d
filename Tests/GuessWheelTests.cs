/*
 * Drives the guess game and the prize wheel end to end through a Session, each test inside
 * Isolated.Run so saved data, statics and the seeded Random start fresh. UI actions go as text
 * commands (send, click, wait, key) to Session.Do on scene paths built from the panel constants.
 * The tests then read the panels' public fields, item counts and PlayerUtils save keys to see what
 * changed. The helpers open the guess screen, play one big-button guess and count lit stars; all
 * of them need Session.Start to have built the scene first.
 */
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The guess big-or-small game and the prize wheel.</summary>
	public class GuessWheelTests
	{
		/// <summary>
		/// Scene paths of the three panels; control paths are appended after a slash, as in Guess +
		/// "/BigButton".
		/// </summary>
		const string TestPanel = "UI Root/TestPanel";
		const string Guess = "UI Root/UIGuessMainPanel";
		const string Wheel = "UI Root/UIBigWheelMainPanel";

		/// <summary>Opens the guess game with the Test panel's button.</summary>
		static UIGuessMainPanel OpenGuess(Session game)
		{
			// The test panel's handler is sent rather than clicked, and the static instance is
			// read only after the two-second wait.
			game.Do("send " + TestPanel + " OnBeginGuessClick");
			game.Do("wait 2");
			return UIGuessMainPanel.instance;
		}

		/// <summary>One guess on the big button, played out; a loss is continued at its price.</summary>
		static GuessResult GuessBig(Session game, UIGuessMainPanel panel)
		{
			// The click settles guessResult at once; the wait lets the outcome play out before the
			// loss check.
			game.Do("click " + Guess + "/BigButton");
			game.Do("wait 2");
			// A loss opens the alert panel, and its continue button pays the price so the next
			// guess can follow; the returned result is read after that click.
			if (panel.guessResult == GuessResult.Lose)
				game.Do("click " + Guess + "/AlertPanel/ContinueButton");
			return panel.guessResult;
		}

		/// <summary>
		/// Counts the star children whose YellowFiveStar child is active; each child of fivestarObj
		/// is expected to hold one. A saved level of 4 lights 4.
		/// </summary>
		static int LitStars(UIGuessMainPanel panel)
		{
			int lit = 0;
			foreach (Transform star in panel.fivestarObj.transform)
				if (star.Find("YellowFiveStar").gameObject.activeSelf) lit++;
			return lit;
		}

		[Fact]
		public void Configs_load_and_a_competition_version_sets_up_its_guess_and_wheel()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				UIGuessManager guess = UIGuessManager.SharedUIGuessManager();
				Assert.Equal(3, guess.guessConfigList.Count);
				Assert.Equal(4, guess.pmdColorsConfigList.Count);
				Assert.Equal(40, guess.allchance);
				// Competition version 2 picks config 3 and saves the choice under
				// GuessCompetitionVersion.2 as the string "3".
				guess.init(2);
				Assert.Equal(3, guess.guessCfgId);
				Assert.Equal("3", PlayerUtils.GetString("GuessCompetitionVersion.2", ""));
				// A version already saved for competition 1 is used as is: saving "2" first makes
				// init(1) pick config 2.
				PlayerUtils.Save("GuessCompetitionVersion.1", "2");
				guess.init(1);
				Assert.Equal(2, guess.guessCfgId);
				Assert.Equal(2, guess.curcompetition_version_guessconfigList.Count);

				UIBigWheelManager wheel = UIBigWheelManager.SharedUIBigWheelManager();
				Assert.Equal(6, wheel.bigWheelConfigList.Count);
				Assert.Equal(3, wheel.bigWheelChanceConfigList.Count);
				Assert.Equal(3, wheel.bwdColorsConfigList.Count);
				Assert.Equal("钻石", wheel.bwBroadCastConfigList[0].itemname);
				// The wheel follows the same pattern as the guess: version 2 picks config 3 and
				// saves it under BigWheelCompetitionVersion.2.
				wheel.init(2);
				Assert.Equal(3, wheel.bigWheelCfgId);
				Assert.Equal("3", PlayerUtils.GetString("BigWheelCompetitionVersion.2", ""));
				Assert.Equal(50, wheel.allBroadCastchance);
			});
		}

		[Fact]
		public void A_guess_pays_shows_the_card_a_win_saves_the_star_and_a_loss_offers_to_continue()
		{
			Isolated.Run(() =>
			{
				// A network, which the broadcast ticker waits for.
				Isolated.Network();
				Session game = Session.Start();
				ItemManager.instance.AddItem(ItemID.Coin, 10000);
				ItemManager.instance.AddItem(ItemID.Diamond, 100);
				UIGuessMainPanel panel = OpenGuess(game);
				// The lamp marquee must not be running before Start is pressed.
				Assert.False(PaoMaDengsBegin.instance.doingPaoMaDengsBegin);
				// The cost line shows the price of one guess (100) and the refresh line the price
				// of a refresh (10).
				Assert.Equal("100", panel.m_CostInfo.daibi_num.text);
				Assert.Equal("10", panel.m_RefreshLine.daibi_num.text);
				game.Do("click " + Guess + "/StartButtonObj");
				UISprite light = panel.transform.Find("PaoMaDengs/PMDeng_0/Point").GetComponent<UISprite>();
				Color before = light.color;
				game.Do("wait 0.4");
				// Within 0.4 seconds of Start, the first lamp's colour has changed.
				Assert.NotEqual(before, light.color);

				bool won = false, lost = false;
				// Guesses until both a win and a loss have been seen, with at most 20 tries; seed
				// 0 makes the draws repeat from run to run.
				for (int i = 0; i < 20 && !(won && lost); i++)
				{
					int level = PlayerUtils.GetInt("GuessManager.0", 0);
					int coins = Count(2);
					game.Do("click " + Guess + "/BigButton");
					// The 100 are taken on the click itself, before the wait.
					Assert.Equal(coins - 100, Count(2));
					Assert.Equal(GuessState.Choosed, panel.guessState);
					bool lose = panel.guessResult == GuessResult.Lose;
					// The card decides the result: 5 or less loses and 6 or more wins.
					Assert.Equal(lose, panel.randNumber <= 5);
					// The big button's group shows the guess: a win hides the small button, a loss dims the big one.
					Assert.Equal(lose, panel.m_SmallButton.ButtonObj.activeSelf);
					Assert.Equal(lose ? 0.5f : 1f, panel.m_BigButton.MainSprite.alpha);
					// The card's corner shows "A" for 1 and the plain number otherwise, so a draw
					// of 7 shows "7".
					Assert.Equal(panel.randNumber == 1 ? "A" : "" + panel.randNumber, panel.transform.Find("PuKePai/NumLT").GetComponent<UILabel>().text);
					game.Do("wait 2");
					if (!lose)
					{
						won = true;
						// A win raises the saved star level by one.
						Assert.Equal(level + 1, PlayerUtils.GetInt("GuessManager.0", 0));
						continue;
					}
					lost = true;
					Assert.True(panel.m_AlertPanel.AlertPanelObj.activeSelf);
					Assert.True(panel.m_AlertPanel.SecondLine_Lose.SecondLine_LoseObj.activeSelf);
					// A loss marks that level's key with "Lose", so reopening on that star asks
					// for payment first.
					Assert.Equal("Lose", PlayerUtils.GetString("GuessManager.0." + level, ""));
					int diamonds = Count(1);
					game.Do("click " + Guess + "/AlertPanel/ContinueButton");
					// Continuing costs 5 diamonds.
					Assert.Equal(diamonds - 5, Count(1));
					Assert.False(panel.m_AlertPanel.AlertPanelObj.activeSelf);
					// Paid: starting again on that star doesn't ask again.
					Assert.Equal("", PlayerUtils.GetString("GuessManager.0." + level, ""));
				}
				Assert.True(won && lost);
				// With the network present, the broadcast ticker shows a line that starts with a
				// masked player name.
				Assert.StartsWith("玩家：*******", panel.m_BroadCastPanel.showInfo.text);
			});
		}

		[Fact]
		public void The_guess_reward_is_collected_from_a_saved_star_level()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// The level is saved before the panel opens, so the panel opens with 4 stars lit.
				PlayerUtils.Save("GuessManager.0", 4);
				ItemManager.instance.AddItem(ItemID.Coin, 10000);
				ItemManager.instance.AddItem(ItemID.Diamond, 100);
				UIGuessMainPanel panel = OpenGuess(game);
				Assert.Equal(4, LitStars(panel));
				game.Do("click " + Guess + "/StartButtonObj");
				// Guesses until a big win, at most 20 times. GuessBig continues each loss at 5
				// diamonds, so the 100 diamonds cover all 20 tries.
				for (int i = 0; i < 20 && GuessBig(game, panel) != GuessResult.BigWin; i++) { }
				Assert.True(panel.m_BigWinPanel.BigWinPanelObj.activeSelf);
				// The big win grants one of item 2001 and resets the saved level to 0.
				Assert.Equal(1, Count(2001));
				Assert.Equal(0, PlayerUtils.GetInt("GuessManager.0", -1));
				game.Do("click " + Guess + "/BigWinPanel/OKButton");
				Assert.False(panel.m_BigWinPanel.BigWinPanelObj.activeSelf);
				// Closing the big-win panel also clears the star row.
				Assert.Equal(0, LitStars(panel));
			});
		}

		[Fact]
		public void Refreshing_the_guess_prize_pays_diamonds_and_moves_to_the_versions_other_config()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// 15 diamonds cover one refresh at 10 and leave 5.
				ItemManager.instance.AddItem(ItemID.Diamond, 15);
				PlayerUtils.Save("GuessManager.0", 2);
				UIGuessMainPanel panel = OpenGuess(game);
				game.Do("click " + Guess + "/RefreshLine/RefreshButton");
				game.Do("wait 2");
				Assert.Equal(5, Count(1));
				// The refresh moves to the version's other config and saves that choice for
				// competition 1.
				Assert.Equal(2, UIGuessManager.instance.guessCfgId);
				Assert.Equal("2", PlayerUtils.GetString("GuessCompetitionVersion.1", ""));
				// Holding 5 diamonds, too few for the 10 it costs, the refresh takes nothing and
				// the config stays 2.
				game.Do("click " + Guess + "/RefreshLine/RefreshButton");
				game.Do("wait 2");
				Assert.Equal(5, Count(1));
				Assert.Equal(2, UIGuessManager.instance.guessCfgId);

				// A second tap while the refresh runs is not charged.
				ItemManager.instance.AddItem(ItemID.Diamond, 20);
				game.Do("click " + Guess + "/RefreshLine/RefreshButton");
				game.Do("click " + Guess + "/RefreshLine/RefreshButton");
				game.Do("wait 2");
				// 5 plus 20 is 25, and a single charge of 10 leaves 15.
				Assert.Equal(15, Count(1));
				// Back on the first config, its row shows its saved stars.
				Assert.Equal(1, UIGuessManager.instance.guessCfgId);
				// Config 1 shows the 2 stars saved before the panel opened.
				Assert.Equal(2, LitStars(panel));
			});
		}

		[Fact]
		public void The_wheel_opens_with_each_callers_arguments_and_a_spin_costs_lands_and_grants()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				UIBigWheelManager wheel = UIBigWheelManager.instance;
				// Opened from the main game for version 2, the wheel picks config 1, and its free
				// items are the single id 2001.
				wheel.init((int)UIBigWheelUserInterface.MainGame, 2, false);
				Assert.Equal(1, wheel.bigWheelCfgId);
				Assert.Equal(new[] { 2001 }, wheel.freeitemidList);
				// The free items are the version's own row, not the table's last.
				wheel.competitionConfigList.Add(new CompetitionConfig { competition_id = 2, freeitem_ids = "2002", freeitem_needNums = "3" });
				// After the extra row is added, init gives the same free list.
				wheel.init((int)UIBigWheelUserInterface.MainGame, 2, false);
				Assert.Equal(new[] { 2001 }, wheel.freeitemidList);
				// An init with 1 as its third argument sets config 4.
				wheel.init(0, 4, 1);
				Assert.Equal(4, wheel.bigWheelCfgId);
				wheel.init(0, 1, 0);
				// An init with 0 as its third argument leaves the config id at 4.
				Assert.Equal(4, wheel.bigWheelCfgId);

				// Opening from the test panel initialises config 2 and registers the new panel as
				// the manager's mInf.
				game.Do("send " + TestPanel + " OnBeginWheelClick");
				Assert.Equal(2, wheel.bigWheelCfgId);
				Assert.Same(UIBigWheelMainPanel.instance, wheel.mInf);
				UIBigWheelMainPanel panel = UIBigWheelMainPanel.instance;
				// The first segment shows the coin sprite and the sixth the diamond sprite.
				Assert.Equal("coin", panel.m_Wheels[0].starsprite.spriteName);
				Assert.Equal("diamond", panel.m_Wheels[5].starsprite.spriteName);
				game.Do("click " + Wheel + "/WheelButton");
				// Without diamonds, a spin opens the store and the wheel stays in Wheelstart.
				Assert.True(Panel("StorePanel").activeSelf);
				Assert.Equal(BigWheelState.Wheelstart, panel.wheelState);

				ItemManager.instance.AddItem(ItemID.Diamond, 15);
				game.Do("click " + Wheel + "/WheelButton");
				// A spin costs 10 of the 15 diamonds, leaving 5.
				Assert.Equal(5, Count(1));
				Assert.Equal(BigWheelState.Wheeling, panel.wheelState);
				int coins = Count(2);
				game.Do("wait 4");
				Assert.Equal(BigWheelState.Wheelend, panel.wheelState);
				// The amount is the reward label's text after its first character.
				int won = int.Parse(panel.m_RewardInfo.NumLabel.text.Substring(1));
				// Only the item named in the reward label grows by the amount; the other one stays
				// as it was before the spin.
				int item = panel.m_RewardInfo.RewardName.text == "钻石" ? 1 : 2;
				Assert.Equal(item == 1 ? 5 + won : 5, Count(1));
				Assert.Equal(item == 2 ? coins + won : coins, Count(2));

				// A held free item 2001 pays for the spin, so neither diamonds nor coins change.
				ItemManager.instance.AddItem(2001, 1);
				int diamonds = Count(1);
				coins = Count(2);
				game.Do("click " + Wheel + "/WheelButton");
				Assert.Equal(0, Count(2001));
				Assert.Equal(diamonds, Count(1));
				Assert.Equal(coins, Count(2));
			});
		}

		[Fact]
		public void Wheel_spins_raise_the_star_until_the_reward_item_shows_the_big_win_and_starts_again()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				ItemManager.instance.AddItem(ItemID.Diamond, 1000);
				game.Do("send " + TestPanel + " OnBeginWheelClick");
				UIBigWheelMainPanel panel = UIBigWheelMainPanel.instance;
				int spins = 0;
				// Spins until the big-win panel shows, at most 40 times; 1000 diamonds cover every
				// spin at 10 each.
				for (; spins < 40 && !panel.m_BigWinPanel.BigWinPanelObj.activeSelf; spins++)
				{
					// Each spin before the big win has raised the saved star count for config 2 by
					// one.
					Assert.Equal(spins, PlayerUtils.GetInt("BigWheelManager.2", 0));
					game.Do("click " + Wheel + "/WheelButton");
					game.Do("wait 4");
				}
				Assert.True(panel.m_BigWinPanel.BigWinPanelObj.activeSelf);
				Assert.Equal("钻石", panel.m_BigWinPanel.rewardItemName.text);
				// After the big win the count restarts at 0.
				Assert.Equal(0, PlayerUtils.GetInt("BigWheelManager.2", -1));
			});
		}

		[Fact]
		public void The_test_panel_adds_coins_and_diamonds_opens_the_games_again_and_wipes_the_save()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				game.Do("send " + TestPanel + " OnAddCoinClick");
				game.Do("send " + TestPanel + " OnAddDiamondClick");
				// One tap of each test button gives 10000 coins and 300 diamonds.
				Assert.Equal(10000, Count(2));
				Assert.Equal(300, Count(1));
				// Key C opens the guess game, which saves the version for competition 1.
				game.Do("key C");
				Assert.True(Panel("UIGuessMainPanel").activeSelf);
				Assert.True(PlayerPrefs.HasKey("GuessCompetitionVersion.1"));
				// Left and opened again in the same run: the opening plays again.
				game.Do("click " + Guess + "/CloseButton");
				// The exit button in the confirm alert destroys the panel; closing alone only
				// asks.
				game.Do("click " + Guess + "/AlertPanel/ExitButton");
				Assert.Null(Panel("UIGuessMainPanel"));
				game.Do("key C");
				Assert.True(Panel("UIGuessMainPanel").activeSelf);
				game.Do("send " + TestPanel + " OnClearClick");
				// The clear button wipes the saved version key.
				Assert.False(PlayerPrefs.HasKey("GuessCompetitionVersion.1"));
				game.Do("send " + TestPanel + " OnBeginWheelClick");
				Assert.NotNull(UIBigWheelMainPanel.instance);
				// Opening the wheel from the test panel removes the test panel.
				Assert.Null(GameObject.Find(TestPanel));
			});
		}
	}
}
