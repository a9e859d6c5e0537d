using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Launcher
{
	/// <summary>
	/// Builds each scene's objects in code, as the scene files would hold them, by index:
	/// 0 the first scene (the game's managers, kept for the whole run, and the loading screen),
	/// 1 the menu ("Menu": the stage the home screens stand on), 2 the endless run, 3 and 4 the
	/// level modes (the run's scene in level mode, or a boss war level's).
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene(0, "Loader", BuildLoader);
			Engine.RegisterScene(1, "Menu", BuildMenu);
			Engine.RegisterScene(2, "Game", RunScene.Build);
			Engine.RegisterScene(3, "LevelModel", LevelScene.Build);
			Engine.RegisterScene(4, "PlotMap", LevelScene.Build);
		}

		/// <summary>
		/// The first scene: the SDK and payment objects, the game's managers (ProjectControl with
		/// LTUIInterface, DataController, the music and model managers, the pets, the guess and wheel
		/// managers, the level mode's), all kept for the whole run, and the UI root with the loading
		/// screen, which loads the menu.
		/// </summary>
		static void BuildLoader()
		{
			Engine.CreateSceneObject("DevieceLogManager", null, typeof(DevieceLogManager));
			Engine.CreateSceneObject("JavaInterface", null, typeof(JavaInterface));
			Object.DontDestroyOnLoad(Engine.CreateSceneObject("PaymentManager", null, typeof(PaymentManager)));
			Engine.CreateSceneObject("AldeniaManager", null, typeof(AldeniaManager));
			Engine.CreateSceneObject("IOSSDKManager", null, typeof(IOSSDKManager), typeof(IOSSDK));
			Object.DontDestroyOnLoad(Engine.CreateSceneObject("StoreKitManager", null, typeof(StoreKitManager), typeof(StoreKitBinding), typeof(IOSPaymentManager)));
			Engine.CreateSceneObject("ProjectControl", null, typeof(ProjectControl), typeof(LTUIInterface), typeof(MusicManager));
			Engine.CreateSceneObject("ModelManager", null, typeof(RoleModelManager), typeof(RiderModelManager), typeof(EquipmentModelManager));
			Engine.CreateSceneObject("PetManager", null, typeof(PetManager), typeof(PetModelManager));
			// The guess game's and the prize wheel's managers, with their Inspector values.
			UIGuessManager guess = Engine.CreateSceneObject("UIGuessManager", null, typeof(UIGuessManager)).GetComponent<UIGuessManager>();
			guess.isUseBroadCast = true;
			guess.BroadCast_MaxTime = 5;
			UIBigWheelManager wheel = Engine.CreateSceneObject("UIBigWheelManager", null, typeof(UIBigWheelManager)).GetComponent<UIBigWheelManager>();
			wheel.isUseBroadCast = true;
			wheel.BroadCast_MaxTime = 5;
			GuessTheSizeAudioManager sounds = Engine.CreateSceneObject("GuessTheSizeAudioManager", null, typeof(AudioSource), typeof(GuessTheSizeAudioManager)).GetComponent<GuessTheSizeAudioManager>();
			sounds.mGuessGameOverOgg = Resources.Load<AudioClip>("Sounds/guess_gameover");
			sounds.mGuessButtonOgg = Resources.Load<AudioClip>("Sounds/guess_button");
			sounds.mGuessWinOgg = Resources.Load<AudioClip>("Sounds/guess_win");
			sounds.mGuessLoseOgg = Resources.Load<AudioClip>("Sounds/guess_lose");
			sounds.mGuessTouchDownOgg = Resources.Load<AudioClip>("Sounds/guess_touchdown");
			// The level manager and the level map's manager, with its pages (panel prefabs and the level
			// each starts after): both kept for the whole run (UIMapManager's Awake). The map manager's
			// current page is unset in the scene (ShowMap sets it), so it is added without a filled one.
			GameObject levelMode = Engine.CreateSceneObject("UIMapManager", null, typeof(ModelLevelManager));
			levelMode.AddComponent<UIMapManager>().maps = new List<MapInfo>
			{
				new MapInfo { Name = "LevelMap1", fromLevel = 0 },
				new MapInfo { Name = "LevelMap2", fromLevel = 10 },
			};
			GameObject uiRoot = BuildUIRoot();
			// The debug panel (Test, "TestPanel"): the way into the guess game.
			Engine.CreateSceneObject(Test.Name, uiRoot.transform, typeof(UIPanel), typeof(Test));
			// The loading screen: its bar (the slider) follows the menu's load, then it opens the home screen.
			Engine.CreateSceneObject("LoadingGameUI", uiRoot.transform, typeof(UIPanel), typeof(LoadingGameUI));
			Engine.CreateSceneObject("DataController", null, typeof(DataController));
		}

		static GameObject BuildUIRoot()
		{
			GameObject root = Engine.CreateSceneObject("UI Root", null, typeof(UIRoot), typeof(UIPanel), typeof(UIManager));
			Object.DontDestroyOnLoad(root);
			Camera camera = Engine.CreateSceneObject("Camera", root.transform, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 1;
			return root;
		}

		/// <summary>
		/// The menu: the stage "Start" (StartSceneCtrl) with the places of the role, its skin, the pet
		/// and the rider, and the stage camera with its turns; the home screen's panels open over it.
		/// </summary>
		static void BuildMenu()
		{
			StartSceneCtrl stage = Engine.CreateSceneObject("Start", null, typeof(StartSceneCtrl)).GetComponent<StartSceneCtrl>();
			stage.m_delatTime = 6;
			stage.m_rotationPet = new Vector3(0, 90, 0);
			stage.m_rotationRider = new Vector3(0, -90, 0);
			stage.m_rotationEquipment = new Vector3(0, 180, 0);
			stage.m_objectTreasurePrefab = Resources.Load<GameObject>("Treasure");
			stage.sceneCamera.AddComponent<Camera>().tag = "MainCamera";
			stage.sceneCamera.AddComponent<Animation>();
		}
	}
}
