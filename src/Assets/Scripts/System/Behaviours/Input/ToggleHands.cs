/*
 * Saves whether hands are shown and tells listeners through a static event; unset means visible,
 * and any stored value but 1 means hidden.
 */
using System;
using UnityEngine;

public class ToggleHands : MonoBehaviour
{
    public static event Action<bool> OnHandsVisibilityChanged;

    public static bool IsHandsVisible()
    {
        return PlayerPrefs.GetInt(Constants.HANDS_PREF, 1) == 1;
    }

    public void OnToggleChanged(bool isVisible)
    {
        PlayerPrefs.SetInt(Constants.HANDS_PREF, isVisible ? 1 : 0);
        if (OnHandsVisibilityChanged != null)
        {
            OnHandsVisibilityChanged(isVisible);
        }
    }
}
