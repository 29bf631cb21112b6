// Part of the Unity engine stand-in (engine not available here): the object registry and the
// life-cycle machinery (Awake/OnEnable/Start/Update..., coroutines, Invoke timers, the destroy queue).
// EngineLoop is the public face that drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineCore
	{
		// Scene objects in creation order (prefab assets are not registered).
		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		// Components that have been awoken, in awake order: these get Update & co.
		static readonly List<Component> s_live = new List<Component>();
		static readonly List<Component> s_pendingStart = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> s_destroyQueue = new List<DestroyEntry>();

		// Counts stages so that a coroutine waiting for "the next FixedUpdate / end of frame" waits for one that starts later.
		static long s_fixedStage;
		static long s_endOfFrameStage;

		sealed class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		sealed class DestroyEntry
		{
			public Object obj;
			public double due;
		}

		// ---------------- Registry ----------------

		public static void RegisterGameObject(GameObject go)
		{
			s_gameObjects.Add(go);
		}

		internal static void UnregisterGameObject(GameObject go)
		{
			s_gameObjects.Remove(go);
		}

		public static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed && !go.m_building)
					yield return go;
		}

		// Objects of a type in the loaded scenes: GameObjects or components (active ones unless includeInactive).
		public static IEnumerable<Object> EnumerateLoadedObjects(Type type, bool includeInactive)
		{
			bool wantGo = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in LiveGameObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				if (wantGo)
					yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		public static int RootSiblingIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in s_gameObjects)
			{
				if (go.m_destroyed || go.m_transform.m_parent != null || go.m_sceneHandle != t.m_gameObject.m_sceneHandle)
					continue;
				if (ReferenceEquals(go.m_transform, t))
					return i;
				i++;
			}
			return -1;
		}

		// ---------------- Life cycle ----------------

		public static void CallMessage(object target, string name)
		{
			// Any message method returning an IEnumerator, Awake included, is started here as a
			// coroutine on a live MonoBehaviour; Unity runs Start that way but rejects Awake as a
			// coroutine with an error.
			MethodInfo m = Messenger.NoArg(target.GetType(), name);
			if (m == null)
				return;
			object result = Messenger.Invoke(target, m, null);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null && !mb.m_destroyed)
				mb.StartCoroutine(routine);
		}

		public static void SendAssetMessage(Object asset, string name)
		{
			CallMessage(asset, name);
		}

		static bool WantsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.m_enabled;
		}

		// Brings one component's Awake / OnEnable / OnDisable state in line with its object and enabled flag.
		public static void RefreshComponent(Component c)
		{
			if (c.m_destroyed || c is Transform)
				return;
			GameObject go = c.m_gameObject;
			if (go == null || go.m_destroyed || go.m_building)
				return;
			if (!go.activeInHierarchy)
			{
				if (c.m_enabledNotified)
				{
					c.m_enabledNotified = false;
					CallMessage(c, "OnDisable");
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					StopAllCoroutines(mb);
				return;
			}
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				s_live.Add(c);
				CallMessage(c, "Awake");
				if (c.m_destroyed || !go.activeInHierarchy || go.m_destroyed)
					return;
			}
			bool want = WantsEnabled(c);
			if (want && !c.m_enabledNotified)
			{
				c.m_enabledNotified = true;
				if (!c.m_started && !c.m_startPending)
				{
					c.m_startPending = true;
					s_pendingStart.Add(c);
				}
				CallMessage(c, "OnEnable");
			}
			else if (!want && c.m_enabledNotified)
			{
				c.m_enabledNotified = false;
				CallMessage(c, "OnDisable");
			}
		}

		public static void OnBehaviourBecameEnabled(Behaviour b)
		{
			RefreshComponent(b);
		}

		public static void OnBehaviourBecameDisabled(Behaviour b)
		{
			RefreshComponent(b);
		}

		// After an activation change: every component below go (go first) is brought up to date.
		public static void RefreshHierarchy(GameObject go)
		{
			if (go.m_destroyed || go.m_building)
				return;
			foreach (Component c in go.m_components.ToArray())
				RefreshComponent(c);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				RefreshHierarchy(child.m_gameObject);
		}

		public static void RunPendingStarts()
		{
			if (s_pendingStart.Count == 0)
				return;
			Component[] pending = s_pendingStart.ToArray();
			s_pendingStart.Clear();
			foreach (Component c in pending)
			{
				if (c.m_destroyed)
				{
					c.m_startPending = false;
					continue;
				}
				if (!c.m_enabledNotified)
				{
					s_pendingStart.Add(c);
					continue;
				}
				c.m_startPending = false;
				c.m_started = true;
				CallMessage(c, "Start");
			}
		}

		// Calls a per-frame method (Update, LateUpdate, FixedUpdate) on every started, enabled component.
		public static void CallOnLive(string name)
		{
			Component[] live = s_live.ToArray();
			foreach (Component c in live)
			{
				if (c.m_destroyed || !c.m_started || !c.m_enabledNotified)
					continue;
				MethodInfo m = Messenger.NoArg(c.GetType(), name);
				if (m != null)
					Messenger.Invoke(c, m, null);
			}
		}

		// Sends a message with one argument (OnApplicationPause(bool), OnLevelWasLoaded(int)...) to every awoken script.
		public static void BroadcastToLive(string name, object arg, bool onlyActive)
		{
			Component[] live = s_live.ToArray();
			foreach (Component c in live)
			{
				if (c.m_destroyed || (onlyActive && !c.m_enabledNotified))
					continue;
				MethodInfo m;
				object[] args;
				if (Messenger.TryPick(c.GetType(), name, arg, out m, out args))
					Messenger.Invoke(c, m, args);
			}
		}

		// ---------------- Destroy ----------------

		public static void QueueDestroy(Object obj, float t)
		{
			DestroyEntry e = new DestroyEntry();
			e.obj = obj;
			e.due = t <= 0f ? double.NegativeInfinity : Time.s_time + t;
			s_destroyQueue.Add(e);
		}

		public static void ProcessDestroyQueue()
		{
			if (s_destroyQueue.Count == 0)
				return;
			DestroyEntry[] entries = s_destroyQueue.ToArray();
			foreach (DestroyEntry e in entries)
			{
				if (e.due > Time.s_time + 1e-6)
					continue;
				s_destroyQueue.Remove(e);
				if (Object.IsAlive(e.obj))
					DestroyNow(e.obj);
			}
		}

		public static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					if (c.m_gameObject != null && c.m_gameObject.m_transform == c)
					{
						Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
						return;
					}
					c.m_destroyed = true;
					return;
				}
				if (c.m_enabledNotified)
				{
					c.m_enabledNotified = false;
					CallMessage(c, "OnDisable");
				}
				ForgetScript(c);
				if (c.m_awoken)
					CallMessage(c, "OnDestroy");
				c.m_destroyed = true;
				if (c.m_gameObject != null)
					c.m_gameObject.m_components.Remove(c);
				return;
			}
			if (obj is ScriptableObject)
			{
				CallMessage(obj, "OnDisable");
				CallMessage(obj, "OnDestroy");
			}
			obj.m_destroyed = true;
		}

		static void ForgetScript(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopAllCoroutines(mb);
				CancelInvoke(mb, null);
			}
		}

		static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				CollectTree(child.m_gameObject, into);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
				{
					if (c.m_destroyed)
						continue;
					if (c.m_enabledNotified)
					{
						c.m_enabledNotified = false;
						CallMessage(c, "OnDisable");
					}
					ForgetScript(c);
				}
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (!c.m_destroyed && c.m_awoken)
						CallMessage(c, "OnDestroy");
			Transform parent = go.m_transform.m_parent;
			if (parent != null)
				parent.m_children.Remove(go.m_transform);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_components)
					c.m_destroyed = true;
				g.m_destroyed = true;
				s_gameObjects.Remove(g);
			}
		}

		// ---------------- Invoke ----------------

		public static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.target = target;
			e.method = method;
			e.due = Time.s_time + Math.Max(0f, time);
			e.repeat = repeat;
			s_invokes.Add(e);
		}

		public static void CancelInvoke(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (ReferenceEquals(e.target, target) && (method == null || e.method == method))
					e.cancelled = true;
			s_invokes.RemoveAll(e => e.cancelled);
		}

		public static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method))
					return true;
			return false;
		}

		public static void RunInvokes()
		{
			if (s_invokes.Count == 0)
				return;
			InvokeEntry[] entries = s_invokes.ToArray();
			foreach (InvokeEntry e in entries)
			{
				if (e.cancelled)
					continue;
				if (!Object.IsAlive(e.target))
				{
					e.cancelled = true;
					continue;
				}
				if (Time.s_time + 1e-6 < e.due)
					continue;
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					e.cancelled = true;
				MethodInfo m = Messenger.NoArg(e.target.GetType(), e.method);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
					e.cancelled = true;
					continue;
				}
				object result = Messenger.Invoke(e.target, m, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && Object.IsAlive(e.target) && e.target.gameObject.activeInHierarchy)
					e.target.StartCoroutine(routine);
			}
			s_invokes.RemoveAll(e => e.cancelled);
		}

		// ---------------- Coroutines ----------------

		public static IEnumerator CallForEnumerator(MonoBehaviour owner, string methodName, object value)
		{
			MethodInfo m;
			object[] args;
			if (!Messenger.TryPick(owner.GetType(), methodName, value, out m, out args))
				return null;
			return m.Invoke(owner, args) as IEnumerator;
		}

		public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		public static void StopCoroutines(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || !ReferenceEquals(c.m_owner, owner))
					continue;
				if ((co != null && ReferenceEquals(c, co)) || (routine != null && ReferenceEquals(c.m_root, routine))
					|| (methodName != null && c.m_methodName == methodName))
					Finish(c);
			}
		}

		public static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && ReferenceEquals(c.m_owner, owner))
					Finish(c);
		}

		static void Finish(Coroutine co)
		{
			if (co.m_done)
				return;
			co.m_done = true;
			co.m_stack.Clear();
			s_coroutines.Remove(co);
			// Routines waiting on this one resume at once, as in Unity.
			foreach (Coroutine waiter in s_coroutines.ToArray())
				if (!waiter.m_done && waiter.m_wait == Coroutine.Wait.OtherCoroutine && ReferenceEquals(waiter.m_waitFor, co))
				{
					waiter.m_wait = Coroutine.Wait.None;
					waiter.m_waitFor = null;
					Step(waiter);
				}
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				if (!Object.IsAlive(co.m_owner))
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, co.m_owner);
					Finish(co);
					return;
				}
				if (co.m_done)
					return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				if (SetWait(co, top.Current))
					return;
			}
		}

		// Records what the yielded value waits for; false when the routine should go on at once (a nested routine).
		static bool SetWait(Coroutine co, object y)
		{
			co.m_yieldFrame = Time.s_frameCount;
			co.m_waitFor = null;
			co.m_waitAsync = null;
			if (y == null)
			{
				co.m_wait = Coroutine.Wait.NextFrame;
				return true;
			}
			WaitForSeconds ws = y as WaitForSeconds;
			if (ws != null)
			{
				co.m_wait = Coroutine.Wait.Seconds;
				co.m_resumeAt = Time.s_time + ws.m_Seconds;
				return true;
			}
			if (y is WaitForFixedUpdate)
			{
				co.m_wait = Coroutine.Wait.FixedUpdate;
				co.m_yieldStage = s_fixedStage;
				return true;
			}
			if (y is WaitForEndOfFrame)
			{
				co.m_wait = Coroutine.Wait.EndOfFrame;
				co.m_yieldStage = s_endOfFrameStage;
				return true;
			}
			Coroutine other = y as Coroutine;
			if (other != null)
			{
				if (other.m_done)
				{
					co.m_wait = Coroutine.Wait.NextFrame;
					return true;
				}
				co.m_wait = Coroutine.Wait.OtherCoroutine;
				co.m_waitFor = other;
				return true;
			}
			AsyncOperation op = y as AsyncOperation;
			if (op != null)
			{
				co.m_wait = Coroutine.Wait.Async;
				co.m_waitAsync = op;
				return true;
			}
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				co.m_stack.Push(nested);
				co.m_wait = Coroutine.Wait.None;
				return false;
			}
			co.m_wait = Coroutine.Wait.NextFrame;
			return true;
		}

		static bool Ready(Coroutine co)
		{
			if (Time.s_frameCount <= co.m_yieldFrame)
				return false;
			switch (co.m_wait)
			{
				case Coroutine.Wait.NextFrame:
				case Coroutine.Wait.None:
					return true;
				case Coroutine.Wait.Seconds:
					return Time.s_time + 1e-6 >= co.m_resumeAt;
				case Coroutine.Wait.Async:
					return co.m_waitAsync.isDone;
				default:
					return false;
			}
		}

		public static void ResumeCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (Ready(co))
				{
					co.m_wait = Coroutine.Wait.None;
					Step(co);
				}
			}
		}

		public static void FixedStageDone()
		{
			s_fixedStage++;
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && co.m_wait == Coroutine.Wait.FixedUpdate && co.m_yieldStage < s_fixedStage)
				{
					co.m_wait = Coroutine.Wait.None;
					Step(co);
				}
		}

		public static void EndOfFrameStage()
		{
			s_endOfFrameStage++;
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && co.m_wait == Coroutine.Wait.EndOfFrame && co.m_yieldStage < s_endOfFrameStage)
				{
					co.m_wait = Coroutine.Wait.None;
					Step(co);
				}
		}

		public static int CoroutineCount
		{
			get { return s_coroutines.Count; }
		}

		// ---------------- Reset ----------------

		// Destroys every scene object (with OnDisable/OnDestroy) and forgets all timers and routines.
		public static void DestroyEverything()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null)
					DestroyGameObject(go);
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed)
					DestroyGameObject(go);
			s_gameObjects.Clear();
			s_live.Clear();
			s_pendingStart.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
		}

		public static void CompactLists()
		{
			s_live.RemoveAll(c => c.m_destroyed);
		}
	}
}
