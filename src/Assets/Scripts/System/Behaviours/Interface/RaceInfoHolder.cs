/*
 * Keeps the race the player is at and shows its name on the panel's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceInfoHolder : MonoBehaviour
{
    public Text raceNameText;

    public RaceInfo raceInfo { get; private set; }

    public void SetRaceInfo(RaceInfo info)
    {
        raceInfo = info;
        raceNameText.text = info.raceName;
    }
}
