// Stand-in for the Unity engine: immediate-mode GUI (GUI.Button/Label/TextField) and GUIText; EngineLoop.PressGui, TypeGui and GuiTexts drive and read it.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			EngineLoop.shown.Add(text);
			return EngineLoop.pressed.Remove(text) || EngineLoop.pressed.Remove(text.Replace("\n", " "));
		}
		public static void Label(Rect position, string text) { EngineLoop.shown.Add(text); }
		/// <summary>the text typed into this field (the frame's n-th, EngineLoop.TypeGui), once; else the text as it was</summary>
		public static string TextField(Rect position, string text) { return EngineLoop.typed.Remove(++EngineLoop.fields, out string typed) ? typed : text; }
	}

	public class GUILayer : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material((Shader)null);
	}
}
