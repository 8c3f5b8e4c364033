/*
 * Holds the HUD's panels and dialogs and toggles the lit images of the light buttons. Emergency
 * and the two turn signals exclude each other, since pressing one turns the other two off; the
 * front light toggles on its own, and Pause only shows or hides the panel.
 */
using UnityEngine;

public class GuiController3 : MonoBehaviour
{
    public GameObject resetBtn;
    public GameObject sirenBtn;
    public GameObject noConnectionDialog;
    public GameObject noVideoDialog;
    public RaceInfoHolder raceInfoHolder;
    public GameObject pausePanel;

    [Header("Lit buttons")]
    public GameObject emergencyBtnLit;
    public GameObject leftLightBtnLit;
    public GameObject rightLightBtnLit;
    public GameObject frontLightBtnLit;

    public void Pause(bool isPause)
    {
        pausePanel.SetActive(isPause);
    }

    public void EmergencyPressed()
    {
        emergencyBtnLit.SetActive(!emergencyBtnLit.activeSelf);
        leftLightBtnLit.SetActive(false);
        rightLightBtnLit.SetActive(false);
    }

    public void LeftLightPressed()
    {
        TurnSignalPressed(leftLightBtnLit, rightLightBtnLit);
    }

    public void RightLightPressed()
    {
        TurnSignalPressed(rightLightBtnLit, leftLightBtnLit);
    }

    /// <summary>
    /// E.g. left lit, then right pressed: right lights, and left and emergency go off.
    /// </summary>
    private void TurnSignalPressed(GameObject pressed, GameObject other)
    {
        pressed.SetActive(!pressed.activeSelf);
        other.SetActive(false);
        emergencyBtnLit.SetActive(false);
    }

    public void FrontLightPressed()
    {
        frontLightBtnLit.SetActive(!frontLightBtnLit.activeSelf);
    }
}
