// Stand-in for the ad network: it shows nothing and earns nothing, it only logs the placement it would show.
using UnityEngine;

public enum Location { MissionEnd }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowAds(Location location)
    {
        Debug.Log("Ad: " + location);
    }
}
