/*
 * Loads a scene by build index, first optionally unpausing time and audio and saving PlayerPrefs;
 * the OGScene overload casts the enum, so its members must stay in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OG;

// The scenes in build order: the value is the build index.
public enum OGScene
{
    MENU,
    GARAGE,
    LEVEL_1,
    RACE_1
}

public static class SceneLoader
{
    public static void LoadScene(OGScene scene, bool unpause, bool savePrefs)
    {
        LoadScene((int)scene, unpause, savePrefs);
    }

    public static void LoadScene(int buildIndex, bool unpause, bool savePrefs)
    {
        if (unpause)
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }

        if (savePrefs)
        {
            PlayerPrefs.Save();
        }

        SceneManager.LoadScene(buildIndex);
    }
}
