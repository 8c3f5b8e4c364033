/*
 * Tracks a per-car, per-color deadline for a daily bonus, stored as text in PlayerPrefs. The timer
 * stays off when the color's saved state is 0, or when a car other than car 0 has no open key;
 * buying the car turns it on.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour {
    public int carNum;
    public int colorNum;
    public Text timer;
    public Text timer2;
    DateTime dateNow;
    DateTime dateLate;
    public string formattedTime;
    bool isWorked = true;
    void Awake() {
        if (PlayerPrefs.HasKey(Constants.COLOR_STATE_PREF + carNum + "_" + colorNum) && PlayerPrefs.GetInt(Constants.COLOR_STATE_PREF + carNum + "_" + colorNum) == 0) {
            isWorked = false;
        }
        if (!PlayerPrefs.HasKey("Car" + carNum + "Open") && carNum != 0) {
            isWorked = false;
        }
    }

    void Start() {
        if (isWorked)
            CheckDailyBonus();
    }

    void CheckDailyBonus() {
        dateNow = DateTime.Now;
        dateLate = DateTime.Now;
        string key = "LastPlayTime_" + carNum + "_" + colorNum;
        // The first check saves a deadline one day ahead; later checks reuse it, so
        // GetRemainingTime goes negative once it passes.
        if (PlayerPrefs.HasKey(key)) {
            dateLate = DateTime.Parse(PlayerPrefs.GetString(key));
        } else {
            dateLate = dateNow.AddDays(1);
            PlayerPrefs.SetString(key, dateLate.ToString());
        }
    }
    void Update() {
    }
    public TimeSpan GetRemainingTime() {
        return dateLate - DateTime.Now;
    }
    public bool IsReached() {
        return isWorked;
    }
    public void PlayerBuyedCar() {
        isWorked = true;
        CheckDailyBonus();
    }
}
