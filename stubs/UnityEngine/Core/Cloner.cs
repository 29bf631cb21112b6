// Part of the Unity engine stand-in (engine not available here): Object.Instantiate.
// A GameObject is copied with its whole subtree: every component is created anew and gets a deep copy
// of its serialized fields (see Serialization); references to objects or components inside the copied
// tree point into the copy, references outside (assets, scene objects) stay. Awake/OnEnable of the copy
// run after all fields are set and the copy is parented, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static Object Instantiate(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (!Object.IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null)
				srcGo = srcComp.gameObject;
			if (srcGo == null)
				return CloneAsset(original);

			Serialization.RefMap map = new Serialization.RefMap();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> built = new List<GameObject>();
			GameObject clone = CloneTree(srcGo, map, pairs, built, false);
			clone.name = srcGo.name + "(Clone)";

			Transform ct = clone.m_transform;
			if (!srcGo.m_isAsset && srcGo.m_transform.m_parent != null)
			{
				// A scene object copied without a parent keeps its world pose.
				ct.m_localRotation = srcGo.m_transform.rotation;
				ct.localPosition = srcGo.m_transform.position;
			}
			if (parent != null)
				ct.SetParent(parent, worldStays);
			if (setPose)
			{
				ct.position = position;
				ct.rotation = rotation;
			}

			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				Serialization.CopyFields(p.Key, p.Value, map);
				Behaviour b = p.Key as Behaviour;
				if (b != null)
					((Behaviour)p.Value).m_enabled = b.m_enabled;
			}

			foreach (GameObject g in built)
				g.FinishBuild();
			EngineCore.RefreshHierarchy(clone);

			if (srcComp != null)
			{
				object c;
				return map.TryGetValue(srcComp, out c) ? (Object)c : null;
			}
			return clone;
		}

		// A copy of a prefab asset as another (never active) asset, for prefabs nesting other prefabs.
		public static GameObject CopyAsAsset(GameObject src)
		{
			Serialization.RefMap map = new Serialization.RefMap();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(src, map, pairs, new List<GameObject>(), true);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				Serialization.CopyFields(p.Key, p.Value, map);
				Behaviour b = p.Key as Behaviour;
				if (b != null)
					((Behaviour)p.Value).m_enabled = b.m_enabled;
			}
			return copy;
		}

		static GameObject CloneTree(GameObject src, Serialization.RefMap map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> built, bool asset)
		{
			Transform st = src.m_transform;
			GameObject g = GameObject.CreateForBuild(src.name, st is RectTransform, asset);
			built.Add(g);
			map[src] = g;
			map[st] = g.m_transform;
			g.m_activeSelf = src.m_activeSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_transform.CopyPoseFrom(st);

			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component copy = (Component)Serialization.CreateInstance(c.GetType());
				copy.m_gameObject = g;
				g.m_components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_children)
			{
				if (child.m_gameObject.m_destroyed)
					continue;
				GameObject cc = CloneTree(child.m_gameObject, map, pairs, built, asset);
				cc.m_transform.m_parent = g.m_transform;
				g.m_transform.m_children.Add(cc.m_transform);
			}
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object copy;
			Material mat = original as Material;
			if (mat != null)
				copy = new Material(mat);
			else if (original is ScriptableObject)
			{
				copy = (Object)Serialization.CreateInstance(original.GetType());
				Serialization.CopyFields(original, copy, null);
			}
			else
				copy = original.CloneShallow();
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject)
			{
				EngineCore.SendAssetMessage(copy, "Awake");
				EngineCore.SendAssetMessage(copy, "OnEnable");
			}
			return copy;
		}
	}
}
