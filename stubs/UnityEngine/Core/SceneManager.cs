// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine not available here).
// Scene files are not here: loading one (at the start of the next frame) destroys what is not
// DontDestroyOnLoad (Single mode), makes it active, lets EngineLoop.SceneBuilder (the player) build its objects
// into it, raises sceneLoaded and calls OnLevelWasLoaded(buildIndex).
// Build indices: the names given to EngineLoop.SetBuildScenes, in order; without such a list any name loads
// and gets the next free index.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		internal sealed class SceneData
		{
			public int handle;
			public string name;
			public int buildIndex;
			public bool loaded;
		}

		sealed class PendingLoad
		{
			public string name;
			public int buildIndex;
			public LoadSceneMode mode;
			public AsyncOperation op;
		}

		internal const int DontDestroyOnLoadHandle = 1;

		static readonly List<SceneData> s_scenes = new List<SceneData>();
		static readonly List<string> s_buildScenes = new List<string>();
		static readonly Dictionary<string, int> s_assignedIndices = new Dictionary<string, int>();
		static readonly List<PendingLoad> s_pending = new List<PendingLoad>();
		static int s_nextHandle = 2;
		static int s_activeHandle;
		static int s_buildingHandle;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager()
		{
			ResetState("Main");
		}

		internal static int ActiveHandle
		{
			get { return s_activeHandle; }
		}

		// The scene that new objects go to: the one being built, else the active one.
		internal static int CreationHandle
		{
			get { return s_buildingHandle != 0 ? s_buildingHandle : s_activeHandle; }
		}

		static void Build(SceneData scene)
		{
			Action<string> builder = EngineLoop.SceneBuilder;
			if (builder == null)
				return;
			s_buildingHandle = scene.handle;
			try { builder(scene.name); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_buildingHandle = 0; }
		}

		internal static SceneData Data(int handle)
		{
			foreach (SceneData d in s_scenes)
				if (d.handle == handle)
					return d;
			return null;
		}

		internal static void SetBuildScenes(string[] names)
		{
			s_buildScenes.Clear();
			s_assignedIndices.Clear();
			if (names != null)
				s_buildScenes.AddRange(names);
		}

		// Forgets every scene and event handler and starts over with one loaded, active scene.
		internal static void ResetState(string firstScene)
		{
			s_scenes.Clear();
			s_pending.Clear();
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			SceneData ddol = new SceneData();
			ddol.handle = DontDestroyOnLoadHandle;
			ddol.name = "DontDestroyOnLoad";
			ddol.buildIndex = -1;
			ddol.loaded = true;
			s_scenes.Add(ddol);
			SceneData first = NewScene(firstScene, IndexOf(firstScene, true));
			s_activeHandle = first.handle;
		}

		static SceneData NewScene(string name, int buildIndex)
		{
			SceneData d = new SceneData();
			d.handle = s_nextHandle++;
			d.name = name;
			d.buildIndex = buildIndex;
			d.loaded = true;
			s_scenes.Add(d);
			return d;
		}

		static int IndexOf(string name, bool assign)
		{
			int i = s_buildScenes.IndexOf(name);
			if (i >= 0)
				return i;
			int idx;
			if (s_assignedIndices.TryGetValue(name, out idx))
				return idx;
			if (s_buildScenes.Count > 0 && !assign)
				return -1;
			idx = s_buildScenes.Count + s_assignedIndices.Count;
			s_assignedIndices[name] = idx;
			return idx;
		}

		static string NameOf(int buildIndex)
		{
			if (buildIndex >= 0 && buildIndex < s_buildScenes.Count)
				return s_buildScenes[buildIndex];
			foreach (KeyValuePair<string, int> p in s_assignedIndices)
				if (p.Value == buildIndex)
					return p.Key;
			return null;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_activeHandle);
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData d in s_scenes)
				if (d.loaded && d.handle != DontDestroyOnLoadHandle && d.name == name)
					return new Scene(d.handle);
			return new Scene(0);
		}

		public static int sceneCount
		{
			get
			{
				int n = 0;
				foreach (SceneData d in s_scenes)
					if (d.loaded && d.handle != DontDestroyOnLoadHandle)
						n++;
				return n;
			}
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Queue(sceneName, mode, null);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			string name = NameOf(sceneBuildIndex);
			if (name == null)
			{
				Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex + ".");
				return;
			}
			Queue(name, mode, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			if (!Queue(sceneName, mode, op))
				return null;
			return op;
		}

		static bool Queue(string sceneName, LoadSceneMode mode, AsyncOperation op)
		{
			int index = IndexOf(sceneName, false);
			if (index < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.buildIndex = index;
			p.mode = mode;
			p.op = op;
			s_pending.Add(p);
			return true;
		}

		// Unloads an additively loaded scene at once, destroying its objects.
		[Obsolete("Use SceneManager.UnloadSceneAsync.")]
		public static bool UnloadScene(string sceneName)
		{
			return Unload(sceneName);
		}

		/// <summary>
		/// In this stub the scene's objects are destroyed and the scene unloaded within this call,
		/// and the returned operation is already complete, unlike Unity, which unloads over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			if (!Unload(sceneName))
				return null;
			op.Complete();
			return op;
		}

		static bool Unload(string sceneName)
		{
			SceneData target = null;
			foreach (SceneData d in s_scenes)
				if (d.loaded && d.handle != DontDestroyOnLoadHandle && d.name == sceneName)
					target = d;
			if (target == null)
			{
				Debug.LogError("Scene '" + sceneName + "' is not loaded, it can't be unloaded.");
				return false;
			}
			if (sceneCount <= 1)
			{
				Debug.LogError("Unloading the last loaded scene " + sceneName + " is not supported.");
				return false;
			}
			DestroySceneObjects(target.handle);
			target.loaded = false;
			s_scenes.Remove(target);
			if (s_activeHandle == target.handle)
			{
				Scene old = new Scene(target.handle);
				foreach (SceneData d in s_scenes)
					if (d.loaded && d.handle != DontDestroyOnLoadHandle)
						s_activeHandle = d.handle;
				Raise(activeSceneChanged, old, new Scene(s_activeHandle));
			}
			RaiseUnloaded(new Scene(target.handle));
			return true;
		}

		static void DestroySceneObjects(int handle)
		{
			foreach (GameObject go in new List<GameObject>(EngineCore.LiveGameObjects()))
				if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_sceneHandle == handle)
					EngineCore.DestroyNow(go);
		}

		internal static bool HasPendingLoads
		{
			get { return s_pending.Count > 0; }
		}

		// Run by the engine loop at the start of a frame.
		internal static void ProcessPendingLoads()
		{
			while (s_pending.Count > 0)
			{
				PendingLoad p = s_pending[0];
				if (p.op != null && !p.op.allowSceneActivation)
				{
					p.op.m_progress = 0.9f;
					return;
				}
				s_pending.RemoveAt(0);
				DoLoad(p);
			}
		}

		static void DoLoad(PendingLoad p)
		{
			Scene oldActive = new Scene(s_activeHandle);
			if (p.mode == LoadSceneMode.Single)
			{
				foreach (SceneData d in s_scenes.ToArray())
				{
					if (d.handle == DontDestroyOnLoadHandle)
						continue;
					DestroySceneObjects(d.handle);
				}
				List<SceneData> unloaded = new List<SceneData>();
				foreach (SceneData d in s_scenes.ToArray())
					if (d.handle != DontDestroyOnLoadHandle)
					{
						d.loaded = false;
						s_scenes.Remove(d);
						unloaded.Add(d);
					}
				SceneData scene = NewScene(p.name, p.buildIndex);
				s_activeHandle = scene.handle;
				Time.s_levelLoadTime = Time.s_time;
				foreach (SceneData d in unloaded)
					RaiseUnloaded(new Scene(d.handle));
				Raise(activeSceneChanged, oldActive, new Scene(scene.handle));
				Build(scene);
				if (p.op != null)
					p.op.Complete();
				RaiseLoaded(new Scene(scene.handle), p.mode);
				EngineCore.BroadcastToLive("OnLevelWasLoaded", p.buildIndex, false);
			}
			else
			{
				SceneData scene = NewScene(p.name, p.buildIndex);
				Build(scene);
				if (p.op != null)
					p.op.Complete();
				RaiseLoaded(new Scene(scene.handle), p.mode);
			}
		}

		static void RaiseLoaded(Scene s, LoadSceneMode mode)
		{
			UnityAction<Scene, LoadSceneMode> h = sceneLoaded;
			if (h == null)
				return;
			try { h(s, mode); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void RaiseUnloaded(Scene s)
		{
			UnityAction<Scene> h = sceneUnloaded;
			if (h == null)
				return;
			try { h(s); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Raise(UnityAction<Scene, Scene> h, Scene a, Scene b)
		{
			if (h == null)
				return;
			try { h(a, b); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
