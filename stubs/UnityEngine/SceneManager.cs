// Stand-in for the Unity engine (not Unity): the scenes in build order, loaded as the host builds them.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
    public int buildIndex;
}

public static class SceneManager
{
    static string[] scenes = new string[0];
    static int active;

    // The host names the scenes in build order and builds each one it knows when it loads.
    public static event Action<Scene> sceneLoaded;

    public static void SetScenes(params string[] names) => scenes = names;

    internal static void Reset()
    {
        SetScenes();
        sceneLoaded = null;
    }

    public static Scene GetActiveScene() => new Scene { name = scenes[active], buildIndex = active };

    public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenes, sceneName));

    public static void LoadScene(int sceneBuildIndex)
    {
        Host.Clear();
        active = sceneBuildIndex;
        sceneLoaded?.Invoke(GetActiveScene());
    }
}
