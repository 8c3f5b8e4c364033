/*
 * Burns fuel in proportion to the distance moved each frame and turns the VehicleController off
 * while the tank is empty; refills are free or come from cans counted in PlayerPrefs.
 */
using UnityEngine;
using EVP;

public class Gasoline : MonoBehaviour
{
    public float tankVolume = 60;
    public float canVolume = 20;
    public float consumptionPerMeter = 0.01f;
    public float fuel;

    private VehicleController controller;
    private Vector3 lastPosition;

    void Awake()
    {
        controller = GetComponent<VehicleController>();
        fuel = tankVolume;
    }

    void OnEnable()
    {
        // Restarted on enable, so movement while disabled costs no fuel.
        lastPosition = transform.position;
    }

    void Update()
    {
        // With the defaults, 15 m burns 0.15, and fuel stops at 0.
        fuel = Mathf.Max(0, fuel - Vector3.Distance(transform.position, lastPosition) * consumptionPerMeter);
        lastPosition = transform.position;
        controller.enabled = fuel > 0;
    }

    public void OnBtnRefuel()
    {
        fuel = tankVolume;
    }

    public void RefuelWithCans()
    {
        int _cans = PlayerPrefs.GetInt(Constants.GASOLINE_CANS_PREF);
        if (_cans > 0)
        {
            PlayerPrefs.SetInt(Constants.GASOLINE_CANS_PREF, _cans - 1);
            // With the defaults a can adds 20 but stops at 60, so 50 becomes 60.
            fuel = Mathf.Clamp(fuel + canVolume, 0, tankVolume);
        }
    }

    public void BuyGasoline()
    {
        PlayerPrefs.SetInt(Constants.GASOLINE_CANS_PREF, PlayerPrefs.GetInt(Constants.GASOLINE_CANS_PREF) + 1);
    }
}
