using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Launcher
{
	/// <summary>
	/// A running game: boots scene 0, then carries out the typed commands one line at a time.
	/// The tests drive the game through the same commands.
	/// </summary>
	public class Session
	{
		public const float BootSeconds = 1f;
		public bool Ended { get; private set; }

		public static Session Start()
		{
			JavaBridge.Register(typeof(AndroidStubs.UnityPlayer).Assembly);
			Scenes.Register();
			Engine.LoadScene(0);
			Engine.Run(BootSeconds);
			return new Session();
		}

		/// <summary>Carries out one command and returns what it prints.</summary>
		public string Do(string line)
		{
			string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return "";
			switch (words[0])
			{
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "click":
					NGUIStandIn.Tap(Find(words[1]));
					Engine.Frame();
					break;
				case "send":
					Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null, SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				case "type":
					NGUIStandIn.Type(Find(words[1]), words.Length > 2 ? line.Substring(line.IndexOf(words[1]) + words[1].Length + 1) : "");
					Engine.Frame();
					break;
				case "key":
					InputFeed.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.Run(0.2f);
					break;
				case "swipe":
					Swipe(words[1]);
					Engine.Run(0.5f);
					break;
				case "show":
					return Show();
				case "quit":
					Ended = true;
					break;
				default:
					return "unknown command: " + words[0] + "\n";
			}
			if (Engine.QuitRequested)
				Ended = true;
			return "";
		}

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null)
				throw new ArgumentException("no active object at " + path);
			return go;
		}

		static void Swipe(string direction)
		{
			Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Vector2 step;
			switch (direction)
			{
				case "left": step = new Vector2(-300, 0); break;
				case "right": step = new Vector2(300, 0); break;
				case "up": step = new Vector2(0, 300); break;
				case "down": step = new Vector2(0, -300); break;
				default: throw new ArgumentException("swipe left|right|up|down");
			}
			InputFeed.Swipe(center, center + step);
		}

		/// <summary>Every active object under the UI root, with its label texts and sprite names.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in Engine.Roots)
			{
				if (root != null && root.activeInHierarchy && root.GetComponent<UIRoot>() != null)
					Show(root.transform, 0, sb);
			}
			return sb.ToString();
		}

		static void Show(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			sb.Append(' ', depth * 2).Append(t.name);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null)
				sb.Append(" \"").Append(label.text).Append('"');
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null)
				sb.Append(" [").Append(sprite.spriteName).Append(']');
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
				Show(t.GetChild(i), depth + 1, sb);
		}
	}
}
