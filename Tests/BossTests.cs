/*
 * Drives the boss war level end to end through a Session's scripted commands ("wait", "tap",
 * "swipe", "click", "key"), then reads the game's singletons directly to check the outcome of each
 * step. StartBoss enters the level, can mark the gift and tutorial as already seen, and fixes the
 * random seed; every test runs its body inside Isolated.Run. Helpers turn world positions into
 * screen taps, list enemies by state, poll a condition in 0.1 s steps, and play one simple move.
 * The wave test loops that move until the level completes.
 */
using System.Collections.Generic;
using System.Globalization;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The boss war, from a boss war level entered on the map, to the level's result.</summary>
	public class BossTests
	{
		/// <summary>The boss war level entered on the map (7: two waves of monkeys, then the rock boss;
		/// 17: the rock boss alone), which the runner's GameControl starts through its host;
		/// `returning` is a player who has had the gift and the tutorial.</summary>
		static Session StartBoss(bool returning, int level = 7)
		{
			Session game = LevelRunTests.EnterLevel(level);
			if (returning)
			{
				// Marks the first boss game as done; without it the start gives 10 of each
				// ammunition, as the first-game test checks.
				PlayerPrefs.SetInt("FirstBossGame", 1);
				// Marks the help as seen; unset, the help panel holds play back until it closes.
				PlayerPrefs.SetInt("FirstHelp13", 1);
			}
			// The monkeys' moves are random: each test sees the same ones, whatever the start drew.
			Random.seed = 0;
			// The flags are written before any "wait", so the session has not advanced past
			// entering the level yet.
			return game;
		}

		// Play has begun: the host called GameControl back, which started the run.
		static bool Playing
		{
			// This is the runner's state, separate from GameManager.gameState: in the first test
			// GameManager is at PREPARE while this is false, then START once it turns true.
			get { return Master.GameState == GameState.Running; }
		}

		static void Tap(Session game, Vector3 world)
		{
			// Gives pixel coordinates for the main camera; only x and y are sent, so the depth is
			// dropped.
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			// Invariant formatting keeps a dot as the decimal separator, e.g. "tap 512.5 300",
			// where a comma culture would write "512,5".
			game.Do("tap " + screen.x.ToString(CultureInfo.InvariantCulture) + " " + screen.y.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>A tap on an enemy coming, and the throw it makes.</summary>
		static NpcEnermy TapAnEnemy(Session game)
		{
			// Takes the first enemy still coming; if there is none, indexing throws, so callers
			// wait after the start before calling.
			NpcEnermy monkey = Enemies(EnermyState.NORMOL)[0];
			Tap(game, monkey.transform.position);
			// Gives the throw 0.2 s to land before callers check ammunition or the cooldown.
			game.Do("wait 0.2");
			return monkey;
		}

		static List<NpcEnermy> Enemies(EnermyState state)
		{
			List<NpcEnermy> list = new List<NpcEnermy>();
			// Only active objects are returned, so inactive enemies parked in the prefab pool are
			// not listed.
			foreach (NpcEnermy npc in Object.FindObjectsOfType<NpcEnermy>())
				if (npc.npcState == state)
					list.Add(npc);
			return list;
		}

		[Fact]
		public void The_host_starts_the_level_entered_with_the_sound_setting_the_intro_runs_and_play_calls_back()
		{
			Isolated.Run(() =>
			{
				// Music is turned off before entering, so the start reads the setting: soundState
				// CLOSE and a player volume of 0.
				AndroidStubs.PaymentJoy.MusicOn = false;
				Session game = StartBoss(true, 17);
				// The previous run's coins, which the war's start clears as a run's start does.
				GameDataManager.setVal(G_DataType.G_ENCRYPT_COINS_ROUND, 69);
				game.Do("wait 0.5");
				// curNum holds the level entered, 17 here.
				Assert.Equal(17, NpcManager.instance.curNpcBathManagerObj.GetComponent<NpcBathManager>().curNum);
				Assert.Equal(SoundState.CLOSE, GameManager.instence.soundState);
				Assert.True(GameObjectDiction.instance.isGameReady);
				// The true argument counts inactive children too, so pooled enemies are included.
				Assert.Equal(6, GameObjectDiction.instance.prefabPool.GetComponentsInChildren<NpcEnermy>(true).Length);
				Assert.Equal(GameState.PREPARE, GameManager.gameState);
				Assert.True(GameManager.instence.gameScene.activeSelf);
				Assert.NotNull(AvatarPlayer.instance.curModel.GetComponentInChildren<ModelControlAvatar>());
				// 0.5 s in, the intro is still in PREPARE and has not called back.
				Assert.False(Playing);

				// After 2 more seconds the intro ends, the scene object is hidden and the runner
				// is playing.
				game.Do("wait 2");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.False(GameManager.instence.gameScene.activeSelf);
				Assert.True(Playing);
				Assert.Equal(0, GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND));
				// The player has already moved forward along z.
				Assert.True(AvatarPlayer.instance.transform.position.z > 0);
				Assert.Equal(0f, AvatarPlayer.instance.playSound.volume);
			});
		}

		[Fact]
		public void The_level_starts_for_an_owned_role_other_than_the_first_with_that_roles_model()
		{
			Isolated.Run(() =>
			{
				ItemManager.instance.AddItem(101, 1);
				RoleManager.instance.curRoleID = 101;
				Session game = StartBoss(true);
				game.Do("wait 2.5");
				// Owned role 101 shows up as roleId 1 and loads the Role1 model under Player_Root.
				Assert.Equal(1, GameManager.roleId);
				Assert.True(Playing);
				Assert.Null(Find("LoadGameScenePanel"));
				Assert.NotNull(GameObject.Find("BossWar/Player_Root/Model/Role1(Clone)(Clone)"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void A_first_game_gives_both_ammunitions_and_calls_back_after_the_tutorial()
		{
			Isolated.Run(() =>
			{
				// No flags are set, so this is a first game.
				Session game = StartBoss(false);
				game.Do("wait 2.5");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.Equal(10, Count(ItemID.PLASTIC));
				Assert.Equal(10, Count(ItemID.GRASS_BULLET));
				// Weapon 1 is the one marked, and its button shows the 10 given.
				Assert.Equal(1, FireManager.instance.weaponIndex);
				Assert.Equal("10", WeaponUI.instance.weaponButton[1].weaponCount.text);
				Assert.True(NpcManager.instance.firstHelpPanel.activeSelf);
				// The help panel is up, so the callback waits.
				Assert.False(Playing);

				// Five more seconds close the help, then play starts and FirstBossGame is stored
				// as 1.
				game.Do("wait 5");
				Assert.True(Playing);
				Assert.Equal(1, PlayerPrefs.GetInt("FirstBossGame"));
			});
		}

		[Fact]
		public void A_tap_on_an_enemy_throws_the_marked_weapon_down_its_lane_and_spends_it()
		{
			Isolated.Run(() =>
			{
				// With 5 bombs, one throw leaves 4.
				ItemManager.instance.AddItem(ItemID.PLASTIC, 5);
				Session game = StartBoss(true);
				game.Do("wait 2.5");
				Assert.Equal(1, FireManager.instance.weaponIndex);
				Assert.Equal(WeaponUI.instance.weaponButton[1].transform.localPosition, WeaponUI.instance.ChooseParticle.transform.localPosition);
				game.Do("wait 1.5");
				NpcEnermy monkey = TapAnEnemy(game);
				Assert.Equal(4, Count(ItemID.PLASTIC));
				// The cooldown sprite fills on the throw and is empty again within a second.
				Assert.True(WeaponUI.instance.weaponButton[1].cdSprite.fillAmount > 0);
				game.Do("wait 1");
				Assert.Equal(0f, WeaponUI.instance.weaponButton[1].cdSprite.fillAmount);
				Assert.True(monkey.curAtt.health < monkey.avaAtt.health);
			});
		}

		[Fact]
		public void Finger_taps_kill_a_clinging_monkey_its_hits_hurt_to_death_and_a_revive_resumes()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true);
				// Eight seconds let monkeys reach the hurt points and start hitting the player.
				game.Do("wait 8");
				// Hurt point 0 is the left one, matching HitBoxLeft.
				NpcEnermy left = NpcManager.instance.NpcOnHurtPoint[0].GetComponent<NpcEnermy>();
				Assert.Equal(EnermyState.ONCAR, left.npcState);
				Assert.True(BossWarTest.instance.playerHealth < 100);
				Assert.Equal(AvatarPlayer.instance.curAtt.health, BossWarTest.instance.playerHealth);

				game.Do("tap BossWar/Player_Root/HitBoxLeft");
				game.Do("wait 0.6");
				// One finger tap leaves the monkey at 20 health; the second kills it and frees
				// hurt point 0.
				Assert.Equal(20, left.curAtt.health);
				game.Do("tap BossWar/Player_Root/HitBoxLeft");
				game.Do("wait 1");
				Assert.Equal(1, NpcManager.instance.deadNpcTotol);
				Assert.True(NpcManager.instance.isHurtPointClear[0]);

				// Ten undefended seconds bring the player to 0 and end the run.
				game.Do("wait 10");
				Assert.Equal(0, AvatarPlayer.instance.curAtt.health);
				Assert.True(BossWarTest.instance.isPlayerDead);
				Assert.Equal(GameState.END, GameManager.gameState);
				// The death ends the boss war level as failed.
				Assert.Equal("result_lose", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Equal(0, ModelLevelCompleteManager.instance.GetStarNum(7));
				Assert.Empty(LevelTests.Exceptions);

				// A revive with 100 health returns to START and clears every clinging monkey.
				GameManager.instence.PlayerFuHuo(100);
				game.Do("wait 0.5");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.Equal(100, AvatarPlayer.instance.curAtt.health);
				Assert.False(AvatarPlayer.instance.deadUITween.activeSelf);
				Assert.Empty(Enemies(EnermyState.ONCAR));
			});
		}

		/// <summary>
		/// Polls in 0.1 s waits until the condition holds or the time runs out, e.g. about 100
		/// waits for 10 s. The last check counts a condition met on the final wait.
		/// </summary>
		static bool WaitFor(Session game, System.Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds && !condition(); t += 0.1f)
				game.Do("wait 0.1");
			return condition();
		}

		[Fact]
		public void The_rock_bosss_volley_starts_a_QTE_that_blows_the_rocks_up_or_lets_them_hurt()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true, 17);
				// The boss's volley opens the first QTE list.
				Assert.True(WaitFor(game, () => GameObject.Find("BossUI/QTE/QTEList1") != null, 10));
				NpcEnermy boss = NpcManager.instance.curRockBoss.GetComponent<NpcEnermy>();
				// While the QTE is up, time runs at half speed with one rock in flight.
				Assert.Equal(0.5f, Time.timeScale);
				Assert.Single(Object.FindObjectsOfType<BossRockBullet>());
				// Clicking the first key restores normal speed and blows the rock up; the boss is
				// left at 40.
				game.Do("click BossUI/QTE/QTEList1/Key0/QTEButton(Clone)");
				game.Do("wait 0.1");
				Assert.Equal(1f, Time.timeScale);
				Assert.Empty(Object.FindObjectsOfType<BossRockBullet>());
				Assert.Equal(40, boss.curAtt.health);
				game.Do("wait 2");
				// The player still has full health.
				Assert.Equal(100, AvatarPlayer.instance.curAtt.health);

				// Waits for the next volley, which slows time again.
				Assert.True(WaitFor(game, () => Time.timeScale < 1, 10));
				// Left unanswered for 3 s, the rocks cost the player 20 health and the boss keeps
				// 40.
				game.Do("wait 3");
				Assert.Equal(80, AvatarPlayer.instance.curAtt.health);
				Assert.Equal(80, BossWarTest.instance.playerHealth);
				Assert.Equal(40, boss.curAtt.health);
			});
		}

		[Fact]
		public void A_swipe_up_throws_down_the_lane_it_ends_over()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true);
				game.Do("wait 2.5");
				foreach (Direction lane in new[] { Direction.LEFTOUT, Direction.RIGHT2 })
				{
					// The swipe is aimed at the lane's fire point, named after the lane.
					game.Do("swipe up BossWar/Player_Root/FirePointRoad" + (lane == Direction.LEFTOUT ? "LeftOut" : "Right2"));
					// The stone flies on, or is back in the pool after a hit.
					List<Bullet> stones = new List<Bullet>(Object.FindObjectsOfType<Bullet>());
					// A stone that already hit is back in the pool, inactive, so it is added from
					// there as well.
					stones.AddRange(GameObjectDiction.instance.prefabPool.GetComponentsInChildren<Bullet>(true));
					Assert.Contains(stones, b => b.direction == lane);
				}
			});
		}

		/// <summary>
		/// The order matches NpcOnHurtPoint: index 0 is left, index 1 is right.
		/// </summary>
		static readonly string[] HitBoxes = { "BossWar/Player_Root/HitBoxLeft", "BossWar/Player_Root/HitBoxRight" };

		/// <summary>One move of a player: a finger tap on a clinging monkey, else a throw at an enemy coming.</summary>
		static void PlayOneMove(Session game)
		{
			// Clinging monkeys come first; the return makes each call exactly one action.
			for (int i = 0; i < 2; i++)
			{
				// In the hammer state the finger tap is skipped, and the move falls through to a
				// throw.
				if (NpcManager.instance.NpcOnHurtPoint[i] != null && !AvatarPlayer.instance.curModel.isHammer)
				{
					game.Do("tap " + HitBoxes[i]);
					game.Do("wait 0.2");
					return;
				}
			}
			foreach (NpcEnermy npc in Enemies(EnermyState.NORMOL))
			{
				// Only enemies between 3 and 25 units below the player's z are tapped. For
				// example, with the player at 100, a monkey at 90 gives -10 and is tapped, while
				// one at 98 gives -2 and is skipped.
				float z = npc.transform.position.z - AvatarPlayer.instance.transform.position.z;
				if (npc.curAtt.health > 0 && z > -25 && z < -3)
				{
					Tap(game, npc.transform.position);
					break;
				}
			}
			// Each move ends with a 0.2 s wait, which matches the loop step of the caller.
			game.Do("wait 0.2");
		}

		[Fact]
		public void The_waves_of_the_level_table_come_in_turn_and_the_last_ends_the_level()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true);
				game.Do("wait 2");
				List<int> waves = new List<int>();
				bool bossBanner = false;
				// Sixty seconds of 0.2 s moves is the cap; the loop leaves as soon as the level
				// completes.
				for (float t = 0; t < 60 && !BossWarTest.instance.isLevelComplete; t += 0.2f)
				{
					PlayOneMove(game);
					int wave = NpcManager.instance.curNpcGenBath.bathNum;
					// A wave number is recorded only when it changes, giving [1, 2, 3] for the two
					// monkey waves and the boss.
					if (waves.Count == 0 || waves[waves.Count - 1] != wave)
						waves.Add(wave);
					// The or-assignment latches the boss banner if it was shown at any point.
					bossBanner |= ProvideBathLable.instance.bossProvide.activeSelf;
				}
				Assert.Equal(new[] { 1, 2, 3 }, waves);
				Assert.Equal(5, NpcManager.instance.npcTotal);
				Assert.True(bossBanner);
				Assert.Equal(1f, BathNum.instance.bossSlider.value);
				Assert.True(BossWarTest.instance.isLastBossDead);
				Assert.True(BossWarTest.instance.isLevelComplete);
				Assert.Equal(GameState.PAUSE, GameManager.gameState);
				// The level is won with the stars of the health left (30, 60, 90).
				int health = BossWarTest.instance.playerHealth;
				// Stars come from the health left, e.g. 75 gives 2 and 95 gives 3.
				Assert.Equal(health >= 90 ? 3 : health >= 60 ? 2 : 1, ModelLevelCompleteManager.instance.GetStarNum(7));
				Assert.Equal("result_win", Sprite("ModelLevelResultPanel/winOrLoseLabel"));
				Assert.Empty(LevelTests.Exceptions);
			});
		}

		[Fact]
		public void Choosing_a_stocked_weapon_selects_it_and_an_empty_one_asks_to_buy()
		{
			Isolated.Run(() =>
			{
				ItemManager.instance.AddItem(ItemID.PLASTIC, 1);
				Session game = StartBoss(true);
				game.Do("wait 2.5");
				// Weapon 0 is the stone and needs no stock.
				game.Do("click BossUI/WeaponUI/Weapon0");
				Assert.Equal(0, FireManager.instance.weaponIndex);
				game.Do("click BossUI/WeaponUI/Weapon1");
				Assert.Equal(1, FireManager.instance.weaponIndex);
				Assert.Equal(WeaponUI.instance.weaponButton[1].transform.localPosition, WeaponUI.instance.ChooseParticle.transform.localPosition);

				// An empty weapon offers the prop gift through DataController's pay dialog, the game
				// paused; unpaid, nothing is added, and closing goes on. The calls race's screen, opened
				// and closed before, leaves its endless type, which only a revive page's layout follows.
				GameDataManager.setVal(G_DataType.ENDLESS_GAME, 1);
				game.Do("click BossUI/WeaponUI/Weapon2");
				// The pay dialog pauses the game with a time scale of 0.
				Assert.Equal(0f, Time.timeScale);
				game.Do("click UI Root/PushPanel/btnBuy");
				game.Do("wait 0.1");
				// The charge is recorded, but unpaid, so no item is added.
				Assert.Equal(new[] { "12" }, AndroidStubs.PaymentJoy.Charges);
				Assert.Equal(1, Count(ItemID.PLASTIC));
				Assert.Equal(0, Count(ItemID.GRASS));
				game.Do("click UI Root/PushPanel/rlClose");
				Assert.Null(Find("PushPanel"));
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(1, FireManager.instance.weaponIndex);

				// Throwing the last bomb asks whether to buy more; unpaid falls back to the stone.
				game.Do("wait 1.5");
				// Throwing the only bomb opens the buy notice; confirming without payment leaves 0
				// bombs and the stone selected.
				TapAnEnemy(game);
				game.Do("click UI Root/NoticeBuyBulletUI/ConfirmButton");
				game.Do("wait 0.1");
				Assert.Equal(0, Count(ItemID.PLASTIC));
				Assert.Equal(0, FireManager.instance.weaponIndex);
				Assert.Equal(WeaponUI.instance.weaponButton[0].transform.localPosition, WeaponUI.instance.ChooseParticle.transform.localPosition);
				Assert.Equal(new[] { "12", "12" }, AndroidStubs.PaymentJoy.Charges);

				// A purchase the host reports is the bomb's ammunition, thrown without asking again.
				GameManager.instence.SucceedSdkBuy(5);
				Assert.Equal(5, Count(ItemID.PLASTIC));
				Assert.Equal(1, FireManager.instance.weaponIndex);
				game.Do("wait 1");
				TapAnEnemy(game);
				Assert.Equal(4, Count(ItemID.PLASTIC));
				// The throw after it records no new charge.
				Assert.Equal(2, AndroidStubs.PaymentJoy.Charges.Count);
			});
		}

		[Fact]
		public void Pause_stops_the_game_resume_goes_on_and_the_sound_setting_mutes()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true);
				game.Do("wait 3");
				Assert.Equal(1f, AvatarPlayer.instance.playSound.volume);
				// Space pauses: positions freeze and the volume drops to 0.
				game.Do("key Space");
				Assert.Equal(GameState.PAUSE, GameManager.gameState);
				float z = AvatarPlayer.instance.transform.position.z;
				NpcEnermy monkey = Enemies(EnermyState.NORMOL)[0];
				Vector3 at = monkey.transform.position;
				game.Do("wait 1");
				Assert.Equal(z, AvatarPlayer.instance.transform.position.z);
				Assert.Equal(at, monkey.transform.position);
				Assert.Equal(0f, AvatarPlayer.instance.playSound.volume);

				// On resume, the player and the monkey move again and the volume returns to 1.
				GameManager.instence.GameResume();
				game.Do("wait 0.5");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.True(AvatarPlayer.instance.transform.position.z > z);
				Assert.NotEqual(at, monkey.transform.position);
				Assert.Equal(1f, AvatarPlayer.instance.playSound.volume);

				// Closing the sound mutes the player during play as well.
				GameManager.instence.CheckSound(SoundState.CLOSE);
				game.Do("wait 0.1");
				Assert.Equal(0f, AvatarPlayer.instance.playSound.volume);
			});
		}
	}
}
