/*
 * Shows the car's number on its plate label, e.g. 7 as "7".
 */
using UnityEngine;
using UnityEngine.UI;

public class CarNumberController : MonoBehaviour
{
    public Text plateText;

    public void SetNumber(int number)
    {
        plateText.text = number.ToString();
    }
}
