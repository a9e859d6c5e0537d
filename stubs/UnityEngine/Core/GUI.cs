// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI, which draws nothing here (OnGUI is never sent).
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public Vector2 CalcSize(GUIContent content) => Vector2.zero;
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		/// <summary>
		/// This stub always returns false and draws nothing, unlike Unity, where it returns true on
		/// the click.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
	}
}
