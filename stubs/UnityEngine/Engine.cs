// Stand-in for the Unity engine's player loop: lifecycle calls (Awake, OnEnable, Start, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause/Quit), SendMessage by name,
// coroutines, Invoke, Instantiate and Destroy. Not Unity: the host (or a test) drives it a
// frame at a time with Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects_ = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
		static readonly HashSet<Behaviour> live_ = new HashSet<Behaviour>();
		static readonly HashSet<MonoBehaviour> started_ = new HashSet<MonoBehaviour>();
		static readonly List<MonoBehaviour> toStart_ = new List<MonoBehaviour>();
		static readonly List<Component> pendingActivation_ = new List<Component>();
		static readonly List<Object> destroyQueue_ = new List<Object>();
		static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		static readonly List<Timer> timers_ = new List<Timer>();
		static readonly List<Func<bool>> pumps_ = new List<Func<bool>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods_ = new Dictionary<(Type, string), MethodInfo[]>();
		static int hold_;
		internal static bool creatingAsset_;

		class Timer { public MonoBehaviour owner; public string name; public float due; public Action action; }

		public static int FrameRate { get; set; } = 30;
		/// <summary>The project's script execution order (Unity keeps it in the project settings): lower runs first.</summary>
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		static int Order(Component c) { return ExecutionOrder.TryGetValue(c.GetType(), out int o) ? o : 0; }
		public static bool QuitRequested { get; internal set; }

		/// <summary>Forgets every object and timer: a fresh engine (tests start each run with it).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects_)
			{
				go.destroyed_ = true;
				foreach (Component c in go.components_) c.destroyed_ = true;
			}
			objects_.Clear(); behaviours_.Clear(); live_.Clear(); started_.Clear(); toStart_.Clear();
			pendingActivation_.Clear(); destroyQueue_.Clear(); coroutines_.Clear(); timers_.Clear(); pumps_.Clear();
			hold_ = 0; QuitRequested = false;
			Time.Reset();
			SceneManager.Reset();
			Input.Reset();
			GUILayout.Reset();
		}

		/// <summary>The root objects of the loaded scenes, in the order they were made (the host prints them).</summary>
		public static IEnumerable<GameObject> LoadedRoots() { return objects_.Where(g => !g.destroyed_ && g.transform.parent_ == null).ToList(); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects_.Where(g => !g.destroyed_).ToList(); }
		internal static void Register(GameObject go)
		{
			if (creatingAsset_) { go.isAsset_ = true; return; }
			objects_.Add(go);
		}
		internal static Scene NewObjectScene() { return SceneManager.SceneForNewObjects(); }
		internal static void MoveToScene(GameObject root, Scene scene) { root.scene_ = scene; }

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject_ = go;
			go.components_.Add(c);
			if (c is MonoBehaviour mb && !go.isAsset_) behaviours_.Add(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject_.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (hold_ > 0) { pendingActivation_.Add(c); return; }
			if (c.destroyed_ || !c.gameObject_.activeInHierarchy) return;
			if (!c.awoken_)
			{
				c.awoken_ = true;
				if (c is MonoBehaviour) Call(c, "Awake", null, false);
			}
			if (c.destroyed_ || !c.gameObject_.activeInHierarchy) return;
			if (c is Behaviour b && b.enabled_ && !live_.Contains(b))
			{
				live_.Add(b);
				if (b is MonoBehaviour mb)
				{
					Call(mb, "OnEnable", null, false);
					if (!started_.Contains(mb) && !toStart_.Contains(mb)) toStart_.Add(mb);
				}
			}
		}

		static void Deactivate(Component c, bool stopCoroutines)
		{
			if (c is Behaviour b && live_.Remove(b) && b is MonoBehaviour mb)
			{
				Call(mb, "OnDisable", null, false);
				if (stopCoroutines) StopCoroutines(mb);
			}
		}

		/// <summary>Holds Awake/OnEnable back while a whole tree is built (a scene, a clone).</summary>
		public static void Hold() { hold_++; }
		public static void Release()
		{
			if (--hold_ > 0) return;
			var pending = pendingActivation_.OrderBy(Order).ToList();
			pendingActivation_.Clear();
			foreach (Component c in pending) Activate(c);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (GameObject g in Subtree(go))
			{
				if (now && !g.activeInHierarchy) continue;
				foreach (Component c in g.components_.ToList())
				{
					if (now) Activate(c); else Deactivate(c, true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject_.activeInHierarchy) return;
			if (b.enabled_) Activate(b); else Deactivate(b, false);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children_.ToList())
				foreach (GameObject g in Subtree(t.gameObject)) yield return g;
		}

		// ---- messages -------------------------------------------------------------------
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods_.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
			return methods_[(type, name)] = list.ToArray();
		}

		static MethodInfo Choose(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(type, name);
			if (hasValue)
			{
				MethodInfo one = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, value));
				if (one != null) return one;
				return ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 1);
		}

		static bool Fits(Type p, object value) { return value == null ? !p.IsValueType : p.IsInstanceOfType(value); }

		static object Invoke(MethodInfo m, object target, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		/// <summary>Calls a method by name on one component, as the engine calls its messages.</summary>
		internal static object Call(Component c, string name, object value, bool hasValue)
		{
			MethodInfo m = Choose(c.GetType(), name, value, hasValue);
			return m == null ? null : Invoke(m, c, value);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in go.components_.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed_) continue;
					MethodInfo m = Choose(mb.GetType(), name, value, hasValue);
					if (m == null) continue;
					received = true;
					Invoke(m, mb, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		static void Broadcast(string name, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in behaviours_.ToList())
				if (!mb.destroyed_ && mb.isActiveAndEnabled) Call(mb, name, value, hasValue);
		}

		// ---- the frame ------------------------------------------------------------------
		/// <summary>Runs one frame: async loads, Start, Update, coroutines, Invoke, LateUpdate, OnGUI, Destroy.</summary>
		public static void Step()
		{
			// Each frame advances time by exactly 1 / FrameRate (1/30 s at the default). Unity's
			// Time.deltaTime measures real elapsed time, so it varies from frame to frame.
			Time.Advance(1f / FrameRate);
			foreach (Func<bool> pump in pumps_.ToList()) if (pump()) pumps_.Remove(pump);
			RunStarts();
			RunAll("Update");
			RunStarts();
			RunCoroutines();
			RunTimers();
			RunAll("LateUpdate");
			GUILayout.Reset();
			RunAll("OnGUI");
			FlushDestroyed();
			Input.EndFrame();
		}

		/// <summary>Steps frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * FrameRate));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause, true); }
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		static void RunStarts()
		{
			while (true)
			{
				MonoBehaviour mb = toStart_.Where(b => b.destroyed_ || b.isActiveAndEnabled).OrderBy(Order).FirstOrDefault();
				if (mb == null) return;
				toStart_.Remove(mb);
				if (mb.destroyed_ || Dying(mb)) continue;
				started_.Add(mb);
				Call(mb, "Start", null, false);
			}
		}

		static void RunAll(string name)
		{
			foreach (MonoBehaviour mb in behaviours_.OrderBy(Order).ToList())
			{
				if (mb.destroyed_ || !started_.Contains(mb) || !mb.isActiveAndEnabled || Dying(mb)) continue;
				MethodInfo m = Choose(mb.GetType(), name, null, false);
				if (m != null && m.GetParameters().Length == 0) Invoke(m, mb, null);
			}
		}

		/// <summary>Destroyed at the end of this frame: it gets no Start or Update any more.</summary>
		static bool Dying(Component c)
		{
			if (c.destroyQueued_) return true;
			for (Transform t = c.transform; t != null; t = t.parent_) if (t.gameObject.destroyQueued_) return true;
			return false;
		}

		// ---- coroutines -----------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			coroutines_.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame_ = Time.frameCount;
			while (co.stack_.Count > 0)
			{
				IEnumerator top = co.stack_.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.Finish(); break; }
				if (!more) { co.stack_.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack_.Push(nested); continue; }
				co.wait_ = y;
				co.resumeAt_ = y is WaitForSeconds w ? Time.time + w.seconds_ : 0f;
				return;
			}
			co.Finish();
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait_;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt_ - 1e-5f;
			if (w is Coroutine c) return c.done_;
			if (w is AsyncOperation op) return op.isDone;
			// Any other yielded value, null included, resumes on the next frame. In Unity,
			// WaitForEndOfFrame resumes later in the same frame.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines_.ToList())
			{
				if (co.done_) { coroutines_.Remove(co); continue; }
				if (co.owner_.destroyed_) { co.Finish(); coroutines_.Remove(co); continue; }
				if (co.lastFrame_ == Time.frameCount || !Ready(co)) continue;
				Advance(co);
				if (co.done_) coroutines_.Remove(co);
			}
		}

		/// <summary>A coroutine waiting on an operation goes on as soon as it completes, as in Unity.</summary>
		internal static void ResumeWaiting(AsyncOperation op)
		{
			foreach (Coroutine co in coroutines_.Where(c => !c.done_ && c.wait_ == op).ToList())
			{
				Advance(co);
				if (co.done_) coroutines_.Remove(co);
			}
		}

		internal static void StopCoroutine(Coroutine co) { if (co != null) { co.Finish(); coroutines_.Remove(co); } }
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines_.Where(c => c.owner_ == owner).ToList()) StopCoroutine(co);
		}

		// ---- timers, async pumps --------------------------------------------------------
		internal static void Invoke(MonoBehaviour owner, string name, float seconds)
		{
			timers_.Add(new Timer { owner = owner, name = name, due = Time.time + seconds, action = () => Call(owner, name, null, false) });
		}
		static void RunTimers()
		{
			foreach (Timer t in timers_.Where(t => Time.time >= t.due - 1e-5f).ToList())
			{
				timers_.Remove(t);
				if (t.owner != null && (t.owner.destroyed_ || !t.owner.isActiveAndEnabled)) continue;
				t.action();
			}
		}
		/// <summary>Adds work polled once a frame before Start and Update, until it returns true.</summary>
		internal static void AddPump(Func<bool> pump) { pumps_.Add(pump); }

		// ---- destroy --------------------------------------------------------------------
		internal static void QueueDestroy(Object obj)
		{
			if (obj.destroyQueued_) return;
			obj.destroyQueued_ = true;
			destroyQueue_.Add(obj);
		}

		static void FlushDestroyed()
		{
			while (destroyQueue_.Count > 0)
			{
				var queue = destroyQueue_.ToList();
				destroyQueue_.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed_) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children_.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components_.ToList()) DestroyComponent(c);
				go.transform.parent_?.children_.Remove(go.transform);
				go.destroyed_ = true;
				objects_.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject_.components_.Remove(c);
			}
			else obj.destroyed_ = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed_) return;
			Deactivate(c, true);
			if (c.awoken_ && c is MonoBehaviour) Call(c, "OnDestroy", null, false);
			c.destroyed_ = true;
			if (c is MonoBehaviour mb)
			{
				behaviours_.Remove(mb); started_.Remove(mb); toStart_.Remove(mb);
				StopCoroutines(mb);
				timers_.RemoveAll(t => t.owner == mb);
			}
		}

		// ---- instantiate ----------------------------------------------------------------
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position)
		{
			if (original is null || original.destroyed_) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneAsset();

			Hold();
			try
			{
				var map = new Dictionary<Object, Object>();
				GameObject copy = CloneTree(src, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopySerialized(from, (Component)pair.Value, map);
				copy.name = src.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue) copy.transform.position = position.Value;
				return map[original];
			}
			finally { Release(); }
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			bool wasAsset = creatingAsset_;
			creatingAsset_ = false;
			var go = new GameObject(src.name);
			creatingAsset_ = wasAsset;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			var st = (RectTransform)src.transform;
			var t = (RectTransform)go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
			// pivot is not copied, so a clone gets the default 0.5, 0.5. Unity copies the pivot
			// with the rest of the RectTransform.
			t.anchoredPosition = st.anchoredPosition; t.sizeDelta = st.sizeDelta;
			foreach (Component c in src.components_.Skip(1).Where(c => !c.destroyed_))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).enabled_ = b.enabled_;
				Attach(go, n);
				map[c] = n;
				ComponentAdded(n);
			}
			foreach (Transform child in st.children_.ToList())
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parent_ = t;
				t.children_.Add(cc.transform);
			}
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		static void CopySerialized(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type type = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && type.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(type);
				foreach (object e in list) n.Add(CopyValue(e, map));
				return n;
			}
			if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) == 0) return v;
			object copy = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner_;
		internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		internal object wait_;
		internal float resumeAt_;
		internal int lastFrame_;
		internal bool done_;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { owner_ = owner; stack_.Push(routine); }
		internal void Finish() { done_ = true; stack_.Clear(); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done_;
		internal float progress_;
		public bool isDone { get { return done_; } }
		public float progress { get { return done_ ? 1f : progress_; } }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { done_ = true; progress_ = 1f; Engine.ResumeWaiting(this); }
	}
}
