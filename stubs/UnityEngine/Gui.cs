// Stand-in of the Unity engine API (GUIElement, GUIText, GUITexture, immediate-mode GUI, GUIStyle,
// Font) for running the game without Unity. Plain holders of their values: OnGUI is never drawn,
// so GUI controls draw nothing and report no click.
namespace UnityEngine
{
	public class Font : Object
	{
		public Material material;
		public bool dynamic;
	}

	public class GUIElement : Behaviour
	{
		public Rect GetScreenRect() { return new Rect(0, 0, 0, 0); }
		public bool HitTest(Vector3 screenPosition) { return false; }
	}

	public class GUIText : GUIElement
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
		public Color color = Color.white;
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public float lineSpacing = 1f, tabSize = 4f;
		public bool richText = true;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.gray;
		public Rect pixelInset;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true;
		public string name = "";
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; name = other.name;
		}
	}

	/// <summary>Immediate-mode GUI: nothing is drawn and no control is ever pressed.</summary>
	public static class GUI
	{
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}
}
