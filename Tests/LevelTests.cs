using System.Collections.Generic;
using Launcher;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The level mode's jobs (006_part): level data, entering a level, the world map.</summary>
	public class LevelTests
	{
		// Stands in for LevelModelInterface (010_part, not in the build), which DataController.Start
		// sets as ModelLevelUIController.ModelLevelImpl: the server's switches at the code's defaults,
		// no guide speech, no offers; it records the calls that leave the level screens.
		public class TestModelLevelInf : ModelLevelInf
		{
			public readonly List<string> Calls = new List<string>();
			ItemID roleId = ItemID.None;
			int gameBuyId;
			bool gameBuyShow;

			public void BackToMenu() { Calls.Add("BackToMenu"); }
			public void EnterModelLevel() { Calls.Add("EnterModelLevel"); }
			public void EndEndless() { Calls.Add("EndEndless"); }
			public void ShowPropUI() { Calls.Add("ShowPropUI"); }
			public void ShowUpgradeAll() { Calls.Add("ShowUpgradeAll"); }
			public void UpdatePlayer() { Calls.Add("UpdatePlayer"); }
			public void GamePanelOnClose() { Calls.Add("GamePanelOnClose"); }
			public void ChallengeZeroStar() { Calls.Add("ChallengeZeroStar"); }
			public void OnGameOver(bool isWin) { Calls.Add("OnGameOver " + isWin); }
			public void PlayMusic(PlayMusicID id) { Calls.Add("PlayMusic " + id); }
			public void PlayGameResultVoice() { }
			public void SendGameOverLog(bool isWin) { Calls.Add("SendGameOverLog " + isWin); }
			public bool startSpeak(int step, CallBack_Void_B result) { return false; }
			public void showSecondGame() { }
			public bool ShowFingerInButton() { return false; }
			public void ShowNotice(string title, string annotate, CallBack_Void_B result) { Calls.Add("ShowNotice " + title); result(true); }
			public string GetPayItemAnnotate(PayConfigItem item) { return item.priceInMoney + "元"; }
			public bool ShowBallonPackage(CallBack_Void_B result) { return false; }
			public bool isGameBuyShow() { return gameBuyShow; }
			public void setGameBuyShow(bool show) { gameBuyShow = show; }
			public int getGameBuyID() { return gameBuyId; }
			public void setGameBuyID(int itemId) { gameBuyId = itemId; }
			public void ShowGameBuy(int itemId) { Calls.Add("ShowGameBuy " + itemId); }
			public void ShowGameBuyRole(int itemId) { Calls.Add("ShowGameBuyRole " + itemId); }
			public bool ShowUpgradeBtnInLevelDesc(int level) { return false; }
			public bool DropBox() { return true; }
			public string GetDropBoxRate() { return ""; }
			public CardType GetRewardShowType(CardType defaultType) { return defaultType; }
			public Item GetCardVipReward() { return ItemManager.instance.CloneItem((int)ItemID.Coin, 1000); }
			public float getLettryFreeNumic() { return 1; }
			public float getRewardRate() { return 0; }
			public float getRewardNumic() { return 0; }
			public int GetCoinAdd(bool withBonus) { return 0; }
			public int getCurRoleID() { return (int)roleId; }
			public ItemID getRoleItemID() { return roleId; }
			public void setRoleItemID(ItemID id) { roleId = id; }
			public string getSpriteName(int itemId) { return ItemManager.instance.GetItem(itemId).spriteName; }
		}

		// What the engine logged as thrown (the frame loop logs a message's exception and goes on).
		public static readonly List<string> Exceptions = new List<string>();

		// Starts the game and does what DataController.Start (010_part) does for the level mode.
		public static Session Boot()
		{
			Application.logMessageReceived += (message, stack, type) =>
			{
				if (type == LogType.Exception)
					Exceptions.Add(message + "\n" + stack);
			};
			Session game = Session.Start();
			PayConfigManager.Initialize();
			ModelLevelManager.instance.Initialize();
			VIPManager.Init(new VIPTests.TestVIPInf());
			ModelLevelUIController.ModelLevelImpl = new TestModelLevelInf();
			LevelGiftManager.Initialize();
			PrivilegeManage.instance.Initialize();
			TaskCardsManager.intance.Initialize();
			return game;
		}

		// Clears levels up to `level` with two stars each, as a tap on each stage and a won run do.
		internal static void Clear(int level)
		{
			for (int id = 1; id <= level; id++)
			{
				ModelLevelManager.instance.CurLevelID = ModelLevelManager.instance.CurBearStandAt = id;
				ModelLevelManager.instance.gameOverAndGetReward(ModelLevelManager.instance.getModelLevelMessage(id).getStarCondition()[1], true);
			}
		}

		internal static GameObject Find(string path) { return GameObject.Find("UI Root/" + path); }

		internal static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

		[Fact]
		public void Level_data_loads_and_entering_needs_the_level_before_and_spends_8_stamina()
		{
			Isolated.Run(() =>
			{
				Session game = Boot();
				ModelLevelManager levels = ModelLevelManager.instance;
				Assert.Equal(20, levels.getLevelNumber());
				Assert.Equal(new[] { 300, 600, 900 }, levels.getModelLevelMessage(1).getStarCondition());
				Assert.Equal(200, levels.getModelLevelMessage(1).getStarReward()[1][0].Count);
				Assert.Equal((int)LevelType.EndlessBoss, levels.getModelLevelMessage(20).levelType);
				Assert.Equal(40, levels.getPhysicalNumber());
				Assert.Equal("0:00", levels.getRemainTimeForRecoverPhysicalString());

				UIMapManager.instance.ShowMap();
				game.Do("send UI Root/LevelMap1/items1 Execute");
				Assert.Equal("第2关", Text("ModelLevelShowPanel/m_tileLevel"));
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Assert.Equal("上一关尚未通过，无法进入游戏！", Text("AlertTip/Label"));
				Assert.Null(Find("PrivilegePanel"));

				game.Do("send UI Root/LevelMap1/items0 Execute");
				game.Do("send UI Root/ModelLevelShowPanel clickEnterGameButton");
				Assert.Equal(40, levels.getPhysicalNumber());
				game.Do("send UI Root/PrivilegePanel onClickStartGame");
				Assert.Equal(32, levels.getPhysicalNumber());
				Assert.Null(Find("LevelMap1"));
				Assert.Contains("EnterModelLevel", ((TestModelLevelInf)ModelLevelUIController.ModelLevelImpl).Calls);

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
				game.Do("send UI Root/LevelMap1 NextMap");
				game.Do("wait 1");
				Assert.Null(Find("LevelMap1"));
				Assert.Equal(11, UIMapManager.instance.curMap.items[0].level);
				game.Do("send UI Root/LevelMap2 NextMap");
				Assert.Equal("LevelMap1", UIMapManager.instance.curMap.name);
				game.Do("send UI Root/LevelMap1 OnClose");
				Assert.Null(Find("LevelMap1"));
				Assert.Equal(new[] { "PlayMusic 切换界面", "PlayMusic 切换界面", "BackToMenu" }, ((TestModelLevelInf)ModelLevelUIController.ModelLevelImpl).Calls);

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
				Assert.Equal(1, Find("LevelMap1").GetComponent<LevelMapUI>().items[0].level);
				Assert.Empty(Exceptions);
			});
		}
	}
}
