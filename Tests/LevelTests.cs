/*
 * Boots the game for the level-mode tests, collects logged exceptions and clears levels in bulk,
 * then checks level data, entering a level and the world map. Boot subscribes to
 * Application.logMessageReceived, starts a Session and saves the map's first-speech flag. Clear
 * then writes wins straight through ModelLevelManager without playing. LevelResultTests and
 * LevelRunTests build on these helpers, and every fact in all three classes ends by asserting that
 * Exceptions stayed empty.
 */
using System.Collections.Generic;
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The level mode's jobs: level data, entering a level, the world map.</summary>
	public class LevelTests
	{
		// What the engine logged as thrown (the frame loop logs a message's exception and goes on).
		public static readonly List<string> Exceptions = new List<string>();

		// Starts the game (DataController's boot loads the level mode and hands it LevelModelInterface)
		// for a player who has heard the map's first speech.
		public static Session Boot()
		{
			Application.logMessageReceived += (message, stack, type) =>
			{
				// Only exceptions are kept, each with its stack. Each Boot adds another handler
				// that writes to the same static list.
				if (type == LogType.Exception)
					Exceptions.Add(message + "\n" + stack);
			};
			Session game = Session.Start();
			PlayerUtils.Save("speak_system_level0", 1);
			return game;
		}

		// Clears levels up to `level` with two stars each, as a tap on each stage and a won run do.
		internal static void Clear(int level)
		{
			for (int id = 1; id <= level; id++)
			{
				// Both the current level and the stand position are set to the id before the
				// reward call.
				ModelLevelManager.instance.CurLevelID = ModelLevelManager.instance.CurBearStandAt = id;
				// Index 1 of the star conditions is the second threshold, so each level ends with
				// two stars. For level 1, [300, 600, 900] gives 600.
				ModelLevelManager.instance.gameOverAndGetReward(ModelLevelManager.instance.getModelLevelMessage(id).getStarCondition()[1], true);
			}
		}

		[Fact]
		public void Level_data_loads_and_entering_needs_the_level_before_and_spends_8_stamina()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				ModelLevelManager levels = ModelLevelManager.instance;
				// Expects 20 levels, level 1's thresholds of 300, 600 and 900 with 200 as the
				// first item of star reward 1, level 20 as an EndlessBoss level, 40 stamina and no
				// recovery time left.
				Assert.Equal(20, levels.getLevelNumber());
				Assert.Equal(new[] { 300, 600, 900 }, levels.getModelLevelMessage(1).getStarCondition());
				Assert.Equal(200, levels.getModelLevelMessage(1).getStarReward()[1][0].Count);
				Assert.Equal((int)LevelType.EndlessBoss, levels.getModelLevelMessage(20).levelType);
				Assert.Equal(40, levels.getPhysicalNumber());
				Assert.Equal("0:00", levels.getRemainTimeForRecoverPhysicalString());

				UIMapManager.instance.ShowMap();
				// items1 is level 2, which stays locked until level 1 is won. Its details open,
				// but entering is refused and no privilege panel opens.
				game.Do("send UI Root/LevelMap1/items1 Execute");
				Assert.Equal("第2关", Text("ModelLevelShowPanel/m_tileLevel"));
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Assert.Equal("上一关尚未通过，无法进入游戏！", Text("AlertTip/Label"));
				Assert.Null(Find("PrivilegePanel"));

				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				// Stamina is unchanged after the details' enter button and drops from 40 to 32
				// when the privilege panel starts the game.
				Assert.Equal(40, levels.getPhysicalNumber());
				game.Do("send UI Root/PrivilegePanel onClickStartGame");
				Assert.Equal(32, levels.getPhysicalNumber());
				Assert.Null(Find("LevelMap1"));
				game.Do("wait 0.1");
				Assert.Equal(3, Engine.CurrentScene);

				// 32 − 25 = 7, which is below the 8 a level costs. Entry is refused and the
				// recovery timer is expected between 295 and 300 seconds.
				ItemManager.instance.UseItem(ItemID.PHYSICAL, 25);
				UIMapManager.instance.ShowMap();
				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Assert.Equal("体力不足，无法进入关卡！", Text("AlertTip/Label"));
				Assert.Equal(7, levels.getPhysicalNumber());
				Assert.InRange(levels.getRemainTimeForRecoverPhysicalInt(), 295, 300);
				Assert.Empty(Exceptions);
			});
		}

		[Fact]
		public void The_map_opens_at_the_current_levels_page_pages_and_shows_each_stage()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				LevelMapUI page = UIMapManager.instance.curMap;
				Assert.Equal("LevelMap1", page.name);
				Assert.Equal(Color.white, page.items[0].spBackground.color);
				Assert.Equal(Color.grey, page.items[1].spBackground.color);
				// NextMap swaps the page: LevelMap1 is removed and the new page starts at level
				// 11.
				game.Do("send UI Root/LevelMap1 NextMap");
				game.Do("wait 1");
				Assert.Null(Find("LevelMap1"));
				Assert.Equal(11, UIMapManager.instance.curMap.items[0].level);
				// From the second of the two pages, NextMap comes back to LevelMap1.
				game.Do("send UI Root/LevelMap2 NextMap");
				Assert.Equal("LevelMap1", UIMapManager.instance.curMap.name);
				game.Do("send UI Root/LevelMap1 OnClose");
				Assert.Null(Find("LevelMap1"));
				Assert.NotNull(Find("MainPanel"));

				// With 11 cleared, the map opens at page 2. There level 12 is open, with digits
				// level_2 then level_1 and the pickup icon. Level 11 shows stars close, close,
				// open, and level 13 is grey with its stars hidden.
				Clear(11);
				UIMapManager.instance.ShowMap();
				game.Do("wait 1");
				page = UIMapManager.instance.curMap;
				Assert.Equal("LevelMap2", page.name);
				MapItem stage = page.items[1];
				Assert.Equal(12, stage.level);
				Assert.Equal(new[] { "level_2", "level_1" }, stage.spNums.ConvertAll(num => num.spriteName));
				Assert.Equal("map_icon_pickup", stage.spBackground.spriteName);
				Assert.Equal(Color.white, stage.spBackground.color);
				Assert.Equal(new[] { "map_starclose", "map_starclose", "map_staropen" }, page.items[0].spStars.ConvertAll(star => star.spriteName));
				Assert.Equal(Color.grey, page.items[2].spBackground.color);
				Assert.False(page.items[2].spStars[0].gameObject.activeSelf);
				game.Do("send UI Root/LevelMap2 PreMap");
				// PreMap returns to page 1, whose first stage is level 1.
				Assert.Equal(1, Find("LevelMap1").GetComponent<LevelMapUI>().items[0].level);
				Assert.Empty(Exceptions);
			});
		}
	}
}
