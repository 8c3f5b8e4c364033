/*
 * Counts the colliders in its trigger, of any tag; the spawn point is occupied while at least one
 * is inside.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour
{
    private int carsInside;

    public bool IsOccupied
    {
        get { return carsInside > 0; }
    }

    void OnTriggerEnter(Collider other)
    {
        carsInside++;
    }

    void OnTriggerExit(Collider other)
    {
        carsInside--;
    }
}
