using UnityEngine;
using static Launcher.RunScene;

namespace Launcher
{
	/// <summary>
	/// Scenes 3 and 4, the level modes (LTUIInterface.GoToLevelModelScene: 4 for a plot map), as their
	/// scene files would hold them: the run's scene (Launcher/RunScene.cs) with GameControl in level
	/// mode, the level's driver (LevelModelManager) and, under the ground manager, each level's map
	/// list (the child "Level&lt;id&gt;", GroundManager.InitLevelModel): the coin road with the prop
	/// race's buff props (Resources/Roads/Scene1/Road3), in a level to beat the boss a boss stretch
	/// (GroundManager's special entry 1, Resources/Roads/Boss), then the obstacle road; and its reward
	/// activity (RewardItem: the red envelopes of the red envelope race, one every 100 to 200 m). The
	/// racers' manager (CharacterManager) holds, in a level to catch an NPC, the runner to catch,
	/// ahead on the middle lane; in a prop race its racers. A boss war level holds the boss game's
	/// objects (Launcher/BossScene.cs) and the run's managers without a player or an intro:
	/// GameControl starts the war through BossWarTest.
	/// </summary>
	static class LevelScene
	{
		public static void Build()
		{
			ModelLevelMessage level = ModelLevelManager.instance.getModelLevelMessage();
			if (level.levelType == (int)LevelType.BossWar)
			{
				BossScene.Build();
				GameObject managers = new GameObject("GameControl");
				managers.SetActive(false);
				managers.AddComponent<GameControl>();
				managers.AddComponent<AssetManager>();
				managers.AddComponent<SpawnManager>();
				managers.AddComponent<TutorialManager>();
				managers.SetActive(true);
			}
			else
				RunScene.Build();

			GameControl game = GameControl.instance;
			game.isLevelMode = true;
			// The new player's level starts with the tutorial's road.
			game.GetComponent<AssetManager>().tutorialRoadCount = 1;
			game.gameObject.AddComponent<LevelModelManager>();
			for (int id = 1; id <= ModelLevelManager.instance.getLevelNumber(); id++)
			{
				GameObject list = new GameObject("Level" + id);
				list.transform.parent = game.transform;
				list.AddComponent<MapRandom>().mapConfigs = ModelLevelManager.instance.getModelLevelMessage(id).levelType == (int)LevelType.KillBoss
					? new[] { Map(3), new MapConfig { type = MapType.Special, mapID = 1 }, Map(1) } : new[] { Map(3), Map(1) };
				RewardItem redEnvelopes = list.AddComponent<RewardItem>();
				redEnvelopes.minDistance = 100;
				redEnvelopes.maxDistance = 200;
			}
			if (level.levelType == (int)LevelType.BossWar)
				return;

			// The racers: the runner to catch, ahead and slower, keeping its lane; or the prop race's
			// two, beside the player on the side lanes. The buff props' icons by kind (a SkillType).
			CharacterManager racers = game.gameObject.AddComponent<CharacterManager>();
			racers.propSpriteNames = new[] { "", "buff_speedup", "buff_magnet", "buff_shield" };
			if (level.levelType == (int)LevelType.CatchNPC)
				racers.npcs = new[] { Racer("Runner", game.transform.parent, 0, 70, 10, 1000) };
			else if (level.levelType == (int)LevelType.BuffPropMatch)
				racers.npcs = new[] { Racer("Racer1", game.transform.parent, -5, 10, 20, 2), Racer("Racer2", game.transform.parent, 5, 10, 20, 2) };
		}

		static NPCControl Racer(string name, Transform parent, float x, float z, float speed, float laneTime)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.transform.parent = parent;
			go.transform.position = new Vector3(x, 1, z);
			NPCControl npc = go.AddComponent<NPCControl>();
			npc.currentSpeed = speed;
			npc.minLaneTime = npc.maxLaneTime = laneTime;
			go.SetActive(true);
			return npc;
		}
	}
}
