/*
 * Holds the player transform given through SetPlayer, readable from outside.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
    public Transform player { get; private set; }

    public void SetPlayer(Transform player)
    {
        this.player = player;
    }
}
