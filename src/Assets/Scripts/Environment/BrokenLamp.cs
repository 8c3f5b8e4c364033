/*
 * Makes a lamp flicker by switching all its child objects off and on twice in quick succession,
 * then leaving them lit for a random pause, repeating forever.
 */
using UnityEngine;
using System.Collections;

public class BrokenLamp : MonoBehaviour {
    /// <summary>
    /// BrokenLamps Flickering Behaviour
    /// </summary>
    void Start() {
        StartCoroutine("Blinking");
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Each cycle: off, on, off with random gaps of up to 0.2 s, then lit for 1 to 5 s.
    /// </summary>
    IEnumerator Blinking() {
        while (true) {
            foreach (Transform child in transform) {
                child.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform) {
                child.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform) {
                child.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform) {
                child.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(Random.Range(1f, 5f));
        }
    }
}
