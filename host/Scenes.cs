// The scenes the code loads by name, as the engine's scene files would build them (the scene files are
// not shipped): each builder makes the scene's objects and adds their scripts. A scene file names its
// scripts, so the builders do too; a script that is not in the build is reported as Unity reports a
// missing script, and the object stays without it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		// The first scene in the build order: the app starts here.
		public const string First = "AppStart";

		public static void Register()
		{
			EngineHost.RegisterScene(First, BuildAppStart);
			EngineHost.RegisterScene("Logo", BuildLogo);
			EngineHost.RegisterScene("Title", BuildBlank);
			EngineHost.RegisterScene("Blank", BuildBlank);
			foreach (var map in MapScenes()) EngineHost.RegisterScene(map, BuildMap);
		}

		// The battle maps: the stage table's scene file names (MapManager loads a stage's scene by that
		// name through AssetBundleManager).
		static HashSet<string> MapScenes()
		{
			var names = new HashSet<string>();
			var table = CExcelData_MAP_DATA.instance;
			if (table.Create() && table.MEMORYTEXT_Create())
				for (int i = 0; i < table.MAP_DATABASE_nRecordCount; i++)
					if (!string.IsNullOrEmpty(table.MAP_DATABASE_GetSTAGE_FILE_NAME(i))) names.Add(table.MAP_DATABASE_GetSTAGE_FILE_NAME(i));
			return names;
		}

		// Registers the scenes and loads the first one (it is built at the end of the next frame).
		public static void Start()
		{
			Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(First);
			EngineHost.Frame();
		}

		// AppStart's object with its child "UI_Permissions", the permission prompt's prefab (blank art:
		// its widgets are found by name).
		static void BuildAppStart()
		{
			var go = new GameObject("AppStart");
			Prefab("UI_Permissions", go.transform);
			AddScript(go, "AppStart");
		}

		// The screen saver (LowEnergyMode, kept across scenes; MainManager sets its mode as it loads the
		// options), the object that holds MainManager (its flow starts at the logo), the crash reporter
		// (kept across scenes; it reads the server's address from NetworkManager), and the UI root.
		static void BuildLogo()
		{
			BuildUIRoot();
			AddScript(Prefab("LowEnergyMode", null), "LowEnergyMode");
			AddScript(new GameObject("MainManager"), "MainManager");
			AddScript(new GameObject("CrashReporter"), "CrashReporter");
		}

		// An object of the scene made from a prefab that is not shipped: blank art whose parts are found
		// by name.
		static GameObject Prefab(string name, Transform parent)
		{
			var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name), parent);
			go.name = name;
			return go;
		}

		// The UI root: KSUIManager puts the screens under it; its child "Camera" is the UI camera (the
		// screens find it beside them, others by its tag).
		static void BuildUIRoot()
		{
			var root = new GameObject("UIRoot");
			var camera = new GameObject("Camera") { tag = "UICamera" };
			camera.transform.SetParent(root.transform, false);
			camera.AddComponent<Camera>().orthographic = true;
		}

		// The empty scene loaded before a dungeon, and the title's (the lobby opens over it): the UI root and
		// a main camera.
		static void BuildBlank()
		{
			BuildUIRoot();
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		}

		// A battle map: the terrain ("Map"), the camera rig (CameraMove / its animated child / the main
		// camera, as CameraManager walks it), the hero's spot light and the UI root.
		static void BuildMap()
		{
			BuildUIRoot();
			new GameObject("Map");
			var rig = new GameObject("CameraMove");
			var animated = new GameObject("CameraAnimator");
			animated.transform.SetParent(rig.transform, false);
			animated.AddComponent<Animator>();
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.SetParent(animated.transform, false);
			camera.AddComponent<Camera>();
			new GameObject("SpotLightMove");
		}

		static void AddScript(GameObject go, string script)
		{
			var type = Type.GetType(script + ", Assembly-CSharp");
			if (type == null)
			{
				Debug.LogWarning("The referenced script (" + script + ") on " + go.name + " is missing!");
				return;
			}
			go.AddComponent(type);
		}
	}
}
