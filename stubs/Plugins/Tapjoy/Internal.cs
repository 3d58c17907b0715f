// Stand-in for the Tapjoy plug-in's engine glue (TapjoyUnity.Internal.ApiBindingAndroid, UnityDependency):
// what the game's TapjoyUnityInit installs. No native SDK is behind it here, so the binding has nothing to
// load and the scene events have no engage tracker to reach; UnityDependency keeps the hooks it is handed.
using System;

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static void Install()
		{
		}
	}

	public static class UnityDependency
	{
		public static Func<int> sceneCount;
		public static Func<int, object> GetSceneAt;
		public static Func<object, string> ToJson;

		public static void OnSceneLoaded(object scene, int buildIndex, string name, string path, int mode)
		{
		}

		public static void OnSceneUnloaded(object scene, int buildIndex, string name, string path)
		{
		}
	}
}
