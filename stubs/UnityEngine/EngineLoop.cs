// Stand-in for the Unity engine: the runner API (scene table, frame loop, quit flag) that host/ and the tests call.
// GUI: EngineLoop.PressGui(text) queues a press that the next GUI.Button showing that text (a line break may be given as a space) returns once;
// EngineLoop.TypeGui(n, text) gives the n-th GUI.TextField of the next frame that text;
// EngineLoop.GuiTexts lists the texts GUI.Button/Label/Box showed in the last frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class Scene { public int index; public string name; public Action build; }
		class Load { public Scene scene; public bool additive; public AsyncOperation op; public int frame; }

		static readonly List<Scene> scenes = new List<Scene>();
		static readonly List<Load> loads = new List<Load>();
		/// <summary>the loaded scenes, each with the root objects its load made (an additive scene is gone once they all are)</summary>
		static readonly List<(string name, List<GameObject> roots)> loaded = new List<(string, List<GameObject>)>();
		internal static bool quit;
		static bool quitCalled;
		internal static string resources;
		internal static readonly List<string> pressed = new List<string>();
		internal static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		internal static int fields;
		internal static List<string> shown = new List<string>();

		public static float FixedDelta;
		public static bool QuitRequested { get { return quit; } }
		/// <summary>an HTTP request (WWW) is under way: a runner that runs frames faster than real time may wait for it</summary>
		public static bool Fetching { get { return WWW.fetching > 0; } }
		public static string[] LoadedScenes { get { return loaded.Where((l, i) => i == 0 || l.roots.Any(go => !go.dead)).Select(l => l.name).ToArray(); } }
		public static IReadOnlyList<string> GuiTexts { get; private set; } = new string[0];
		public static void PressGui(string text) { pressed.Add(text); }
		/// <summary>text for the n-th GUI.TextField of the next frame (1 = the first drawn)</summary>
		public static void TypeGui(int field, string text) { typed[field] = text; }

		public static void Reset(string dataFolder, string resourcesFolder = null)
		{
			Engine.Clear();
			scenes.Clear(); loads.Clear(); loaded.Clear(); pressed.Clear(); shown.Clear(); typed.Clear();
			GuiTexts = new string[0];
			quit = quitCalled = false;
			Application.persistentDataPath = dataFolder;
			Application.temporaryCachePath = Path.Combine(dataFolder, "cache");
			Directory.CreateDirectory(Application.temporaryCachePath);
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			resources = resourcesFolder;
			Resources.Clear();
			Caching.Clear();
			Time.Reset();
			Input.Reset();
		}

		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes.Add(new Scene { index = buildIndex, name = name, build = build });
		}

		internal static AsyncOperation Queue(int index, string name, bool additive)
		{
			Scene s = scenes.FirstOrDefault(x => name == null ? x.index == index : x.name == name);
			if (s == null) { Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			var load = new Load { scene = s, additive = additive, op = new AsyncOperation(), frame = Time.frameCount };
			loads.Add(load);
			return load.op;
		}

		static void LoadScenes()
		{
			foreach (Load l in loads.ToList())
			{
				if (!l.op.allowSceneActivation || l.frame == Time.frameCount) { l.op.progress = 0.9f; continue; }
				loads.Remove(l);
				if (!l.additive)
				{
					foreach (GameObject go in Engine.objects.ToList())
						if (!go.dead && go.transform.parentT == null && !go.keep) Engine.DestroyNow(go);
					Engine.objects.RemoveAll(g => g.dead);
					Engine.behaviours.RemoveAll(b => b.dead);
					loaded.Clear();
					Application.loadedLevel = l.scene.index;
					Application.loadedLevelName = l.scene.name;
				}
				Engine.Hold();
				int from = Engine.PendingCount, made = Engine.objects.Count;
				try { l.scene.build(); }
				catch (Exception e) { Debug.LogException(e); }
				loaded.Add((l.scene.name, Engine.objects.Skip(made).Where(go => go.transform.parentT == null).ToList()));
				// the scene file is not there: its objects are blanks that answer GetComponent/Find like placeholders
				foreach (GameObject go in Engine.objects.Skip(made)) go.placeholder = true;
				Engine.FillAdded(from);
				Engine.Release();
				l.op.progress = 1f;
				l.op.isDone = true;
			}
		}

		public static void Frame()
		{
			Time.Advance();
			Input.Advance();
			LoadScenes();
			foreach (MonoBehaviour mb in Engine.behaviours.ToList())
				if (!mb.dead && mb.awoken && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Engine.Call(mb, "Start") is System.Collections.IEnumerator e) Engine.StartRoutine(mb, e, null);
				}
			Each("Update");
			foreach (Coroutine co in Engine.routines.ToList()) if (Engine.Ready(co)) Engine.Step(co);
			Each("LateUpdate");
			shown = new List<string>();
			fields = 0;
			Each("OnGUI");
			GuiTexts = shown;
			foreach (Coroutine co in Engine.routines.ToList()) if (!co.done && co.endOfFrame) Engine.Step(co);
			if (quit && !quitCalled) { quitCalled = true; Engine.CallAll("OnApplicationQuit"); }
			Engine.EndOfFrameDestroys();
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToList())
				if (!mb.dead && mb.started && mb.isActiveAndEnabled) Engine.Call(mb, name);
		}
	}
}
