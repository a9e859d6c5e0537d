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
		}

		/// <summary>The first scene: the SDK and payment objects the game keeps for its whole run, and the UI root.</summary>
		static void BuildLoader()
		{
			Engine.CreateSceneObject("DevieceLogManager", null, typeof(DevieceLogManager));
			Engine.CreateSceneObject("JavaInterface", null, typeof(JavaInterface));
			Engine.CreateSceneObject("PaymentManager", null, typeof(PaymentManager));
			Engine.CreateSceneObject("AldeniaManager", null, typeof(AldeniaManager));
			Engine.CreateSceneObject("IOSSDKManager", null, typeof(IOSSDKManager), typeof(IOSSDK));
			Engine.CreateSceneObject("StoreKitManager", null, typeof(StoreKitManager), typeof(StoreKitBinding), typeof(IOSPaymentManager));
			BuildUIRoot();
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
