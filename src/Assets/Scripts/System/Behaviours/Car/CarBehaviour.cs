/*
 * Controls a car's turn signals, hazard lights, headlights, brake light, horn and police siren.
 * Turn signals and hazard mode exclude each other. The horn AudioSource holds either the regular
 * clip or, after SetPoliceHorn, police clips for a limited time, after which Update restores the
 * regular horn and hides the blinker object and the GUI siren button.
 */
using UnityEngine;
using System;

using EVP;

public class CarBehaviour : MonoBehaviour
{
    public GameObject leftLight;
    public GameObject rightLight;
    public GameObject stopLight;
    public GameObject frontLights;

    [Space]
    public GameObject blinkerObj;

    public float sirenTime;
    public AudioClip regularHornClip;
    public AudioClip[] policeHornClip;

    public AudioClip sirenClip;

    public bool sirenTaked { get; internal set; }

    [Space]
    public GameObject hands;

    [Range(0f, 10f)]
    public float stopSpeedTreshold = 0.001f;

    bool emergencyOn;

    bool leftLightOn;
    bool rightLightOn;

    bool frontLightOn;

    int curPoliceHornClip;

    public AudioSource hornSource { get; internal set; }

    VehicleController controller;
    public Blinker blinker { get; internal set; }

    float sirenTimer;

    void Start()
    {
        leftLight.SetActive(emergencyOn);
        rightLight.SetActive(emergencyOn);

        if (frontLights)
            frontLights.SetActive(frontLightOn);

        if (blinkerObj)
            blinkerObj.SetActive(false);

        SetRegularHorn();

        controller = GetComponent<VehicleController>();

        blinker = blinkerObj.GetComponent<Blinker>();
        if (blinker)
            blinker.enabled = false;

        ToggleHands.OnHandsVisibilityChanged += ToggleHands_OnHandsVisibilityChanged;
        // Sets the initial hands state; later changes come through the event.
        if (hands)
            hands.SetActive(ToggleHands.IsHandsVisible());
    }

    private void ToggleHands_OnHandsVisibilityChanged(bool isVisible)
    {
        if (hands)
            hands.SetActive(isVisible);
    }

    public void Emergency()
    {
        Emergency(!emergencyOn);
    }

    /// <summary>
    /// Switches both lights from the old hazard state to the new one, so an active turn signal is
    /// either taken over or turned off, and both signal flags are cleared.
    /// </summary>
    public void Emergency(bool value)
    {
        rightLightOn = false;
        leftLightOn = false;

        leftLight.SetActive(emergencyOn);
        rightLight.SetActive(emergencyOn);

        emergencyOn = value;

        leftLight.SetActive(emergencyOn);
        rightLight.SetActive(emergencyOn);
    }

    public void LeftLight()
    {
        LeftLight(!leftLightOn);
    }

    /// <summary>
    /// Also ends hazard mode and turns the right signal off; only the left light follows value.
    /// </summary>
    public void LeftLight(bool value)
    {
        emergencyOn = false;

        rightLightOn = false;
        rightLight.gameObject.SetActive(false);

        leftLightOn = value;
        leftLight.SetActive(leftLightOn);
    }

    public void RightLight()
    {
        RightLight(!rightLightOn);
    }

    public void RightLight(bool value)
    {
        emergencyOn = false;
        
        leftLightOn = false;
        leftLight.SetActive(false);

        rightLightOn = value;
        rightLight.gameObject.SetActive(rightLightOn);
    }

    public void FrontLight()
    {
        FrontLight(!frontLightOn);
    }

    public void FrontLight(bool value)
    {
        frontLightOn = value;
        frontLights.SetActive(frontLightOn);
    }

    /// <summary>
    /// While the blinker object is active, each call moves to the next police clip with looping
    /// off; otherwise the loaded clip loops. In both cases value enables or disables the source.
    /// </summary>
    public void SetHornEnabled(bool value)
    {
        if (blinkerObj && blinkerObj.activeInHierarchy)
        {

            // With 3 clips the index runs 1, 2, 0, 1…; it starts at 0, so the first clip used is
            // index 1.
            if (++curPoliceHornClip == policeHornClip.Length)
                curPoliceHornClip = 0;

            hornSource.clip = policeHornClip[curPoliceHornClip];

            hornSource.loop = false;
        }
        else
        {
            hornSource.loop = true;
        }       
        
        hornSource.enabled = value;
    }

    public void Horn()
    {
        SetHornEnabled(true);
    }

    public void HornStop()
    {
        SetHornEnabled(false);
    }

    public void Siren()
    {
        if (blinker)
            blinker.enabled = !blinker.enabled;
    }

    public void SetPoliceHorn(float time = 0)
    {
        blinkerObj.SetActive(true);

        if (!hornSource)
        {
            hornSource = blinkerObj.AddComponent<AudioSource>();
        }
        // Flashing stays off until Siren toggles it.
        blinker.enabled = false;

        if (++curPoliceHornClip == policeHornClip.Length)
            curPoliceHornClip = 0;

        hornSource.clip = policeHornClip[curPoliceHornClip];

        sirenTaked = true;
        // A time of 0 means sirenTime: SetPoliceHorn() with sirenTime 30 lasts 30 s,
        // SetPoliceHorn(10) lasts 10 s.
        sirenTimer = time == 0 ? sirenTime : time;            
    }

    public void SetRegularHorn()
    {
        if(!hornSource)
            hornSource = gameObject.AddComponent<AudioSource>();
            
        hornSource.clip = regularHornClip;
        hornSource.enabled = false;
    }

    void Update()
    {
        if (sirenTaked)
        {
            sirenTimer -= Time.deltaTime;
            if (sirenTimer < 0)
            {
                sirenTimer = 0;

                sirenTaked = false;

                SetRegularHorn();
                if(blinkerObj)
                    blinkerObj.SetActive(false);

                // Needs a MAIN-tagged object carrying GuiController3.
                GuiController3 guiController = GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).GetComponent<GuiController3>();
                guiController.sirenBtn.SetActive(false);
            }
        }

        // Lit while braking or while speed magnitude is under stopSpeedTreshold, so standing still
        // counts too; off with no controller.
        if (stopLight)
            stopLight.SetActive(controller && (controller.brakeInput > 0 || Mathf.Abs(controller.speed) < stopSpeedTreshold));
    }
}
