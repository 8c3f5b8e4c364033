/*
 * Passes the colour's value to every CarColorChanger on the car or its children.
 */
using UnityEngine;

public class CarPainter : MonoBehaviour
{
    public void SetColor(AvailableColors.ColorState color)
    {
        foreach (CarColorChanger _part in gameObject.GetComponentsInChildren<CarColorChanger>())
        {
            _part.SetColor(color.color);
        }
    }
}
