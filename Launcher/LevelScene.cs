using UnityEngine;

namespace Launcher
{
	/// <summary>
	/// Scenes 3 and 4, the level modes (LTUIInterface.GoToLevelModelScene: 4 for a plot map), as their
	/// scene files would hold them: the run's scene (Launcher/RunScene.cs) with GameControl in level
	/// mode, the level's driver (LevelModelManager) and, under the ground manager, each level's map
	/// list (the child "Level&lt;id&gt;", GroundManager.InitLevelModel): the coin road
	/// (Resources/Roads/Scene1/Road3), then the obstacle road. A level to catch an NPC holds the runner to catch,
	/// ahead on the middle lane; a prop race its racers and the buff props on the coin road. A boss war
	/// level holds the boss game's objects (Launcher/BossScene.cs) and the run's managers without a
	/// player or an intro: GameControl starts the war through BossWarTest.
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
				list.AddComponent<MapRandom>().mapConfigs = new[] { Map(3), Map(1) };
			}
		}

		static MapConfig Map(int road)
		{
			return new MapConfig { mapID = road, sceneID = 1, obstacleID = 1, decorationID = 1, speed = 20, pathID = 1 };
		}
	}
}
