/*
 * Holds a car's colours; Awake gives each a PlayerPrefs key from the CarLocked index on the same
 * object and the colour's position, e.g. car 1, colour 2 gives COLOR_STATE_PREF + "1_2".
 */
using System;
using UnityEngine;

public class AvailableColors : MonoBehaviour
{
    public ColorState[] colors = new ColorState[0];

    void Awake()
    {
        int _carIndex = GetComponent<CarLocked>().carIndex;
        for (int i = 0; i < colors.Length; i++)
        {
            // Written into the array element itself, since ColorState is a struct.
            colors[i].prefKey = Constants.COLOR_STATE_PREF + _carIndex + "_" + i;
        }
    }

    [Serializable]
    public struct ColorState
    {
        public Color color;
        public bool locked;
        [HideInInspector]
        public string prefKey;

        // What the player has stored (0: locked), else the colour's own default.
        public bool IsAvailable()
        {
            return PlayerPrefs.HasKey(prefKey) ? PlayerPrefs.GetInt(prefKey) != 0 : !locked;
        }
    }
}
