/*
 * Gives every renderer in a car, children included, the manager's colour as its material's
 * _ReflectColor.
 */
using UnityEngine;

public class ReflectionManager : MonoBehaviour
{
    public Color reflectColor = new Color(1, 1, 1);

    public void ApplyReflection(GameObject car)
    {
        foreach (Renderer _renderer in car.GetComponentsInChildren<Renderer>())
        {
            _renderer.material.SetColor("_ReflectColor", reflectColor);
        }
    }
}
