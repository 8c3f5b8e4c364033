/*
 * When a Player-tagged collider enters, marks itself triggered, deactivates itself and tells its
 * parent via CheckpointTriggered.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    public bool isTriggered;
    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == Constants.PLAYER_TAG) {
            isTriggered = true;
            this.gameObject.SetActive(false);
            transform.parent.SendMessage("CheckpointTriggered");
        }
    }
}
