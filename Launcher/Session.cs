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
		public const float BootSeconds = 1.5f;
		public bool Ended { get; private set; }

		/// <summary>Starts the game and runs it for that long (by default, until the home screen is up).</summary>
		public static Session Start(float seconds = BootSeconds)
		{
			JavaBridge.Register(typeof(AndroidStubs.UnityPlayer).Assembly);
			Scenes.Register();
			Engine.LoadScene(0);
			Engine.Run(seconds);
			return new Session();
		}

		/// <summary>Carries out one command and returns what it prints.</summary>
		public string Do(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return "";
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			string after;
			switch (command)
			{
				case "wait":
					Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "click":
					NGUIStandIn.Tap(Find(rest, out after));
					Engine.Frame();
					break;
				case "send":
					GameObject target = Find(rest, out after);
					int argAt = after.IndexOf(' ');
					if (argAt < 0)
						target.SendMessage(after, null, SendMessageOptions.RequireReceiver);
					else
						target.SendMessage(after.Substring(0, argAt), after.Substring(argAt + 1), SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				case "drag":
					GameObject dragged = Find(rest, out after);
					string[] delta = after.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (delta.Length != 2)
						throw new ArgumentException("drag <path> <dx> <dy>");
					NGUIStandIn.Drag(dragged, new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture)));
					Engine.Frame();
					break;
				case "type":
					NGUIStandIn.Type(Find(rest, out after), after);
					Engine.Frame();
					break;
				case "key":
					InputFeed.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					Engine.Run(0.2f);
					break;
				case "tap":
					InputFeed.Tap(ScreenPoint(rest));
					Engine.Run(0.2f);
					break;
				case "swipe":
					Swipe(rest);
					Engine.Run(0.5f);
					break;
				case "scene":
					Engine.LoadScene(int.Parse(rest, CultureInfo.InvariantCulture));
					Engine.Frame();
					break;
				case "show":
					return Show();
				case "quit":
					Ended = true;
					break;
				default:
					return "unknown command: " + command + "\n";
			}
			if (Engine.QuitRequested)
				Ended = true;
			return "";
		}

		/// <summary>
		/// The active object named by the longest leading words of the text (paths may hold spaces,
		/// as "UI Root/Camera" does); the words after it are returned in rest.
		/// </summary>
		static GameObject Find(string text, out string rest)
		{
			int end = text.Length;
			while (end > 0)
			{
				GameObject go = GameObject.Find(text.Substring(0, end));
				if (go != null)
				{
					rest = text.Substring(end).Trim();
					return go;
				}
				end = text.LastIndexOf(' ', end - 1);
			}
			throw new ArgumentException("no active object at " + text);
		}

		/// <summary>
		/// The screen point of "x y", else of the object at that path: a world object as the main
		/// camera sees it.
		/// </summary>
		static Vector2 ScreenPoint(string text)
		{
			string[] xy = text.Split(' ');
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				return new Vector2(x, y);
			Vector3 p = Camera.main.WorldToScreenPoint(Find(text, out _).transform.position);
			return new Vector2(p.x, p.y);
		}

		/// <summary>A swipe across the middle of the screen, or one that ends over the object at the path given after the direction.</summary>
		static void Swipe(string text)
		{
			int space = text.IndexOf(' ');
			string direction = space < 0 ? text : text.Substring(0, space);
			Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Vector2 step;
			switch (direction)
			{
				case "left": step = new Vector2(-300, 0); break;
				case "right": step = new Vector2(300, 0); break;
				case "up": step = new Vector2(0, 300); break;
				case "down": step = new Vector2(0, -300); break;
				default: throw new ArgumentException("swipe left|right|up|down [path]");
			}
			if (space < 0)
				InputFeed.Swipe(center, center + step);
			else
			{
				Vector2 end = ScreenPoint(text.Substring(space + 1));
				InputFeed.Swipe(end - step, end);
			}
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
