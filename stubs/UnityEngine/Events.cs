// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and
// persistent calls (what the editor wires in the inspector). Persistent calls are kept in a
// serialized field, so Object.Instantiate clones them (targets remapped) and the prefab JSON sets
// them: "onClick": {"persistentCalls_": [{"target": "@/", "methodName": "OnClick",
// "stringArgument": "http://..."}]}. Written from the callers; not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>EventDefined: the event's own argument if it has one, else the argument the method's parameter asks for.</summary>
	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	[Serializable]
	public class PersistentCall
	{
		/// <summary>A component, or a GameObject (then the method is called on its components that have it).</summary>
		public Object target;
		public string methodName;
		public PersistentListenerMode mode;
		public Object objectArgument;
		public int intArgument;
		public float floatArgument;
		public string stringArgument;
		public bool boolArgument;

		internal void Invoke(object eventArg, bool hasEventArg)
		{
			if (target == null || string.IsNullOrEmpty(methodName)) return;
			GameObject go = target as GameObject;
			var receivers = go != null ? go.GetComponents<Component>().Where(c => HasMethod(c.GetType())).ToList() : new List<Component>();
			if (target is Component one && HasMethod(one.GetType())) receivers.Add(one);
			if (receivers.Count == 0)
			{
				Debug.LogError("persistent call: no method " + methodName + " on " + target.name);
				return;
			}
			foreach (Component c in receivers)
			{
				object arg = Argument(c.GetType(), eventArg, hasEventArg, out bool hasArg);
				Engine.Call(c, methodName, arg, hasArg);
			}
		}

		object Argument(Type type, object eventArg, bool hasEventArg, out bool hasArg)
		{
			hasArg = true;
			switch (mode)
			{
				case PersistentListenerMode.Void: hasArg = false; return null;
				case PersistentListenerMode.Object: return objectArgument;
				case PersistentListenerMode.Int: return intArgument;
				case PersistentListenerMode.Float: return floatArgument;
				case PersistentListenerMode.String: return stringArgument;
				case PersistentListenerMode.Bool: return boolArgument;
			}
			if (hasEventArg) return eventArg;
			Type p = ParameterType(type);
			if (p == typeof(string)) return stringArgument;
			if (p == typeof(int)) return intArgument;
			if (p == typeof(float)) return floatArgument;
			if (p == typeof(bool)) return boolArgument;
			if (p != null && typeof(Object).IsAssignableFrom(p)) return objectArgument;
			hasArg = false;
			return null;
		}

		IEnumerable<MethodInfo> Methods(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= 1) yield return m;
		}
		bool HasMethod(Type type) { return Methods(type).Any(); }
		Type ParameterType(Type type) { return Methods(type).Where(m => m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault(); }
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls_ = new List<PersistentCall>();
		readonly List<Delegate> listeners_ = new List<Delegate>();

		/// <summary>Removes the listeners added at run time; persistent calls stay.</summary>
		public void RemoveAllListeners() { listeners_.Clear(); }
		protected void Add(Delegate d) { listeners_.Add(d); }
		protected void Remove(Delegate d) { listeners_.Remove(d); }

		/// <summary>Persistent calls first, then the run-time listeners, as Unity does.</summary>
		protected void Fire(object arg, bool hasArg, Action<Delegate> call)
		{
			foreach (PersistentCall p in persistentCalls_.ToList()) p.Invoke(arg, hasArg);
			foreach (Delegate d in listeners_.ToList()) call(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Fire(null, false, d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Fire(arg0, true, d => ((UnityAction<T0>)d)(arg0)); }
	}
}
