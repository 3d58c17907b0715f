using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        private static bool initialized = false;

        private void Awake()
        {
            if (initialized) return;
            initialized = true;

            ApiBindingAndroid.Install();

#if !UNITY_EDITOR && UNITY_ANDROID
            // &&&&&&&&&&&&&&&&&&&&&&&&&& WORKAROUND &&&&&&&&&&&&&&&&&&&&&&&&&& //
            // Scene events break engage as of Unity 5.3
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                UnityDependency.OnSceneLoaded((object)scene, scene.buildIndex, scene.name, scene.path, (int)mode);
            };

            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += (scene) =>
            {
                UnityDependency.OnSceneUnloaded((object)scene, scene.buildIndex, scene.name, scene.path);
            };

            UnityDependency.sceneCount = () => { return UnityEngine.SceneManagement.SceneManager.sceneCount; };
            UnityDependency.GetSceneAt = (int index) => { return UnityEngine.SceneManagement.SceneManager.GetSceneAt(index); };
            UnityDependency.ToJson = JsonUtility.ToJson;
#endif
        }
    }
}
