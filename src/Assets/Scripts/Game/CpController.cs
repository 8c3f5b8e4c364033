/*
 * Shows only the chosen level, hides every direct child of this object, and forwards checkpoint
 * hits to that level's child named Checkpoints.
 */
using UnityEngine;

public class CpController : MonoBehaviour {
    public GameObject[] levels;
    public int indexCurrentLevel;

    GameObject checkpoints;
    public void SetLevel(int _indexCurrentLevel) {
        indexCurrentLevel = _indexCurrentLevel;
        foreach (GameObject lvl in levels) {
            lvl.SetActive(false);
        }
        levels[indexCurrentLevel].SetActive(true);
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
        checkpoints = levels[indexCurrentLevel].transform.FindChild("Checkpoints").gameObject;
    }

    /// <summary>
    /// Works only after SetLevel has set checkpoints.
    /// </summary>
    private void CheckpointTriggered() {
        checkpoints.SendMessage("CheckpointTriggered");
    }

}
