using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tests.LevelTests;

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
			game.Do("click UI Root/SelectModelUI/btnAdvance");
			game.Do("send UI Root/LevelMap" + ((level - 1) / 10 + 1) + "/items" + ((level - 1) % 10) + " Execute");
			game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
			game.Do("send UI Root/PrivilegePanel onClickStartGame");
			return game;
		}

		/// <summary>Runs until the level ends (at most that long).</summary>
		internal static void RunLevel(Session game, float seconds)
		{
			for (float t = 0; t < seconds && LevelModelManager.Instance.isLevelStart && !LevelModelManager.Instance.isComplete; t += 0.5f)
				game.Do("wait 0.5");
		}

		static string Sprite(string path) { return Find(path).GetComponent<UISprite>().spriteName; }

		[Fact]
		public void A_level_from_the_map_spends_stamina_runs_its_kind_with_its_goal_on_the_HUD_and_ends_in_its_stars_the_cards_and_the_menu()
		{
			Isolated.Run(() =>
			{
				Session game = EnterLevel(3);
				Assert.Equal(32, ItemManager.instance.GetItem(ItemID.PHYSICAL).Count);
				Assert.Equal(3, Engine.CurrentScene);
				Assert.Equal(LevelType.GetCoin, LevelModelManager.Instance.type);
				game.Do("wait 0.5");
				game.Do("click UI Root/SkipCGPanel/SkipButton");
				game.Do("wait 5");
				const string top = "ModelLevelGamePanel/mTopProgress/";
				Assert.Equal("[FFFFFF]第3关[-][E8EA35]收集金币[-]", Text(top + "rlTopInfo/labTarget"));
				Assert.Equal("收集金币 X个", Text("ModelLevelGamePanel/mProgress/labTarget"));
				Assert.Equal(GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND) + "/10", Text(top + "rlLeftInfo/labProgress"));

				RunLevel(game, 40);
				Assert.Equal(GameState.LevelComplete, Master.GameState);
				Assert.Equal(30, (int)ModelLevelManager.instance.getPoint());
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Equal("ye_light_1", Sprite("ModelLevelResultPanel/starts2/spLogo"));
				Assert.Equal(3, ModelLevelCompleteManager.instance.GetStarNum(3));
				Assert.Equal(3, ItemManager.instance.GetItem(ItemID.CUR_OPEN_LEVEL_ID).Count);

				game.Do("wait 1.5");
				game.Do("click UI Root/CardUI/mBtnStartGuidStep");
				game.Do("send UI Root/CardUI/cards0 OnClickCard");
				game.Do("wait 1");
				game.Do("send UI Root/LevelOverRewardUI OnCollect");
				game.Do("wait 2");
				game.Do("send UI Root/CardUI OnClose");
				Assert.Null(Find("CardUI"));
				game.Do("wait 3");
				game.Do("send UI Root/ModelLevelResultPanel OnClose");
				game.Do("wait 1");
				Assert.Equal(1, Engine.CurrentScene);
				Assert.NotNull(Find("MainPanel"));
				game.Do("click UI Root/MainPanel/btnStartGame");
				Assert.NotNull(Find("LevelMap1"));
				Assert.Empty(Exceptions);
			});
		}
	}
}
