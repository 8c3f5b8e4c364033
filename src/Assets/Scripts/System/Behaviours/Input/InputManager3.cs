/*
 * Keeps transmission and control type in PlayerPrefs and shows their UI: gear buttons only for
 * manual, and only the controlTypes entry at the stored index. Each setter saves, then refreshes;
 * Start refreshes once.
 */
using UnityEngine;

public class InputManager3 : MonoBehaviour
{
    public GameObject gearButtons;
    public GameObject[] controlTypes = new GameObject[0];

    public bool ManualTransmission
    {
        get { return PlayerPrefs.GetInt(Constants.TRANSMISSION_PREF) == 1; }
        set
        {
            PlayerPrefs.SetInt(Constants.TRANSMISSION_PREF, value ? 1 : 0);
            UpdateUI();
        }
    }

    public int ControlType
    {
        get { return PlayerPrefs.GetInt(Constants.CONTROL_TYPE_PREF); }
        set
        {
            PlayerPrefs.SetInt(Constants.CONTROL_TYPE_PREF, value);
            UpdateUI();
        }
    }

    void Start()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        gearButtons.SetActive(ManualTransmission);
        for (int i = 0; i < controlTypes.Length; i++)
        {
            // An index past the array hides them all; with no pref the index is 0, the first.
            controlTypes[i].SetActive(i == ControlType);
        }
    }
}
