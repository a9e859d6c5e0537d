// Stand-in for the Unity engine (UnityEngine): the stand-in's own control API (scenes, frame loop, object registry).
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	// What the Unity player does around the scripts: scenes, frames, the UnitySendMessage queue.
	public static class Engine
	{
		public const float FrameSeconds = 1f / 30f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();   // live scene objects, creation order
		internal static readonly List<Component> s_Components = new List<Component>(); // their components, creation order
		static bool s_Dirty;
		static readonly Dictionary<int, (string Name, Action Build)> s_Scenes = new Dictionary<int, (string, Action)>();
		static int s_Scene;
		static int s_PendingScene = -1;
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
		static readonly List<(Object Obj, double Time)> s_DestroyQueue = new List<(Object, double)>();
		static readonly Queue<(string Obj, string Method, string Arg)> s_Later = new Queue<(string, string, string)>();

		public static bool QuitRequested { get; internal set; }
		public static int CurrentScene => s_Scene;

		// ---- scenes ----
		public static void RegisterScene(int index, string name, Action build) => s_Scenes[index] = (name, build);

		// Loads at once: destroys the roots not kept by DontDestroyOnLoad, then builds the scene.
		public static void LoadScene(int index)
		{
			foreach (var root in Roots)
				if (!root.m_Persistent) Lifecycle.DestroyNow(root);
			s_Scene = index;
			Time.s_LevelLoad = Time.s_Time;
			if (s_Scenes.TryGetValue(index, out var s)) s.Build?.Invoke();
			else Debug.LogError("Scene " + index + " couldn't be loaded: no scene registered with that index");
		}

		internal static string SceneName(int index) => s_Scenes.TryGetValue(index, out var s) ? s.Name : "";
		internal static int SceneIndex(string name)
		{
			foreach (var kv in s_Scenes) if (kv.Value.Name == name) return kv.Key;
			return -1;
		}
		internal static int SceneCount => s_Scenes.Count;

		// Application.LoadLevel*: takes effect at the start of the next frame.
		internal static AsyncOperation RequestLoad(int index)
		{
			var op = new AsyncOperation();
			if (index < 0 || !s_Scenes.ContainsKey(index))
			{
				Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
				return op;
			}
			s_PendingScene = index;
			s_PendingOps.Add(op);
			return op;
		}

		// Builds an object as the scene loader would: components without messages, serialized fields
		// filled, then Awake/OnEnable.
		public static GameObject CreateSceneObject(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name, false, true);
			if (parent) go.m_Transform.Attach(parent);
			if (components != null)
				foreach (var t in components) go.AddInternal(t, false, true);
			Serialization.FillTree(go);
			Cloner.FinishBuilding(go);
			return go;
		}

		// ---- objects ----
		public static IList<GameObject> Roots
		{
			get
			{
				var r = new List<GameObject>();
				foreach (var go in s_Objects)
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null) r.Add(go);
				return r;
			}
		}

		internal static int RootIndex(GameObject go) => Roots.IndexOf(go);
		internal static void Register(GameObject go) => s_Objects.Add(go);
		internal static void Register(Component c) => s_Components.Add(c);
		internal static void Unregister(Object o) => s_Dirty = true;

		static void Compact()
		{
			if (!s_Dirty) return;
			s_Dirty = false;
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
		}

		internal static List<Object> LiveObjectsOfType(Type type)
		{
			var r = new List<Object>();
			if (type == null) return r;
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (var go in s_Objects) if (!go.m_Destroyed && go.activeInHierarchy) r.Add(go);
			foreach (var c in s_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) r.Add(c);
			return r;
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			foreach (var e in s_DestroyQueue) if (ReferenceEquals(e.Obj, obj)) return;
			s_DestroyQueue.Add((obj, Time.s_Time + Math.Max(0f, delay)));
		}

		// ---- UnitySendMessage ----
		public static void SendMessageLater(string objectName, string method, string arg) => s_Later.Enqueue((objectName, method, arg));

		// ---- frames ----
		// Frames for that many seconds of the (unscaled) game clock: a paused game still runs frames.
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameSeconds - 1e-3);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();

			while (s_Later.Count > 0)
			{
				var m = s_Later.Dequeue();
				var go = GameObject.Find(m.Obj);
				if (go is null) Debug.LogWarning("SendMessage: object " + m.Obj + " not found!");
				else Messages.Send(go, m.Method, m.Arg, SendMessageOptions.RequireReceiver);
			}

			if (s_PendingScene >= 0)
			{
				int index = s_PendingScene;
				var ops = s_PendingOps.ToArray();
				s_PendingScene = -1;
				s_PendingOps.Clear();
				LoadScene(index);
				foreach (var op in ops) op.Complete();
			}

			RunStarts();
			// FixedUpdate runs exactly once per frame here, and not at all while timeScale is 0.
			// Unity runs it on a fixed timestep instead, which can mean zero or several calls in
			// one frame.
			if (Time.timeScale > 0f)
			{
				Dispatch("FixedUpdate");
				try { Physics.StepTriggers(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
			Dispatch("Update");
			Coroutines.Tick(false);
			Invokes.Tick();
			Dispatch("LateUpdate");
			Coroutines.Tick(true);
			RunDestroys();
			Compact();
			Time.EndFrame();
		}

		static bool Running(Component c)
			=> !c.m_Destroyed && c.m_GameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled);

		static void RunStarts()
		{
			for (int pass = 0; pass < 4; pass++)
			{
				bool any = false;
				for (int i = 0; i < s_Components.Count; i++)
				{
					var c = s_Components[i];
					if (c.m_Started || !c.m_Awoken || !Running(c) || c.m_GameObject.m_Building) continue;
					c.m_Started = true;
					any = true;
					Messages.CallNoArg(c, "Start");
				}
				if (!any) break;
			}
		}

		static void Dispatch(string message)
		{
			int n = s_Components.Count;
			for (int i = 0; i < n && i < s_Components.Count; i++)
			{
				var c = s_Components[i];
				if (!c.m_Started || !Running(c)) continue;
				var m = Messages.FindNoArg(c.GetType(), message);
				if (m != null) Messages.Invoke(c, m, null);
			}
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 8 && s_DestroyQueue.Count > 0; pass++)
			{
				double now = Time.s_Time + 1e-6;
				var due = s_DestroyQueue.FindAll(e => e.Time <= now);
				if (due.Count == 0) break;
				s_DestroyQueue.RemoveAll(e => e.Time <= now);
				foreach (var e in due) Lifecycle.DestroyNow(e.Obj);
			}
		}
	}
}
