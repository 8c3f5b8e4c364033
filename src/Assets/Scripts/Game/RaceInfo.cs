/*
 * A race zone with a name, a return point and a scene to load (RACE_1 by default); it raises
 * onRaceEnter or onRaceExit when a player-tagged collider enters or leaves.
 */
using System;
using UnityEngine;
using OG;

public class RaceInfo : MonoBehaviour
{
    public string raceName;
    public Transform spawnPoint;
    public OGScene loadingScene = OGScene.RACE_1;

    public event Action<RaceInfo> onRaceEnter;
    public event Action<RaceInfo> onRaceExit;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Constants.PLAYER_TAG && onRaceEnter != null)
        {
            onRaceEnter(this);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Constants.PLAYER_TAG && onRaceExit != null)
        {
            onRaceExit(this);
        }
    }
}
