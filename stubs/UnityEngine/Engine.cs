// Stand-in for the Unity engine: the object registry, lifecycle calls, coroutines, destroy, Instantiate and the scene fill.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal interface IWait { bool Done { get; } }

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		internal static bool makingAsset;
		static int hold;
		static readonly List<Component> pending = new List<Component>();
		const int MaxFill = 5;
		const BindingFlags Decl = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// ---- lifecycle ----
		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && !c.go.asset) behaviours.Add(mb);
			if (hold > 0) pending.Add(c);
			else if (c is MonoBehaviour m && !c.go.asset && c.go.activeInHierarchy) Activate(m);
		}
		internal static void Hold() { hold++; }
		internal static void Release()
		{
			if (--hold > 0) return;
			List<Component> list = pending.ToList();
			pending.Clear();
			foreach (Component c in list)
				if (c is MonoBehaviour mb && !mb.dead && !mb.go.asset && mb.go.activeInHierarchy) Activate(mb);
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.onEnabled && !mb.dead && mb.go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (go.asset || was == go.activeInHierarchy) return;
			bool now = !was;
			foreach (Transform t in Subtree(go.transform).ToList())
				foreach (MonoBehaviour mb in t.go.comps.OfType<MonoBehaviour>().ToList())
				{
					if (!now) { Disable(mb); StopRoutines(r => r.owner == mb); }
					else if (hold > 0) pending.Add(mb);
					else if (t.go.activeInHierarchy) Activate(mb);
				}
		}

		internal static IEnumerable<Transform> Subtree(Transform t)
		{
			yield return t;
			foreach (Transform c in t.children.ToList()) foreach (Transform d in Subtree(c)) yield return d;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(Decl).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			return methods[key] = m;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
			if (m == null) return null;
			try { return m.Invoke(mb, withArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			bool one = FindMethod(mb.GetType(), name, 1) != null;
			if (!one && FindMethod(mb.GetType(), name, 0) == null) return false;
			if (Call(mb, name, value, one) is IEnumerator e) StartRoutine(mb, e, null);
			return true;
		}

		internal static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.dead && mb.awoken && mb.isActiveAndEnabled) Call(mb, name);
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!mb.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = mb, method = method };
			co.stack.Push(e);
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void Step(Coroutine co)
		{
			co.wait = null; co.endOfFrame = false; co.resumeTime = 0;
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator ie) { co.stack.Push(ie); continue; }
				co.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = Time.frameCount; }
				else if (y is Coroutine || y is IWait) co.wait = y;
				break;
			}
			if (co.done) routines.Remove(co);
		}

		internal static bool Ready(Coroutine co)
		{
			if (co.done || co.endOfFrame || Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) return false;
			return co.wait == null || (co.wait is Coroutine c ? c.done : ((IWait)co.wait).Done);
		}

		internal static void StopRoutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine r in routines) if (which(r)) r.done = true;
			routines.RemoveAll(which);
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float t)
		{
			if (o == null) return;
			if (t > 0) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
			else toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				List<Transform> all = Subtree(go.transform).ToList();
				List<MonoBehaviour> mbs = all.SelectMany(t => t.go.comps.OfType<MonoBehaviour>()).ToList();
				foreach (MonoBehaviour mb in mbs) { Disable(mb); StopRoutines(r => r.owner == mb); }
				foreach (MonoBehaviour mb in mbs) if (mb.awoken) Call(mb, "OnDestroy");
				Transform p = go.transform.parentT;
				if (p != null) { p.children.Remove(go.transform); go.transform.parentT = null; }
				foreach (Transform t in all) { t.go.dead = true; foreach (Component c in t.go.comps) c.dead = true; }
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) { Disable(mb); StopRoutines(r => r.owner == mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.go.comps.Remove(c);
				c.dead = true;
			}
			else o.dead = true;
		}

		internal static void EndOfFrameDestroys()
		{
			foreach (var p in timedDestroy.ToList()) if (p.Key <= Time.time) { toDestroy.Add(p.Value); timedDestroy.Remove(p); }
			while (toDestroy.Count > 0)
			{
				List<Object> list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			objects.RemoveAll(g => g.dead);
			behaviours.RemoveAll(b => b.dead);
		}

		internal static void Clear()
		{
			// twice: an OnDestroy may make an object (a singleton's instance), and that goes too
			for (int i = 0; i < 2; i++) foreach (GameObject go in objects.ToList()) if (!go.dead && go.transform.parentT == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); routines.Clear(); toDestroy.Clear(); timedDestroy.Clear(); pending.Clear();
			hold = 0;
		}

		internal static bool PathMatches(Transform t, string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT)
				if (t == null || t.name != parts[i]) return false;
			return !rooted || t == null;
		}

		// ---- serialized fields: Instantiate copies them, a loaded scene fills them ----
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Type[] bookkeeping = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		internal static FieldInfo[] SerialFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !bookkeeping.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Decl))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		internal static Object Clone(Object orig, Transform parent)
		{
			if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(orig is GameObject) && !(orig is Component)) { Object a = orig.Copy(); a.name = orig.name + "(Clone)"; return a; }
			GameObject src = orig as GameObject ?? ((Component)orig).gameObject;
			var map = new Dictionary<Object, Object>();
			Hold();
			bool asset = makingAsset;
			makingAsset = false;
			GameObject root = CopyTree(src, parent, map);
			makingAsset = asset;
			root.name = src.name + "(Clone)";
			if (parent == null) { root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation; }
			foreach (var p in map) if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
			Release();
			return map[orig];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { active = src.active, layer = src.layer, placeholder = src.placeholder };
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform st = src.transform, dt = dst.transform;
			if (parent != null) dt.SetParent(parent, false);
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			foreach (Component c in src.comps.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.go = dst;
				if (c is Behaviour b) ((Behaviour)n).on = b.on;
				dst.comps.Add(n);
				Added(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children) CopyTree(ch.go, dt, map);
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerialFields(src.GetType()))
			{
				object v = CopyValue(f.GetValue(src), map, depth, out bool keep);
				if (keep) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool keep)
		{
			keep = true;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			Type t = v.GetType();
			if (depth > 8) { keep = false; return null; }
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out _), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1, out _));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			keep = false;
			return null;
		}

		// a placeholder object (or a scene object just built) answers with blank children for its null references
		internal static Component AddFilled(GameObject go, Type type, int depth)
		{
			Hold();
			int n = pending.Count;
			Component c = go.AddComponent(type);
			int m = pending.Count;
			for (int i = n; i < m; i++) Fill(pending[i], depth);
			Release();
			return c;
		}

		internal static void FillAdded(int from)
		{
			int m = pending.Count;
			for (int i = from; i < m; i++) Fill(pending[i], 0);
		}
		internal static int PendingCount { get { return pending.Count; } }

		static void Fill(Component c, int depth)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (FieldInfo f in SerialFields(c.GetType()))
				if (FillValue(f.FieldType, f.GetValue(c), f.Name, c, depth, f.IsDefined(typeof(HideInInspector), false), out object v))
					f.SetValue(c, v);
		}

		internal static GameObject Placeholder(string name, Transform parent)
		{
			bool asset = makingAsset;
			makingAsset = parent.go.asset;
			var child = new GameObject(name) { placeholder = true };
			makingAsset = asset;
			child.transform.SetParent(parent, false);
			return child;
		}

		static bool FillValue(Type ft, object cur, string name, Component owner, int depth, bool hidden, out object v)
		{
			v = null;
			if (cur is Object uo ? uo != null : cur != null) return false;
			if (ft == typeof(string)) v = "";
			else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
			else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && !hidden && depth < MaxFill)
			{
				// Unity leaves an unassigned GameObject or component field null, but here it gets
				// a child named after the field, itself filled while depth stays under MaxFill, so
				// chains stop at five levels. A field of abstract component type gets the child
				// yet stays null, and a field marked HideInInspector is left null.
				GameObject child = Placeholder(name, owner.transform);
				if (ft == typeof(GameObject)) v = child;
				else if (ft == typeof(Transform)) v = child.transform;
				else if (!ft.IsAbstract) v = AddFilled(child, ft, depth + 1);
			}
			else if (typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject) && !ft.IsAbstract && !hidden)
				v = Resources.Make(name, ft, null, null);	// a blank asset (text, texture, material ...) named after the field
			return v != null;
		}
	}
}
