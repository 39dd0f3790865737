// Stand-in for the Unity engine: immediate-mode GUI (GUI.Button/Label/TextField) and GUIText; EngineLoop.PressGui and EngineLoop.GuiTexts drive and read it.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			EngineLoop.shown.Add(text);
			return EngineLoop.pressed.Remove(text);
		}
		public static void Label(Rect position, string text) { EngineLoop.shown.Add(text); }
		public static string TextField(Rect position, string text) { return text; }
	}

	public class GUILayer : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material((Shader)null);
	}
}
