// Stand-in of the Unity engine API (GUIElement, GUIText, GUITexture, immediate-mode GUI, GUIStyle)
// for running the game without Unity. Plain holders of their values: OnGUI is never drawn,
// so GUI controls draw nothing and report no click.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn and no control is ever pressed.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
	}
}
