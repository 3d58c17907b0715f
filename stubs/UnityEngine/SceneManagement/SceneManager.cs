// Stand-in for UnityEngine.SceneManagement.SceneManager, Scene and LoadSceneMode: LoadScene and
// LoadSceneAsync load at the end of the frame: the objects not kept by DontDestroyOnLoad are destroyed,
// the builder the host registered for that name (EngineHost.RegisterScene; none: an empty scene) makes
// the new scene's objects, then sceneLoaded is raised.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal string m_Name;
		internal int m_BuildIndex;

		public string name => m_Name;
		public int buildIndex => m_BuildIndex;
		public string path => m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity";
		public bool isLoaded => m_Name != null;
		public bool IsValid() => m_Name != null;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() { var self = this; return Runtime.Roots().FindAll(g => SceneManager.SceneOf(g) == self).ToArray(); }

		public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
		public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
		public bool Equals(Scene other) => this == other;
		public override bool Equals(object other) => other is Scene s && this == s;
		public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
	}

	public static class SceneManager
	{
		sealed class PendingLoad
		{
			public string Name;
			public LoadSceneMode Mode;
			public AsyncOperation Op;
		}

		static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		static readonly List<string> s_BuildOrder = new List<string>();
		static Scene s_Active = new Scene { m_Name = "", m_BuildIndex = 0 };
		static readonly Scene s_Kept = new Scene { m_Name = "DontDestroyOnLoad", m_BuildIndex = -1 };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		/// <summary>
		/// Fixed at 1 even after additive loads, whereas Unity counts every scene that is currently
		/// loaded.
		/// </summary>
		public static int sceneCount => 1;
		public static int sceneCountInBuildSettings => s_BuildOrder.Count;

		/// <summary>
		/// Every root that is not kept is put in the active scene, so an additively loaded scene
		/// reports no roots. In Unity, objects belong to the scene that made them.
		/// </summary>
		internal static Scene SceneOf(GameObject go) => go.transform.root.gameObject.m_Kept ? s_Kept : s_Active;

		static int IndexOf(string name)
		{
			int i = s_BuildOrder.IndexOf(name);
			if (i < 0) { s_BuildOrder.Add(name); i = s_BuildOrder.Count - 1; }
			return i;
		}

		internal static void Register(string name) => IndexOf(name);

		public static Scene GetActiveScene() => s_Active;
		/// <summary>
		/// Takes any scene and always returns true. Unity returns false and keeps the current
		/// active scene when the given scene is not loaded.
		/// </summary>
		public static bool SetActiveScene(Scene scene) { s_Active = scene; return true; }
		public static Scene GetSceneByName(string name) => s_Active.m_Name == name ? s_Active : default;
		public static Scene GetSceneAt(int index) => s_Active;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), mode);

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(NameOf(sceneBuildIndex), LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), mode);

		/// <summary>
		/// Completes at once, unloads nothing and raises no sceneUnloaded, whereas Unity destroys
		/// that scene's objects.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		static string NameOf(int index) => index >= 0 && index < s_BuildOrder.Count ? s_BuildOrder[index] : "Scene" + index;

		static AsyncOperation Queue(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			s_Pending.Add(new PendingLoad { Name = name, Mode = mode, Op = op });
			return op;
		}

		internal static void RunPendingLoads()
		{
			foreach (var p in s_Pending.ToArray())
			{
				if (!p.Op.allowSceneActivation) { p.Op.progress = 0.9f; continue; }
				s_Pending.Remove(p);
				Load(p.Name, p.Mode);
				p.Op.Complete();
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			var old = s_Active;
			if (mode == LoadSceneMode.Single)
			{
				Runtime.DestroyAllExceptKept(true);
				if (old.m_Name != null && old.m_Name.Length > 0) sceneUnloaded?.Invoke(old);
				s_Active = new Scene { m_Name = name, m_BuildIndex = IndexOf(name) };
				Time.LevelLoaded();
				activeSceneChanged?.Invoke(old, s_Active);
			}
			var scene = mode == LoadSceneMode.Single ? s_Active : new Scene { m_Name = name, m_BuildIndex = IndexOf(name) };
			if (EngineHost.TryGetScene(name, out var build))
			{
				try { build(); } catch (Exception e) { Debug.LogException(e); }
			}
			if (sceneLoaded != null)
				foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
				{
					try { handler(scene, mode); } catch (Exception e) { Debug.LogException(e); }
				}
		}

		internal static void Reset()
		{
			// the handlers belong to the objects Reset ends
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			s_Pending.Clear();
			s_BuildOrder.Clear();
			s_Active = new Scene { m_Name = "", m_BuildIndex = 0 };
		}
	}
}
