// Stand-in for the Unity engine: Animator with stored parameters and a controller that plays no clips.
// Every state is at its end (normalizedTime 1). A parameter change moves layer 0 to a new state for that frame
// and the next two (so a change made between frames is seen in two frames), then back to "Base Layer.Wait" (tagged "Wait"). Layer 1 tours the tags the game hashes, one a frame, so tag waits end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int fullPathHash, tagHash;
		public float normalizedTime, length;
		public int nameHash { get { return fullPathHash; } }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		static readonly List<int> hashed = new List<int>();
		static readonly int wait = Hash("Base Layer.Wait"), sub = Hash("Sub Layer.Wait"), waitTag = Hash("Wait");
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] int changes, changeFrame = -10;
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;

		static int Hash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
		public static int StringToHash(string name)
		{
			int h = Hash(name);
			if (!hashed.Contains(h)) hashed.Add(h);
			return h;
		}

		public int layerCount { get { return 2; } }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (layerIndex > 0) return new AnimatorStateInfo { fullPathHash = sub, tagHash = hashed.Count == 0 ? 0 : hashed[Time.frameCount % hashed.Count], normalizedTime = 1f };
			bool played = Time.frameCount <= changeFrame + 2;
			return new AnimatorStateInfo { fullPathHash = played ? Hash("Base Layer.State" + changes) : wait, tagHash = played ? 0 : waitTag, normalizedTime = 1f };
		}

		void Set(string name, object value)
		{
			if (parameters.TryGetValue(name, out object old) && Equals(old, value)) return;
			parameters[name] = value;
			changes++;
			changeFrame = Time.frameCount;
		}
		T Get<T>(string name) { return parameters.TryGetValue(name, out object v) ? (T)v : default(T); }

		public void SetTrigger(string name) { parameters.Remove(name); Set(name, true); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public float GetFloat(string name) { return Get<float>(name); }
	}
}
