/*
 * Reads and writes the player's saved choices: nickname ("Player" if unset), current car, plate
 * number, and a colour per car under CAR_COLOR_PREF plus the car index. SetCarColorIndex(1, 3) is
 * thus what CurrentCarColorIndex returns while car 1 is current; unset numbers read 0.
 */
using UnityEngine;

namespace OG;

public static class PlayerInfo
{
    public static string Nickname
    {
        get { return PlayerPrefs.GetString(Constants.NICKNAME_PREF, "Player"); }
        set { PlayerPrefs.SetString(Constants.NICKNAME_PREF, value); }
    }

    public static int CurrentCarIndex
    {
        get { return PlayerPrefs.GetInt(Constants.CURRENT_CAR_PREF); }
    }

    public static int CurrentCarColorIndex
    {
        get { return PlayerPrefs.GetInt(Constants.CAR_COLOR_PREF + CurrentCarIndex); }
    }

    public static int CurrentCarNumber
    {
        get { return PlayerPrefs.GetInt(Constants.CAR_NUMBER_PREF); }
    }

    public static void SetCarColorIndex(int car, int color)
    {
        PlayerPrefs.SetInt(Constants.CAR_COLOR_PREF + car, color);
    }
}
