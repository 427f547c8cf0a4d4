// Stand-in for UnityEngine.SceneManagement. Engine scenes are not written: the host fills the
// scene table with the code that builds each scene's objects, and LoadScene runs that entry.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (scenes.TryGetValue(sceneName, out Action build)) build();
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the scene table");
        }
    }
}
