// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
// Holds components (the first is always its Transform), name, tag, layer and the active flag;
// activation drives the components' life cycle through EngineCore.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps an object's components in a list whose first entry is its Transform, and answers
	/// component, name, tag and message calls by walking that list and the Transform parent and
	/// child links; active-state and component changes go to EngineCore only once the object is no
	/// longer being built.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal int m_sceneHandle;
		// True while the cloner / prefab loader is building this object: no life-cycle calls yet.
		internal bool m_building;
		internal bool m_isAsset;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components) : this(name, true, false)
		{
			if (components != null)
				foreach (Type t in components)
					AddComponent(t);
		}

		GameObject(string name, bool register, bool building)
		{
			this.name = name;
			m_building = building;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			m_sceneHandle = SceneManager.CreationHandle;
			m_isAsset = !register;
			if (register)
				EngineCore.RegisterGameObject(this);
		}

		// Used by the cloner / prefab builder: an object whose components get no life-cycle calls until finished.
		// A prefab asset (asset = true) is never registered in a scene and never gets life-cycle calls.
		internal static GameObject CreateForBuild(string name, bool rect, bool asset)
		{
			GameObject go = new GameObject(name, !asset, true);
			if (rect)
				go.ReplaceTransformWithRect();
			return go;
		}

		// Called when building is finished: the object (and its subtree) starts its life cycle.
		internal void FinishBuild()
		{
			m_building = false;
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is stored, and null or empty becomes "Untagged"; Unity instead reports an
			// error for a tag that is not defined in the tag manager.
			set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		/// <summary>
		/// Any int is kept here, while Unity reports an error when the layer is outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			return m_tag == tag;
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf)
					return false;
				Transform p = m_transform.m_parent;
				return p == null || p.m_gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value)
				return;
			m_activeSelf = value;
			if (!m_building)
				EngineCore.RefreshHierarchy(this);
		}

		internal void MoveToScene(int handle)
		{
			m_sceneHandle = handle;
		}

		internal void ReplaceTransformWithRect()
		{
			if (m_transform is RectTransform)
				return;
			Transform old = m_transform;
			RectTransform rt = new RectTransform();
			rt.m_gameObject = this;
			rt.CopyFrom(old);
			m_components[0] = rt;
			m_transform = rt;
			old.m_destroyed = true;
		}

		// ---------------- Components ----------------

		public Component AddComponent(Type componentType)
		{
			if (componentType == null)
				throw new ArgumentNullException("componentType");
			if (m_destroyed)
				return null;
			if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
			{
				if (componentType == typeof(RectTransform))
					ReplaceTransformWithRect();
				return m_transform;
			}
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + componentType.Name + "' is not a component type that can be added.");
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (!m_building)
				EngineCore.RefreshComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (type == null)
				return null;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
					return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents<T>(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T)
					results.Add((T)(object)c);
		}

		// Depth-first, this object first; inactive objects only when includeInactive.
		void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					into.Add(c);
					if (firstOnly)
						return;
				}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (firstOnly && into.Count > 0)
					return;
				child.m_gameObject.CollectInChildren(type, includeInactive, into, firstOnly);
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			GetComponentsInChildren<T>(includeInactive, result);
			return result.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list, false);
			foreach (Component c in list)
				result.Add((T)(object)c);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy)
					continue;
				Component c = t.m_gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!includeInactive && !t.m_gameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.m_gameObject.m_components)
					if (!c.m_destroyed && c is T)
						list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		// ---------------- Find ----------------

		// Finds an active object by name, or by a path "A/B/C" from a root ("/A/B" = root A exactly).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.IndexOf('/') >= 0)
			{
				bool rooted = name.StartsWith("/");
				string path = rooted ? name.Substring(1) : name;
				string[] parts = path.Split('/');
				foreach (GameObject go in EngineCore.LiveGameObjects())
				{
					if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
						continue;
					Transform t = go.m_transform;
					bool ok = true;
					for (int i = parts.Length - 2; i >= 0; i--)
					{
						t = t.m_parent;
						if (t == null || t.m_gameObject.name != parts[i]) { ok = false; break; }
					}
					if (ok && rooted && t.m_parent != null)
						ok = false;
					if (ok)
						return go;
				}
				return null;
			}
			foreach (GameObject go in EngineCore.LiveGameObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub; Unity throws a UnityException
		/// for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineCore.LiveGameObjects())
				if (go.m_tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineCore.LiveGameObjects())
				if (go.m_tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}

		/// <summary>
		/// Unity's primitive also carries a collider; this stub adds only a mesh filter and a mesh
		/// renderer, and each only when its type exists.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// A primitive carries a mesh filter and renderer when those component types exist in the stand-in.
			foreach (string typeName in new string[] { "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer" })
			{
				Type t = TypeFinder.Find(typeName);
				if (t != null)
					go.AddComponent(t);
			}
			return go;
		}

		// ---------------- Messages ----------------

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messenger.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_transform; t != null; t = t.m_parent)
				received |= Messenger.SendToObject(t.m_gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy)
				return false;
			bool received = Messenger.SendToObject(this, methodName, parameter);
			foreach (Transform child in m_transform.m_children.ToArray())
				received |= child.m_gameObject.Broadcast(methodName, parameter);
			return received;
		}
	}
}
