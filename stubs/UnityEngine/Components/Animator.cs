// Stand-in for Unity's UnityEngine.Animator (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds an animator's parameters and the state each layer is in. Nothing is drawn and no
	/// controller asset is read: the states, their tags/lengths and the transitions that
	/// triggers or exit times cause are whatever a prefab (the serialized lists below) or a
	/// test declares with DefineState / AddTransition. A state's progress follows game time
	/// times speed while the animator is active and enabled.
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>A declared controller state (prefab data or DefineState).</summary>
		[Serializable]
		public class StateDefinition
		{
			public string name;
			public string tag;
			public float length = 1f;
			public bool loop;
			public int layer;
			/// <summary>The clip's animation events: each calls its function on this object once the state has played that long.</summary>
			public List<EventDefinition> events = new List<EventDefinition>();
		}

		/// <summary>An animation event of a state's clip (seconds into the state, method name).</summary>
		[Serializable]
		public class EventDefinition
		{
			public float time;
			public string function;
		}

		/// <summary>A declared transition: on a trigger, when a bool/int condition holds, or at the end of the state.</summary>
		[Serializable]
		public class TransitionDefinition
		{
			/// <summary>Source state name; empty or null means any state.</summary>
			public string from;
			public string to;
			/// <summary>Trigger (or bool parameter) that must be set; empty means none.</summary>
			public string trigger;
			/// <summary>When true the transition also waits until the source state has played once (normalizedTime >= exitTime).</summary>
			public bool hasExitTime;
			public float exitTime = 1f;
			public int layer;
		}

		sealed class LayerRun
		{
			public string state;
			public int hash;
			public float seconds;
			public float fired = -1f;
		}

		sealed class BehaviourBinding
		{
			public StateMachineBehaviour behaviour;
			public string state;
		}

		[SerializeField] RuntimeAnimatorController m_Controller;
		[SerializeField] float m_Speed = 1f;
		[SerializeField] string m_DefaultState;
		[SerializeField] List<StateDefinition> m_States = new List<StateDefinition>();
		[SerializeField] List<TransitionDefinition> m_Transitions = new List<TransitionDefinition>();

		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();
		readonly Dictionary<int, LayerRun> m_Layers = new Dictionary<int, LayerRun>();
		readonly Dictionary<int, string> m_HashNames = new Dictionary<int, string>();
		readonly List<BehaviourBinding> m_Behaviours = new List<BehaviourBinding>();
		[NonSerialized] double m_LastSample = double.NaN;

		// ---------------- Hashes ----------------

		static readonly uint[] CrcTable = BuildCrcTable();

		static uint[] BuildCrcTable()
		{
			uint[] table = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				table[i] = c;
			}
			return table;
		}

		/// <summary>The id Unity uses for state, tag and parameter names (a CRC-32 of the UTF-8 text).</summary>
		public static int StringToHash(string name)
		{
			if (name == null) return 0;
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
				crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		// ---------------- Settings ----------------

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Sample();
				m_Speed = value;
			}
		}

		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

		// ---------------- Declaring a controller (prefab data / tests) ----------------

		/// <summary>Declares a state with its tag, length in seconds and looping; the first one declared on layer 0 is the default.</summary>
		public void DefineState(string stateName, float length, string tag = null, bool loop = false, int layer = 0)
		{
			m_States.RemoveAll(s => s.name == stateName && s.layer == layer);
			m_States.Add(new StateDefinition { name = stateName, tag = tag, length = length, loop = loop, layer = layer });
			Remember(stateName);
		}

		/// <summary>Declares a transition taken when the trigger is set (from = null: from any state).</summary>
		public void AddTransition(string from, string to, string trigger, int layer = 0)
		{
			m_Transitions.Add(new TransitionDefinition { from = from, to = to, trigger = trigger, layer = layer });
		}

		/// <summary>Declares a transition taken when the source state reaches exitTime (normalized).</summary>
		public void AddExitTransition(string from, string to, float exitTime = 1f, int layer = 0)
		{
			m_Transitions.Add(new TransitionDefinition { from = from, to = to, hasExitTime = true, exitTime = exitTime, layer = layer });
		}

		/// <summary>Declares an animation event of a declared state's clip: function is called once the state has played time seconds.</summary>
		public void AddEvent(string stateName, float time, string function, int layer = 0)
		{
			Definition(layer, stateName).events.Add(new EventDefinition { time = time, function = function });
		}

		/// <summary>The state layer 0 enters when the animator starts.</summary>
		public string defaultState
		{
			get { return m_DefaultState; }
			set { m_DefaultState = value; }
		}

		/// <summary>Attaches a state machine behaviour to a state (null: to every state).</summary>
		public void AddBehaviour(StateMachineBehaviour behaviour, string stateName)
		{
			m_Behaviours.Add(new BehaviourBinding { behaviour = behaviour, state = stateName });
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (BehaviourBinding b in m_Behaviours)
			{
				T t = b.behaviour as T;
				if (t != null) return t;
			}
			return null;
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> list = new List<T>();
			foreach (BehaviourBinding b in m_Behaviours)
			{
				T t = b.behaviour as T;
				if (t != null) list.Add(t);
			}
			return list.ToArray();
		}

		// ---------------- Parameters ----------------

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
			EvaluateTransitions();
		}

		public void SetTrigger(int id)
		{
			SetTrigger(NameOf(id));
		}

		public void ResetTrigger(string name)
		{
			m_Triggers.Remove(name);
		}

		public void ResetTrigger(int id)
		{
			ResetTrigger(NameOf(id));
		}

		/// <summary>Whether a trigger is set and not yet used by a transition.</summary>
		public bool IsTriggerSet(string name)
		{
			return m_Triggers.Contains(name);
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
			EvaluateTransitions();
		}

		public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }

		public bool GetBool(string name)
		{
			bool v;
			if (m_Bools.TryGetValue(name, out v)) return v;
			return m_Triggers.Contains(name);
		}

		public bool GetBool(int id) { return GetBool(NameOf(id)); }

		public void SetInteger(string name, int value)
		{
			m_Ints[name] = value;
		}

		public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }

		public int GetInteger(string name)
		{
			int v;
			return m_Ints.TryGetValue(name, out v) ? v : 0;
		}

		public int GetInteger(int id) { return GetInteger(NameOf(id)); }

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }

		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			m_Floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			return m_Floats.TryGetValue(name, out v) ? v : 0f;
		}

		public float GetFloat(int id) { return GetFloat(NameOf(id)); }

		// ---------------- States ----------------

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = LayerOf(stateName);
			Remember(stateName);
			Enter(layer, stateName, normalizedTime);
		}

		public void Play(int stateNameHash)
		{
			Play(NameOf(stateNameHash), -1, float.NegativeInfinity);
		}

		public void Play(int stateNameHash, int layer)
		{
			Play(NameOf(stateNameHash), layer, float.NegativeInfinity);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Play(NameOf(stateNameHash), layer, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName, layer, normalizedTime);
		}

		/// <summary>Goes back to the default state and clears the parameters.</summary>
		public void Rebind()
		{
			m_Bools.Clear();
			m_Ints.Clear();
			m_Floats.Clear();
			m_Triggers.Clear();
			m_Layers.Clear();
			EnterDefault();
		}

		/// <summary>Advances the animator by deltaTime seconds (times speed) at once.</summary>
		public void Update(float deltaTime)
		{
			Sample();
			foreach (LayerRun run in m_Layers.Values) run.seconds += deltaTime * m_Speed;
			EvaluateTransitions();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public bool HasState(int layerIndex, int stateID)
		{
			foreach (StateDefinition s in m_States)
			{
				if (s.layer == layerIndex && (StringToHash(s.name) == stateID || StringToHash(LayerName(layerIndex) + "." + s.name) == stateID)) return true;
			}
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sample();
			LayerRun run;
			if (!m_Layers.TryGetValue(layerIndex, out run))
			{
				if (layerIndex == 0 && EnterDefault()) run = m_Layers[0];
				else return new AnimatorStateInfo { m_Length = 0f, m_Speed = m_Speed };
			}
			return Info(layerIndex, run);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		/// <summary>The name of the state a layer is in (null before any state was entered).</summary>
		public string GetCurrentStateName(int layerIndex)
		{
			LayerRun run;
			return m_Layers.TryGetValue(layerIndex, out run) ? run.state : null;
		}

		// ---------------- Engine messages ----------------

		void OnEnable()
		{
			m_LastSample = Time.time;
			if (!m_Layers.ContainsKey(0)) EnterDefault();
		}

		void Update()
		{
			Sample();
			FireEvents();
			EvaluateTransitions();
			foreach (KeyValuePair<int, LayerRun> kv in new List<KeyValuePair<int, LayerRun>>(m_Layers))
			{
				AnimatorStateInfo info = Info(kv.Key, kv.Value);
				foreach (StateMachineBehaviour b in BehavioursOf(kv.Value.state)) b.OnStateUpdate(this, info, kv.Key);
			}
		}

		// ---------------- Internals ----------------

		void Sample()
		{
			double now = Time.time;
			if (double.IsNaN(m_LastSample)) m_LastSample = now;
			double dt = now - m_LastSample;
			m_LastSample = now;
			if (dt <= 0 || !isActiveAndEnabled) return;
			foreach (LayerRun run in m_Layers.Values) run.seconds += (float)(dt * m_Speed);
		}

		// Animation events the states passed since the last frame, as Unity sends them (a missing receiver is an error).
		void FireEvents()
		{
			foreach (KeyValuePair<int, LayerRun> kv in new List<KeyValuePair<int, LayerRun>>(m_Layers))
			{
				LayerRun run = kv.Value;
				StateDefinition def = Definition(kv.Key, run.state);
				float from = run.fired;
				run.fired = run.seconds;
				if (def == null || def.events == null) continue;
				foreach (EventDefinition e in def.events)
				{
					if (e.time > from && e.time <= run.seconds) SendMessage(e.function);
				}
			}
		}

		void Remember(string stateName)
		{
			if (stateName == null) return;
			m_HashNames[StringToHash(stateName)] = stateName;
		}

		string NameOf(int hash)
		{
			string n;
			if (m_HashNames.TryGetValue(hash, out n)) return n;
			foreach (StateDefinition s in m_States)
			{
				if (s.name != null && StringToHash(s.name) == hash) return s.name;
			}
			foreach (string p in m_Bools.Keys) if (StringToHash(p) == hash) return p;
			foreach (string p in m_Ints.Keys) if (StringToHash(p) == hash) return p;
			foreach (string p in m_Floats.Keys) if (StringToHash(p) == hash) return p;
			return "#" + hash;
		}

		static string LayerName(int layer)
		{
			return layer == 0 ? "Base Layer" : "Layer " + layer;
		}

		StateDefinition Definition(int layer, string stateName)
		{
			foreach (StateDefinition s in m_States)
			{
				if (s.layer == layer && s.name == stateName) return s;
			}
			return null;
		}

		int LayerOf(string stateName)
		{
			foreach (StateDefinition s in m_States)
			{
				if (s.name == stateName) return s.layer;
			}
			return 0;
		}

		AnimatorStateInfo Info(int layer, LayerRun run)
		{
			StateDefinition def = Definition(layer, run.state);
			float length = def != null ? def.length : 1f;
			int nameHash = run.state != null ? StringToHash(run.state) : run.hash;
			return new AnimatorStateInfo
			{
				m_Name = nameHash,
				m_FullPath = run.state != null ? StringToHash(LayerName(layer) + "." + run.state) : run.hash,
				m_Tag = StringToHash(def != null && def.tag != null ? def.tag : ""),
				m_Length = length,
				m_NormalizedTime = length > 0f ? run.seconds / length : 0f,
				m_Speed = m_Speed,
				m_Loop = def != null && def.loop
			};
		}

		bool EnterDefault()
		{
			string first = m_DefaultState;
			if (string.IsNullOrEmpty(first))
			{
				foreach (StateDefinition s in m_States)
				{
					if (s.layer == 0) { first = s.name; break; }
				}
			}
			if (string.IsNullOrEmpty(first)) return false;
			Enter(0, first, 0f);
			return true;
		}

		IEnumerable<StateMachineBehaviour> BehavioursOf(string stateName)
		{
			foreach (BehaviourBinding b in m_Behaviours.ToArray())
			{
				if (b.behaviour != null && (b.state == null || b.state == stateName)) yield return b.behaviour;
			}
		}

		void Enter(int layer, string stateName, float normalizedTime)
		{
			Sample();
			LayerRun old;
			if (m_Layers.TryGetValue(layer, out old))
			{
				AnimatorStateInfo oldInfo = Info(layer, old);
				foreach (StateMachineBehaviour b in BehavioursOf(old.state)) b.OnStateExit(this, oldInfo, layer);
			}
			LayerRun run = new LayerRun { state = stateName, hash = StringToHash(stateName) };
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				StateDefinition def = Definition(layer, stateName);
				run.seconds = normalizedTime * (def != null ? def.length : 1f);
			}
			m_Layers[layer] = run;
			AnimatorStateInfo info = Info(layer, run);
			foreach (StateMachineBehaviour b in BehavioursOf(stateName)) b.OnStateEnter(this, info, layer);
		}

		void EvaluateTransitions()
		{
			if (m_Transitions.Count == 0) return;
			for (int guard = 0; guard < 16; guard++)
			{
				TransitionDefinition taken = null;
				foreach (TransitionDefinition t in m_Transitions)
				{
					LayerRun run;
					m_Layers.TryGetValue(t.layer, out run);
					string current = run != null ? run.state : null;
					if (!string.IsNullOrEmpty(t.from) && t.from != current) continue;
					if (string.IsNullOrEmpty(t.from) && current == t.to) continue;
					if (!string.IsNullOrEmpty(t.trigger) && !m_Triggers.Contains(t.trigger) && !(m_Bools.ContainsKey(t.trigger) && m_Bools[t.trigger])) continue;
					if (t.hasExitTime)
					{
						if (run == null || Info(t.layer, run).normalizedTime < t.exitTime) continue;
					}
					else if (string.IsNullOrEmpty(t.trigger))
					{
						continue;
					}
					taken = t;
					break;
				}
				if (taken == null) return;
				if (!string.IsNullOrEmpty(taken.trigger)) m_Triggers.Remove(taken.trigger);
				Remember(taken.to);
				Enter(taken.layer, taken.to, 0f);
			}
		}
	}
}
