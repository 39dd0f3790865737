// Stand-in for the Unity engine: physics queries (no geometry: see the runner hook), legacy network view (no networking), audio (state only, no sound), UnityEngine.UI/Events.
// Runner hook: while Physics.touched is set (a finger on a 3D model), every ray hits that object's collider; the collider fills the screen, so the hit normal is its point under Input.mousePosition.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 normal;
	}

	public static class Physics
	{
		public static GameObject touched;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			Vector3 p = (Input.mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f)) / (Screen.width / 2f);
			hitInfo = new RaycastHit { collider = touched == null ? null : touched.GetComponent<Collider>(), normal = new Vector3(p.x, p.y, -Mathf.Sqrt(Math.Max(0f, 1 - p.x * p.x - p.y * p.y))) };
			return hitInfo.collider != null;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] float startTime = -1f;
		// no sound: a clip counts as playing for its length (or until stopped when it loops)
		public bool isPlaying { get { return startTime >= 0 && clip != null && (loop || Time.time - startTime < clip.length); } }
		public void Play() { startTime = Time.time; }
		public void Stop() { startTime = -1f; }
	}

	public struct NetworkViewID { }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	/// <summary>uncalled: a namespace needs a type to exist, and LeagueComponent imports this one</summary>
	public delegate void UnityAction();
}
