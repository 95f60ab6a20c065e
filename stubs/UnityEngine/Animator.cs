// Stand-in for Unity's Animator (with RuntimeAnimatorController, AnimatorStateInfo and
// StateMachineBehaviour), written from the game scripts' calls. Not Unity: no clips, no blending,
// instant transitions; a small state machine per layer, read from a `.controller` file (JSON):
//   { "layers": [ { "name": "Base Layer", "default": "Idle",
//       "states": [ { "name": "Idle", "length": 2, "loop": true, "behaviours": [ "OnStateEnterIdleAnimation" ] },
//                   { "name": "Jump", "length": 1 }, { "name": "Open" } ],
//       "transitions": [ { "from": "Any", "to": "Jump", "trigger": "jump" },
//                        { "from": "Jump", "to": "Idle", "exitTime": true },
//                        { "from": "Idle", "to": "Open", "bool": "IsOpen", "value": true } ] } ] }
// State: name, length in seconds (default 1; 0 = over at its first update), loop (only reported),
// behaviours = StateMachineBehaviour class names, one instance of each per Animator.
// Transition: from a state or "Any"; fires when all its conditions hold: the trigger is set, the
// bool equals value (default true), exitTime: normalizedTime >= 1. The parameters are the
// triggers and bools the transitions name; setting another one warns, as in Unity.
// fullPathHash = StringToHash("<layer>.<state>"), shortNameHash = StringToHash("<state>") (CRC32).
// The engine updates the Animator once a frame (a pump, at the start of the frame) while it is
// enabled and its GameObject active: normalizedTime += deltaTime / length, then per layer the
// first transition that holds (Any ones first; an Any one without a trigger never re-enters the
// current state) is taken and consumes its trigger; a trigger no transition takes stays set. A
// transition calls OnStateExit of the old state's behaviours, makes the new state current, then
// calls OnStateEnter. On becoming active (seen at its next update or call; and on a new
// controller) the Animator restarts at each layer's default state, set triggers dropped, bools
// kept; the default state's OnStateEnter comes with the next frame's update (after the Start of
// the objects made with it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

// OnStateExitJoyJudgeClear.cs has `using UnityEngine.Playables;`: a namespace exists only with a type in it.
namespace UnityEngine.Playables { public struct PlayableGraph { } }

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
#pragma warning disable CS0649 // filled by the JSON reader
		internal sealed class State
		{
			public string name;
			public float length = 1f;
			public bool loop;
			public string[] behaviours = new string[0];
			[JsonIgnore] internal int fullHash, shortHash;
		}

		internal sealed class Transition
		{
			public string from, to, trigger, @bool;
			public bool value = true, exitTime;
		}

		internal sealed class Layer
		{
			public string name = "Base Layer", @default;
			public State[] states = new State[0];
			public Transition[] transitions = new Transition[0];
			[JsonIgnore] internal Dictionary<string, State> byName;
		}

		sealed class Data { public Layer[] layers = new Layer[0]; }
#pragma warning restore CS0649

		internal Layer[] layers_;
		internal HashSet<string> triggers_, bools_;

		/// <summary>Stand-in only: reads a controller file (format at the top of this file).</summary>
		public static RuntimeAnimatorController FromText(string text)
		{
			Data data = JsonConvert.DeserializeObject<Data>(text);
			var c = new RuntimeAnimatorController { layers_ = data.layers };
			foreach (Layer l in c.layers_)
			{
				l.byName = l.states.ToDictionary(s => s.name);
				foreach (State s in l.states)
				{
					s.fullHash = Animator.StringToHash(l.name + "." + s.name);
					s.shortHash = Animator.StringToHash(s.name);
				}
				l.@default = l.@default ?? l.states.FirstOrDefault()?.name;
				if (l.@default == null || !l.byName.ContainsKey(l.@default)) throw new FormatException("controller layer " + l.name + ": no default state");
				foreach (Transition t in l.transitions)
					if (t.from != "Any" && !l.byName.ContainsKey(t.from) || !l.byName.ContainsKey(t.to ?? ""))
						throw new FormatException("controller layer " + l.name + ": transition " + t.from + " -> " + t.to + " names no state");
			}
			c.triggers_ = new HashSet<string>(c.layers_.SelectMany(l => l.transitions).Where(t => t.trigger != null).Select(t => t.trigger));
			c.bools_ = new HashSet<string>(c.layers_.SelectMany(l => l.transitions).Where(t => t.@bool != null).Select(t => t.@bool));
			return c;
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		readonly int fullPathHash_, shortNameHash_;
		readonly float normalizedTime_, length_;
		readonly bool loop_;

		internal AnimatorStateInfo(RuntimeAnimatorController.State s, float normalizedTime)
		{
			fullPathHash_ = s.fullHash; shortNameHash_ = s.shortHash;
			normalizedTime_ = normalizedTime; length_ = s.length; loop_ = s.loop;
		}

		public int fullPathHash { get { return fullPathHash_; } }
		public int shortNameHash { get { return shortNameHash_; } }
		public float normalizedTime { get { return normalizedTime_; } }
		public float length { get { return length_; } }
		public bool loop { get { return loop_; } }
	}

	public class Animator : Behaviour
	{
		sealed class Run { public RuntimeAnimatorController.State state; public float time; }

		static readonly Dictionary<string, Type> behaviourTypes_ = new Dictionary<string, Type>();

		[SerializeField] RuntimeAnimatorController controller_;
		Run[] runs_;
		readonly HashSet<string> triggers_ = new HashSet<string>();
		readonly Dictionary<string, bool> bools_ = new Dictionary<string, bool>();
		readonly Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> behaviours_ = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
		bool wasLive_, pendingEnter_;
		int restartFrame_ = -1;

		public Animator() { Engine.AddPump(() => { if (destroyed_ || gameObject_ != null && gameObject_.isAsset_) return true; Update(); return false; }); }

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
			return (int)~crc;
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller_; }
			set
			{
				controller_ = value;
				runs_ = null;
				behaviours_.Clear();
				wasLive_ = false;
				Sync();
			}
		}

		public void SetTrigger(string name) { if (Known(name, true)) triggers_.Add(name); }
		public void SetBool(string name, bool value) { if (Known(name, false)) bools_[name] = value; }
		public bool GetBool(string name) { return bools_.TryGetValue(name, out bool v) && v; }
		/// <summary>Stand-in only: the current state of layer 0 (the host prints it).</summary>
		public string CurrentStateName { get { Sync(); return runs_ == null ? null : runs_[0].state.name; } }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			if (runs_ == null || layerIndex < 0 || layerIndex >= runs_.Length) return default(AnimatorStateInfo);
			return new AnimatorStateInfo(runs_[layerIndex].state, runs_[layerIndex].time);
		}

		bool Known(string name, bool trigger)
		{
			Sync();
			if (controller_ == null) return false;
			if ((trigger ? controller_.triggers_ : controller_.bools_).Contains(name)) return true;
			Debug.LogWarning("Parameter '" + name + "' does not exist.");
			return false;
		}

		/// <summary>Restarts the machine when the Animator has become active since last seen (Unity's OnEnable).</summary>
		void Sync()
		{
			bool live = isActiveAndEnabled && controller_ != null;
			if (live && !wasLive_) Restart();
			wasLive_ = live;
		}

		void Restart()
		{
			runs_ = controller_.layers_.Select(l => new Run { state = l.byName[l.@default] }).ToArray();
			triggers_.Clear();
			pendingEnter_ = true;
			restartFrame_ = Time.frameCount;
		}

		void Update()
		{
			Sync();
			if (!wasLive_ || restartFrame_ == Time.frameCount) return;
			Run[] runs = runs_;
			if (pendingEnter_)
			{
				pendingEnter_ = false;
				for (int i = 0; i < runs.Length && runs == runs_; i++) Call(runs[i], i, true);
			}
			for (int i = 0; i < runs.Length && runs == runs_ && isActiveAndEnabled; i++)
			{
				Run r = runs[i];
				RuntimeAnimatorController.Layer layer = controller_.layers_[i];
				r.time += r.state.length > 0f ? Time.deltaTime / r.state.length : 1f;
				RuntimeAnimatorController.Transition t =
					layer.transitions.FirstOrDefault(x => x.from == "Any" && Holds(x, r) && (x.trigger != null || x.to != r.state.name))
					?? layer.transitions.FirstOrDefault(x => x.from == r.state.name && Holds(x, r));
				if (t == null) continue;
				if (t.trigger != null) triggers_.Remove(t.trigger);
				Call(r, i, false);
				if (runs != runs_) return;
				r.state = layer.byName[t.to];
				r.time = 0f;
				Call(r, i, true);
			}
		}

		bool Holds(RuntimeAnimatorController.Transition t, Run r)
		{
			return (t.trigger == null || triggers_.Contains(t.trigger))
				&& (t.@bool == null || GetBool(t.@bool) == t.value)
				&& (!t.exitTime || r.time >= 1f);
		}

		void Call(Run r, int layerIndex, bool enter)
		{
			var info = new AnimatorStateInfo(r.state, r.time);
			foreach (StateMachineBehaviour b in Behaviours(r.state))
			{
				try
				{
					if (enter) b.OnStateEnter(this, info, layerIndex);
					else b.OnStateExit(this, info, layerIndex);
				}
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		StateMachineBehaviour[] Behaviours(RuntimeAnimatorController.State state)
		{
			if (behaviours_.TryGetValue(state, out StateMachineBehaviour[] found)) return found;
			var list = new List<StateMachineBehaviour>();
			foreach (string name in state.behaviours)
			{
				Type type = BehaviourType(name);
				if (type == null) Debug.LogError("Animator: no StateMachineBehaviour class " + name + " (state " + state.name + ")");
				else list.Add((StateMachineBehaviour)Activator.CreateInstance(type, true));
			}
			return behaviours_[state] = list.ToArray();
		}

		static Type BehaviourType(string name)
		{
			if (behaviourTypes_.TryGetValue(name, out Type type)) return type;
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false))
				.FirstOrDefault(t => t != null && typeof(StateMachineBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
			if (type != null) behaviourTypes_[name] = type;
			return type;
		}
	}
}
