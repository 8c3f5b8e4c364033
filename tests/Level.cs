/*
 * Static helpers that reset the world, load a level and step the host in 0.02 s frames, so 50
 * frames make one second. The assembly attribute stops xUnit running tests in parallel because
 * they all share this static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using EVP;
using OG;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh world with one level loaded.
static class Level
{
    public static GameObject Load(string scene, GameType type = GameType.FREE_RIDE)
    {
        // The network, the rooms and game_type are reset before the scene loads, so its scripts
        // read this test's game type.
        PhotonNetwork.Disconnect();
        PhotonServer.rooms.Clear();
        SceneTransaction.Instance.Put("game_type", type);
        Scenes.Setup();
        SceneManager.LoadScene(scene);
        return GameObject.FindGameObjectWithTag(Constants.MAIN_TAG);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(0.02f);
        }
    }

    public static T Find<T>() => Object.FindObjectsOfType<T>().First();

    public static Transform Car => Find<VehicleStandardInput>().transform;

    public static float Round(float value) => System.MathF.Round(value, 2);

    public static string Scene => SceneManager.GetActiveScene().name;
}
