/*
 * Opens checkpoints one at a time in array order, advancing on each reported hit and telling the
 * MAIN-tagged object about progress or the finish.
 */
using UnityEngine;

public class Checkpoints : MonoBehaviour {
	public Transform[] checkpoints; 
    GameObject main;
    int countFindedCheckpoints;

    void Start () {
        main = GameObject.FindGameObjectWithTag(Constants.MAIN_TAG);
        checkpoints[0].gameObject.SetActive(true);
    }

    private void CheckpointTriggered() {
        NextCheckpoint();
    }

    private void NextCheckpoint() {
        // With 3 checkpoints, hits 1 and 2 open the next; hit 3 sends FinishLineTriggered.
        if (++countFindedCheckpoints < checkpoints.Length) {
            checkpoints[countFindedCheckpoints].gameObject.SetActive(true);
            main.SendMessage("CheckpointTriggered", countFindedCheckpoints.ToString());
        } else {
            main.SendMessage("FinishLineTriggered", countFindedCheckpoints.ToString());
        }
    }
}
