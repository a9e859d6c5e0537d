using System.Collections.Generic;
using AndroidStubs;
using Launcher;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The boss war (001_part, 003_part), from the boss scene's start with its host.</summary>
	public class BossTests
	{
		/// <summary>Stands in for 010's DataController, the BossInf not in the build yet: asked to sell
		/// ammunition, it charges for it through the billing SDK.</summary>
		class Shop : BossInf
		{
			public List<string> asked = new List<string>();

			public void OnPayByBossBuyBullet(int _count, bool _isEmpty)
			{
				asked.Add(_count + " " + _isEmpty);
				PaymentManager.instance.StartBuyItem(1, ItemID.PLASTIC, 10);
			}

			public bool IsPushSDK(int num) { return true; }
		}

		static Shop shop;
		static int callbacks;

		/// <summary>Scene 5 with the host; `returning` is a player who has had the gift and the tutorial.
		/// The host is then started as the runner's GameControl starts it.</summary>
		static Session StartBoss(bool returning, int levelSelect = 1, int life = 100)
		{
			Session game = Session.Start();
			if (returning)
			{
				PlayerPrefs.SetInt("FirstBossGame", 1);
				PlayerPrefs.SetInt("FirstHelp13", 1);
			}
			PortMgr.bossInf = shop = new Shop();
			Engine.LoadScene(5);
			game.Do("wait 0.1");
			BossWarTest.instance.levelSelect = levelSelect;
			BossWarTest.instance.playerLife = life;
			BossWarTest.instance.Init(() => callbacks++);
			return game;
		}

		static void Tap(Vector3 world)
		{
			Vector3 screen = GameManager.instence.GameCamera.WorldToScreenPoint(world);
			InputFeed.Tap(new Vector2(screen.x, screen.y));
		}

		static List<NpcEnermy> Enemies(EnermyState state)
		{
			List<NpcEnermy> list = new List<NpcEnermy>();
			foreach (NpcEnermy npc in Object.FindObjectsOfType<NpcEnermy>())
				if (npc.npcState == state)
					list.Add(npc);
			return list;
		}

		[Fact]
		public void The_host_starts_the_game_the_intro_runs_and_play_calls_back()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true);
				game.Do("wait 0.5");
				Assert.True(GameObjectDiction.instance.isGameReady);
				Assert.Equal(6, GameObjectDiction.instance.prefabPool.GetComponentsInChildren<NpcEnermy>(true).Length);
				Assert.Equal(GameState.PREPARE, GameManager.gameState);
				Assert.True(GameManager.instence.gameScene.activeSelf);
				Assert.NotNull(AvatarPlayer.instance.curModel.GetComponentInChildren<ModelControlAvatar>());
				Assert.Equal(0, callbacks);

				game.Do("wait 2");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.False(GameManager.instence.gameScene.activeSelf);
				Assert.Equal(1, callbacks);
				Assert.True(AvatarPlayer.instance.transform.position.z > 0);
			});
		}

		[Fact]
		public void A_first_game_gives_both_ammunitions_and_calls_back_after_the_tutorial()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(false);
				game.Do("wait 2.5");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.Equal(10, ItemManager.instance.GetItem(ItemID.PLASTIC).Count);
				Assert.Equal(10, ItemManager.instance.GetItem(ItemID.GRASS_BULLET).Count);
				Assert.Equal(1, FireManager.instance.weaponIndex);
				Assert.Equal("10", WeaponUI.instance.weaponButton[1].weaponCount.text);
				Assert.True(NpcManager.instance.firstHelpPanel.activeSelf);
				Assert.Equal(0, callbacks);

				game.Do("wait 5");
				Assert.Equal(1, callbacks);
				Assert.Equal(1, PlayerPrefs.GetInt("FirstBossGame"));
			});
		}

		[Fact]
		public void A_tap_on_an_enemy_throws_the_chosen_weapon_down_its_lane_and_spends_it()
		{
			Isolated.Run(() =>
			{
				ItemManager.instance.AddItem(ItemID.PLASTIC, 5);
				Session game = StartBoss(true);
				game.Do("wait 2.5");
				game.Do("click BossUI/WeaponUI/Weapon1");
				Assert.Equal(1, FireManager.instance.weaponIndex);
				game.Do("wait 1.5");
				NpcEnermy monkey = Enemies(EnermyState.NORMOL)[0];
				Tap(monkey.transform.position);
				game.Do("wait 0.2");
				Assert.Equal(4, ItemManager.instance.GetItem(ItemID.PLASTIC).Count);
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
				game.Do("wait 8");
				NpcEnermy left = NpcManager.instance.NpcOnHurtPoint[0].GetComponent<NpcEnermy>();
				Assert.Equal(EnermyState.ONCAR, left.npcState);
				Assert.True(BossWarTest.instance.playerHealth < 100);
				Assert.Equal(AvatarPlayer.instance.curAtt.health, BossWarTest.instance.playerHealth);

				Tap(GameObject.Find("BossWar/Player_Root/HitBoxLeft").transform.position);
				game.Do("wait 0.6");
				Assert.Equal(20, left.curAtt.health);
				Tap(GameObject.Find("BossWar/Player_Root/HitBoxLeft").transform.position);
				game.Do("wait 1");
				Assert.Equal(1, NpcManager.instance.deadNpcTotol);
				Assert.True(NpcManager.instance.isHurtPointClear[0]);

				game.Do("wait 10");
				Assert.Equal(0, AvatarPlayer.instance.curAtt.health);
				Assert.True(BossWarTest.instance.isPlayerDead);
				Assert.Equal(GameState.END, GameManager.gameState);

				GameManager.instence.PlayerFuHuo(100);
				game.Do("wait 0.5");
				Assert.Equal(GameState.START, GameManager.gameState);
				Assert.Equal(100, AvatarPlayer.instance.curAtt.health);
				Assert.False(AvatarPlayer.instance.deadUITween.activeSelf);
				Assert.Empty(Enemies(EnermyState.ONCAR));
			});
		}

		[Fact]
		public void Explore()
		{
			Isolated.Run(() =>
			{
				Session game = StartBoss(true, 2);
				for (int k = 0; k < 40; k++)
				{
					game.Do("wait 0.25");
					NpcEnermy boss = NpcManager.instance.curRockBoss ? NpcManager.instance.curRockBoss.GetComponent<NpcEnermy>() : null;
					GameObject list = GameObject.Find("BossUI/QTE/QTEList1");
					System.Console.WriteLine(Time.time + " ts " + Time.timeScale + " boss " + (boss ? boss.npcState + " " + boss.curAtt.health + " " + (boss.transform.position - AvatarPlayer.instance.transform.position) + " act " + boss.gameObject.activeInHierarchy : "-") + " list " + (list != null) + " hp " + AvatarPlayer.instance.curAtt.health + " qte " + QTE.instance.hitKeyCount);
				}
			});
		}
	}
}
