// Stand-in for the Unity engine: Debug, Time, Input, Screen, Application, SystemInfo, Profiler, Handheld, Android bridge, attributes.
// The runner sets Input.mousePosition, Input.mouseHeld[button], Input.keysHeld and Screen.width/height; nothing is pressed unless it does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message) { Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float real;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance()
		{
			float now = EngineLoop.FixedDelta > 0 ? real + EngineLoop.FixedDelta : (float)clock.Elapsed.TotalSeconds;
			deltaTime = (now - real) * timeScale;
			real = now;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { clock.Restart(); real = 0; time = deltaTime = 0; frameCount = 0; timeScale = 1; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly bool[] mouseHeld = new bool[3];
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static bool[] mouseNow = new bool[3], mouseLast = new bool[3];
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

		internal static void Advance()
		{
			mouseLast = mouseNow; mouseNow = (bool[])mouseHeld.Clone();
			keysNow = new HashSet<KeyCode>(keysHeld);
		}
		internal static void Reset() { Array.Clear(mouseHeld, 0, 3); keysHeld.Clear(); mousePosition = Vector3.zero; Advance(); Advance(); }
		public static bool GetMouseButton(int button) { return mouseNow[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseNow[button] && !mouseLast[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouseNow[button] && mouseLast[button]; }
		public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, LinuxPlayer = 13, WP8Player = 18 }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = "";
		public static string temporaryCachePath { get; internal set; } = "";
		/// <summary>
		/// Always LinuxPlayer here, whatever the host, while Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Always true here, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static void Quit() { EngineLoop.quit = true; }
		/// <summary>
		/// Only logs the address, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void LoadLevel(int index) { EngineLoop.Queue(index, null, false); }
		public static void LoadLevel(string name) { EngineLoop.Queue(-1, name, false); }
		public static void LoadLevelAdditive(int index) { EngineLoop.Queue(index, null, true); }
		public static void LoadLevelAdditive(string name) { EngineLoop.Queue(-1, name, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.Queue(index, null, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.Queue(-1, name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineLoop.Queue(index, null, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.Queue(-1, name, true); }
	}

	public class AsyncOperation : YieldInstruction, IWait
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		bool IWait.Done { get { return isDone; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Taken from the .NET GC's total available memory in megabytes, not from the device's
		/// installed RAM as Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	public enum FullScreenMovieControlMode { CancelOnInput = 2, Hidden = 3 }

	public static class Handheld
	{
		/// <summary>
		/// Only logs the path and returns true, where Unity plays the movie full screen.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { Debug.Log("PlayFullScreenMovie: " + path); return true; }
	}

	// the Java bridge exists only on an Android device; here there is no Java VM
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new PlatformNotSupportedException("No Java VM: " + className); }
		public T Call<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
		public T GetStatic<T>(string fieldName) { throw new PlatformNotSupportedException(fieldName); }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
