// Plays the engine's part: the device. Commands, one a line: tap NAME, type NAME TEXT (NAME guiN: the N-th GUI text field), wait N, look, quit,
// drag NAME DX DY (pressed, moved over 6 frames, lifted), touch NAME [N] (a finger on the 3D model's collider NAME, rubbed side to side N times, lifted).
// look shows the loaded scenes, the active labels and inputs (name: text), the sliders (name: value), the web view's page and the GUI texts.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Device
{
	/// <summary>frames still to run before the next command</summary>
	public static int Waiting;

	public static void Frame()
	{
		EngineLoop.Frame();
		if (Waiting > 0) Waiting--;
	}

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', 3);
		switch (w[0]) {
		case "tap":
			GameObject go = Find(w[1]);
			if (go != null) UICamera.Tap(go);
			else EngineLoop.PressGui(line.Trim().Substring(4));
			return "";
		case "type":
			GameObject input = Find(w[1]);
			if (input == null && w[1].StartsWith("gui") && int.TryParse(w[1].Substring(3), out int field)) { EngineLoop.TypeGui(field, w.Length > 2 ? w[2] : ""); return ""; }
			if (input == null) return "no " + w[1] + "\n";
			UICamera.Type(input, w.Length > 2 ? w[2] : "");
			return "";
		case "drag":
			GameObject held = Find(w[1]);
			if (held == null) return "no " + w[1] + "\n";
			string[] by = w[2].Split(' ');
			Finger(held, Enumerable.Repeat(new Vector3(float.Parse(by[0]), float.Parse(by[1])) / 6, 6));
			return "";
		case "touch":
			// rays hit the collider while the finger is on it (Physics.touched); a rub goes right, back, left, back over half the screen
			if ((Physics.touched = Find(w[1])) == null) return "no " + w[1] + "\n";
			float half = Screen.width / 2f;
			Finger(null, Enumerable.Repeat(new[] { half, -half, -half, half }, w.Length > 2 ? int.Parse(w[2]) : 0).SelectMany(x => x).Select(x => new Vector3(x, 0)));
			Physics.touched = null;
			return "";
		case "wait": Waiting = int.Parse(w[1]); return "";
		case "quit": Application.Quit(); return "";
		case "look": return Look();
		}
		return "? tap NAME | type NAME TEXT | drag NAME DX DY | touch NAME [N] | wait N | look | quit\n";
	}

	/// <summary>a finger put down on go (null: on no widget) at the screen's centre, moved by each step a frame, then lifted</summary>
	static void Finger(GameObject go, IEnumerable<Vector3> steps)
	{
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
		UICamera.Press(go, true);
		foreach (Vector3 step in steps) { Frame(); Input.mousePosition += step; }
		Frame();
		UICamera.Press(go, false);
		Frame();
	}

	/// <summary>the active object of that name (or path; under a blank model a path gives its blank child), else the button holding a label showing that text (a label on a button first)</summary>
	static GameObject Find(string name)
	{
		int slash = name.IndexOf('/');
		GameObject go = GameObject.Find(name) ?? (slash > 0 ? GameObject.Find(name.Substring(0, slash))?.transform.Find(name.Substring(slash + 1))?.gameObject : null);
		if (go != null && go.activeInHierarchy) return go;
		UILabel[] labels = Object.FindObjectsOfType<UILabel>().Where(l => l.text == name).ToArray();
		return labels.Select(Button).FirstOrDefault(b => b != null) ?? labels.FirstOrDefault()?.gameObject;
	}

	/// <summary>the object holding the button the label is on, if any</summary>
	static GameObject Button(UILabel label)
	{
		for (Transform t = label.transform; t != null; t = t.parent)
			if (t.GetComponentsInChildren<UIButton>().Any(b => b.transform == t)) return t.gameObject;
		return null;
	}

	static string Look()
	{
		var sb = new StringBuilder("scene: " + string.Join(", ", EngineLoop.LoadedScenes) + "\n");
		foreach (UILabel l in Object.FindObjectsOfType<UILabel>()) if (l.text != "") sb.Append(l.name + ": " + l.text.Replace("\n", " / ") + "\n");
		foreach (UIInput i in Object.FindObjectsOfType<UIInput>()) sb.Append(i.name + ": " + i.value + "\n");
		foreach (UISlider s in Object.FindObjectsOfType<UISlider>()) sb.Append(s.name + ": " + s.value.ToString("0.00") + "\n");
		foreach (WebViewObject w in Object.FindObjectsOfType<WebViewObject>()) sb.Append("web: " + w.url + "\n");
		foreach (string t in EngineLoop.GuiTexts) sb.Append("gui: " + t.Replace("\n", " ") + "\n");
		return sb.ToString();
	}
}
