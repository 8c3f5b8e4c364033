/*
 * Shared scene names, PlayerPrefs keys, tags and a tiny time value used across the game.
 */
using UnityEngine;

public static class Constants {
    public static string INIT_SCENE = "Init";
    public static string MENU_SCENE = "Menu";
    public static string LOAD_SCENE = "Preview";

    public static string SCENE_TO_LOAD_PREF = "Level";
    public static string VERSION_CODE_PREF = "VersionCode";
    public static string CAR_COLOR_PREF = "CarColor";
    /// <summary>
    /// Used as a prefix: DailyBonus appends car and color numbers, so car 2, color 1 gives
    /// ColorState_2_1.
    /// </summary>
    public static string COLOR_STATE_PREF = "ColorState_";
    public static string CAR_DAMAGE_PREF = "CarDamage";
    public static string TRANSMISSION_PREF = "Transmission";
    public static string CONTROL_TYPE_PREF = "ControlType";
    public static string NICKNAME_PREF = "Nickname";
    public static string CURRENT_CAR_PREF = "CurrentCar";
    public static string CAR_NUMBER_PREF = "CarNumber";
    public static string GASOLINE_CANS_PREF = "GasolineCans";

    /// <summary>
    /// These two are const, so they can serve as switch labels; the fields above are mutable
    /// statics.
    /// </summary>
    public const string SHADOWS_PREF = "Shadows";
    public const string HANDS_PREF = "HandsVisible";

    public static string PLAYER_TAG = "Player";
    public static string PLAYER_CAR_TAG = "Car";
    public static string MAIN_TAG = "MAIN";

    public static float FREEZE_TIME = 0.000000001f;
}
