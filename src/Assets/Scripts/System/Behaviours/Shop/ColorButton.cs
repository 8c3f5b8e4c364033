/*
 * UI references for one color choice; SetLocked shows or hides the lock object when one is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour {
    public Button button;
    public Image image;
    public GameObject lockObject;
    public Text timeText;
    public AvailableColors.ColorState colorEntity { get; set; }

    public void SetLocked(bool value) {
        if (lockObject)
            lockObject.SetActive(value);
    }
}
