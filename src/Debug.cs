using UnityEngine;

/// <summary>
/// This class shadows UnityEngine.Debug across the project, so every Log, LogError, LogWarning and
/// Draw call here does nothing.
/// </summary>
public static class Debug
{
	private static bool IsEnable()
	{
		return false;
	}

	public static void Break() { }

	// Summary:
	//     Logs message to the Unity Console.
	public static void Log(object message) { }
	public static void Log(object message, Object context) { }

	// Summary:
	//     A variant of Debug.Log that logs an error message to the console.
	public static void LogError(object message) { }
	public static void LogError(object message, Object context) { }

	// Summary:
	//     A variant of Debug.Log that logs a warning message to the console.
	public static void LogWarning(object message) { }
	public static void LogWarning(object message, Object context) { }

	public static void DrawLine( Vector3 start, Vector3 end, Color color ) { }
	public static void DrawRay( Vector3 start, Vector3 dir, Color color ) { }
}
