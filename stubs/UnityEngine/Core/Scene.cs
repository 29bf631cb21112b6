// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine not available here).
// A handle to one loaded (or once loaded) scene kept by SceneManager.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		internal int handle
		{
			get { return m_Handle; }
		}

		public string name
		{
			get
			{
				SceneManager.SceneData d = SceneManager.Data(m_Handle);
				return d == null ? null : d.name;
			}
		}

		public int buildIndex
		{
			get
			{
				SceneManager.SceneData d = SceneManager.Data(m_Handle);
				return d == null ? -1 : d.buildIndex;
			}
		}

		public bool isLoaded
		{
			get
			{
				SceneManager.SceneData d = SceneManager.Data(m_Handle);
				return d != null && d.loaded;
			}
		}

		public bool IsValid()
		{
			return SceneManager.Data(m_Handle) != null;
		}

		public int rootCount
		{
			get { return GetRootGameObjects().Length; }
		}

		public GameObject[] GetRootGameObjects()
		{
			// This stub does not check IsValid and just collects the matching roots, unlike Unity,
			// which throws an ArgumentException for an invalid scene.
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineCore.LiveGameObjects())
				if (go.m_transform.m_parent == null && go.m_sceneHandle == m_Handle)
					roots.Add(go);
			return roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.m_Handle == b.m_Handle;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.m_Handle != b.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}
}
