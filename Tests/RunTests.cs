using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>
	/// The endless run (scene 2), from the home screen: its mode button opens the map,
	/// whose endless button starts the run. The road (Resources/Roads/Scene1): the scene's first
	/// road from z 0, then from the map list Road1 at 150 (coins on the middle lane at 160-180, a
	/// shield at 190, rocks on the right lane at 210 and the left at 245) and Road2 at 300 (the
	/// trigger zones), and so on; the player starts at z 10 on the middle lane and runs at 20 a second.
	/// </summary>
	public class RunTests
	{
		/// <summary>The game started and the run entered with the current role at that level (its hearts) in that skin.</summary>
		internal static Session StartRun(int roleLevel, int skin = 0)
		{
			Session game = Session.Start();
			ItemManager.instance.UpgradeItemTo(RoleManager.instance.curRoleID, roleLevel);
			RoleManager.instance.getRoleAttr(RoleManager.instance.curRoleID).SelectedSkin = skin;
			game.Do("click UI Root/SelectModelUI/btnAdvance");
			// The map's first-time speech (two lines of 3 s) holds its buttons until it ends.
			game.Do("wait 7");
			game.Do("send UI Root/LevelMap1 EnterEndless");
			return game;
		}

		static PlayerControl Player
		{
			get { return PlayerControl.Instance; }
		}

		/// <summary>Runs until the player is at z or beyond.</summary>
		internal static void RunTo(Session game, float z)
		{
			for (int i = 0; i < 400 && Player.trans.position.z < z; i++)
				game.Do("wait 0.1");
			Assert.True(Player.trans.position.z >= z);
		}

		// The score beyond the distance run: what combos and bonuses added.
		static int Bonus
		{
			get { return Mathf.RoundToInt(DynamicData.RunScore - DynamicData.RunDistance); }
		}

		static string[] Hearts()
		{
			return System.Array.ConvertAll(GameRunUI.instance.spBloods.ToArray(), heart => heart.spriteName);
		}

		[Fact]
		public void A_run_loads_builds_the_saved_role_and_skin_plays_the_intro_then_shows_the_HUD_and_runs()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(1, 1);
				Assert.True(Panel("LoadGameScenePanel").activeSelf);

				game.Do("wait 0.5");
				Assert.False(Panel("LoadGameScenePanel").activeSelf);
				GameObject boat = Player.shipsContrl.Boat;
				Assert.Equal("Player_1(Clone)", boat.name);
				Assert.Equal(Player.shipsContrl.PlayerContainer.transform, boat.transform.parent);
				Assert.True(boat.transform.Find("skin1").gameObject.activeSelf);
				Assert.False(boat.transform.Find("skin0").gameObject.activeSelf);
				Assert.Equal(GameState.Start, Master.GameState);
				Assert.True(boat.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("OpenningShow"));
				Camera follow = CameraFollow.Instance.GetComponent<Camera>();
				Assert.False(follow.enabled);
				Assert.True(Panel("SkipCGPanel").activeSelf);
				Assert.Null(Panel("BearGameRunPanel"));

				game.Do("wait 4");
				Assert.Equal(GameState.Running, Master.GameState);
				Assert.True(follow.enabled);
				Assert.True(Panel("BearGameRunPanel").activeSelf);
				Assert.False(Panel("SkipCGPanel").activeSelf);
				Assert.Equal("blood_light", Hearts()[0]);
				Assert.True(Player.trans.position.z > 10);
			});
		}

		[Fact]
		public void The_skip_button_ends_the_intro_at_once()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(1);
				game.Do("wait 0.5");
				game.Do("click UI Root/SkipCGPanel/SkipButton");
				Assert.Equal(GameState.Running, Master.GameState);
				game.Do("wait 1");
				Assert.True(Panel("BearGameRunPanel").activeSelf);
				Assert.False(Panel("SkipCGPanel").activeSelf);
				Assert.True(CameraFollow.Instance.GetComponent<Camera>().enabled);
			});
		}

		[Fact]
		public void The_roads_come_from_the_map_list_ahead_with_their_groups_and_go_back_to_the_cache_behind()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(1);
				game.Do("wait 4");
				Ground first = GameObject.Find("Game/Grounds/Road1").GetComponent<Ground>();
				Ground next = first.nextGround;
				Assert.Equal("Road1", next.name);
				Assert.Equal(150f, next.transform.position.z);
				Transform group = next.transform.Find("Group1");
				Assert.Equal(190f, group.GetComponentInChildren<PropSpawn>().transform.position.z);
				Assert.Equal(new Vector3(12, 0, 200), next.transform.Find("Builds1/House").position);
				Assert.Empty(group.GetComponentsInChildren<PickupSpawn>());
				Assert.Empty(group.GetComponentsInChildren<ObstacleComponent>());

				// Each shows as the player comes within 120 of it.
				RunTo(game, 45);
				Assert.Equal(3, group.GetComponentsInChildren<PickupSpawn>().Length);
				RunTo(game, 95);
				Assert.Equal(new Vector3(5, 0, 210), group.GetComponentInChildren<ObstacleComponent>().transform.position);
				RunTo(game, 200);
				Assert.True(first == null);
				Ground zones = next.nextGround;
				Assert.Equal("Road2", zones.name);
				Assert.Equal(300f, zones.transform.position.z);

				RunTo(game, 330);
				Assert.False(next.gameObject.activeSelf);
				RunTo(game, 345);
				Assert.Same(next, zones.nextGround);
				Assert.True(next.gameObject.activeSelf);
				Assert.Equal(450f, next.transform.position.z);
			});
		}

		[Fact]
		public void Swipes_move_the_player_coins_count_a_shielded_hit_makes_a_combo_and_a_hit_costs_hearts()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(3);
				game.Do("wait 4");
				game.Do("swipe up");
				Assert.True(Player.character.isJump);
				Assert.True(Player.trans.position.y > 1.5f);
				game.Do("wait 0.3");
				Assert.False(Player.character.isJump);
				game.Do("swipe down");
				Assert.True(Player.character.isRoll);

				RunTo(game, 192);
				Assert.Equal(3, GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND));
				Assert.True(Player.character.isShield);
				game.Do("swipe right");
				Assert.Equal(1, Player.character.trackId);
				Assert.Equal(5f, Player.trans.position.x);
				RunTo(game, 215);
				Assert.False(Player.character.isShield);
				Assert.Equal(100, Bonus);
				Assert.True(GameRunUI.instance.mCombo.rlNormalContent.activeSelf);
				Assert.Equal(3, Healthy.instance.HealthyValue);

				game.Do("swipe left");
				game.Do("swipe left");
				Assert.Equal(-1, Player.character.trackId);
				RunTo(game, 250);
				Assert.Equal(1, Healthy.instance.HealthyValue);
				Assert.Equal(new[] { "blood_light", "blood_dark", "blood_dark", "blood_dark", "blood_dark" }, Hearts());
				Assert.Equal(GameState.Running, Master.GameState);
			});
		}

		[Fact]
		public void A_hit_on_the_last_heart_kills()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(1);
				game.Do("wait 4");
				game.Do("swipe left");
				RunTo(game, 240);
				game.Do("wait 0.5");
				Assert.Equal(GameState.Die, Master.GameState);
				Assert.True(Player.IfDie);
				Assert.Equal(0, Healthy.instance.HealthyValue);
			});
		}

		[Fact]
		public void The_trigger_zones_do_what_they_say_as_the_player_passes()
		{
			Isolated.Run(() =>
			{
				Session game = StartRun(3);
				game.Do("wait 4");
				RunTo(game, 315);
				Assert.True(Player.isRowing);
				game.Do("swipe right");
				RunTo(game, 330);
				Assert.False(Player.isRowing);
				Assert.Equal(1, Player.character.trackId);
				RunTo(game, 340);
				Assert.Equal(0, Player.character.trackId);
				Assert.False(Player.isBalanceShift);

				RunTo(game, 350);
				Assert.True(Player.character.isRideStop);
				RunTo(game, 360);
				Assert.False(Player.character.isRideStop);

				RunTo(game, 370);
				Transform zones = GroundManager.instance.curGround.transform;
				Assert.False(zones.Find("Group1/Burger").gameObject.activeSelf);
				Assert.NotNull(Panel("BearGameRunPanel").transform.Find("Gold50Particle(Clone)"));
				Assert.Equal("pingguo", GameRunUI.instance.bingganSprite.spriteName);

				RunTo(game, 380);
				Assert.True(GameControl.instance.playerFlags.isShield);
				RunTo(game, 390);
				Assert.False(GameControl.instance.playerFlags.isShield);
				Assert.False(zones.Find("Group1/Bomb").gameObject.activeSelf);
				Assert.Equal(50, Bonus);
				Assert.Equal(3, Healthy.instance.HealthyValue);
				RunTo(game, 400);
				Assert.Equal(2, Healthy.instance.HealthyValue);

				// The road comes round again from the cache (at 600) with its one-shot zones back on.
				RunTo(game, 610);
				Assert.Same(zones, GroundManager.instance.curGround.transform);
				Assert.True(zones.Find("Group1/Burger").gameObject.activeSelf);
				Assert.True(zones.Find("Group1/Bomb").gameObject.activeSelf);
			});
		}
	}
}
