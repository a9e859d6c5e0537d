using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Launcher
{
	/// <summary>
	/// Builds each scene's objects in code, as the scene files would hold them, by index:
	/// 0 loader. The other scenes join as their parts come into the build.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene(0, "Loader", BuildLoader);
			Engine.RegisterScene(5, "Boss", BossScene.Build);
		}

		/// <summary>The first scene: the SDK and payment objects the game keeps for its whole run, the level mode's managers, and the UI root.</summary>
		static void BuildLoader()
		{
			Engine.CreateSceneObject("DevieceLogManager", null, typeof(DevieceLogManager));
			Engine.CreateSceneObject("JavaInterface", null, typeof(JavaInterface));
			Engine.CreateSceneObject("PaymentManager", null, typeof(PaymentManager));
			Engine.CreateSceneObject("AldeniaManager", null, typeof(AldeniaManager));
			Engine.CreateSceneObject("IOSSDKManager", null, typeof(IOSSDKManager), typeof(IOSSDK));
			Engine.CreateSceneObject("StoreKitManager", null, typeof(StoreKitManager), typeof(StoreKitBinding), typeof(IOSPaymentManager));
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
			// The debug panel (004 Test, "TestPanel"): the way into the guess game and the wheel.
			Engine.CreateSceneObject(Test.Name, uiRoot.transform, typeof(UIPanel), typeof(Test));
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
	}
}
