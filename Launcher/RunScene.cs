using UnityEngine;

namespace Launcher
{
	/// <summary>
	/// Scene 2, the endless run, as its scene file would hold it: the run's managers
	/// (GameControl with GroundManager and its two map lists, AssetManager, BossManager, SpawnManager,
	/// SkillManager, the old boat's PlayerFlags and PowerupManager, TutorialManager,
	/// CharacterEventReceiver), the first road under "Grounds", the "Player" (PlayerControl,
	/// ShipsControl with its containers, Healthy, and the old boat's ObstacleManager), the intro
	/// (StartCGCtrl), the camera (CameraFollow, CameraFollowSc, CameraEffect) and the sky
	/// (SkyboxCtrl); the intro's skip button (SkipCGPanel) is shown over it.
	/// The road runs along +z: segments 150 long (Resources/Roads/Scene1/Road&lt;n&gt;, laid from the
	/// map list), three lanes 5 apart, the floor on the Ground layer.
	/// </summary>
	static class RunScene
	{
		public static void Build()
		{
			// Everything is put together under an inactive root and woken at the end, as a scene loads.
			GameObject root = new GameObject("Game");
			root.SetActive(false);
			Transform r = root.transform;

			Transform grounds = Point("Grounds", r, 0, 0, 0);
			Object.Instantiate(Resources.Load<GameObject>("Roads/Scene1/Road1"), grounds).name = "Road1";

			// ---- the player ----
			PlayerControl player = Add<PlayerControl>("Player", r);
			GameObject p = player.gameObject;
			p.tag = "Player";
			p.transform.position = new Vector3(0, 1, 10);
			player.deathGonEffectPrefab = Point("DeathGonEffect", r, 0, 0, 0).gameObject;
			player.deathGonEffectPrefab.SetActive(false);
			ShipsControl ships = p.AddComponent<ShipsControl>();
			player.shipsContrl = ships;
			ships.healthy = player.GetComponent<Character>().healthy = p.AddComponent<Healthy>();
			ships.PlayerContainer = Point("PlayerContainer", p.transform, 0, -1, 0).gameObject;
			ships.PetContainer = Point("PetContainer", p.transform, 0, -1, -2).gameObject;
			ships.DriverContainer = Point("DriverContainer", p.transform, 0, -1, 0).gameObject;
			// The old boat's hits (tags Obstacle, Bomb, Shield...) come to the boat, where ObstacleManager takes them.
			ObstacleManager boat = p.AddComponent<ObstacleManager>();
			boat.boatCtrl = boat.shipControl = p;
			boat.healthy = ships.healthy;

			// ---- the managers ----
			GameControl game = Add<GameControl>("GameControl", r);
			GameObject g = game.gameObject;
			GroundManager ground = g.AddComponent<GroundManager>();
			ground.roadWidth = new float[] { 5 };
			// The map lists: the second serves the runs with no activity or the captain invitation,
			// the first the others; both lay the obstacle road, then the road of the trigger zones.
			for (int i = 0; i < 2; i++)
				g.AddComponent<MapRandom>().mapConfigs = new[] { Map(1), Map(2) };
			g.AddComponent<AssetManager>();
			g.AddComponent<BossManager>();
			g.AddComponent<SpawnManager>();
			g.AddComponent<SkillManager>();
			game.playerFlags = g.AddComponent<PlayerFlags>();
			g.AddComponent<PowerupManager>();
			g.AddComponent<TutorialManager>();
			g.AddComponent<CharacterEventReceiver>();
			// The calls race's phone fares on the road (GroundManager's activity 1), one every 100 m.
			TelephoneFare fares = g.AddComponent<TelephoneFare>();
			fares.minDistance = fares.maxDistance = 100;

			// ---- the camera ----
			Camera camera = Add<Camera>("Main Camera", r);
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 4, 1);
			CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
			follow.target = p.transform;
			follow.sceneParams = new[] { new CameraParam() };
			camera.gameObject.AddComponent<CameraFollowSc>();
			CameraEffect effect = camera.gameObject.AddComponent<CameraEffect>();
			effect.WaterDroplets = new[] { new Texture2D(1, 1) };
			effect.DropletMat = new Material();
			effect.camPlane = Add<CameraEffectPlane>("EffectPlane", camera.transform);
			effect.camPlane.WaterDroplet = Point("WaterDroplet", effect.camPlane.transform, 0, 0, 1).gameObject;
			effect.camPlane.WaterDroplet.SetActive(false);
			effect.Sun = Point("Sun", r, 0, 100, 0).gameObject;
			boat.cameraEffect = effect;
			Add<SkyboxCtrl>("Skybox", r);

			// ---- the intro: the start camera looks at the boat while the film plays, then flies to the follow camera ----
			StartCGCtrl cg = Add<StartCGCtrl>("StartCG", r);
			game.startCGCtrl = cg;
			cg.CGAnim = new AnimationClip { name = "StartCG", length = 3 };
			cg.anim = cg.gameObject.AddComponent<Animation>();
			cg.anim.AddClip(cg.CGAnim, cg.CGAnim.name);
			cg.sceneAni = Add<Animation>("CGScene", cg.transform);
			cg.startCamera = Add<Camera>("StartCamera", cg.transform);
			cg.startCamera.transform.position = new Vector3(0, 3, 20);
			cg.startCamera.transform.rotation = Quaternion.Euler(0, 180, 0);

			// The skip button over the intro (on the UI root, which the first scene keeps: shown again on a later run).
			UIManager.instance.ShowPanel("SkipCGPanel");
			root.SetActive(true);
		}

		// A road of scene 1 with its obstacle set and buildings 1, at the run's speed.
		internal static MapConfig Map(int road)
		{
			return new MapConfig { mapID = road, sceneID = 1, obstacleID = 1, decorationID = 1, speed = 20, pathID = 1 };
		}

		internal static T Add<T>(string name, Transform parent) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return go.AddComponent<T>();
		}

		internal static Transform Point(string name, Transform parent, float x, float y, float z)
		{
			Transform t = new GameObject(name).transform;
			t.parent = parent;
			t.localPosition = new Vector3(x, y, z);
			return t;
		}
	}
}
