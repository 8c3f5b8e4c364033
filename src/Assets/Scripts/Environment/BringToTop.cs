using UnityEngine;

public class BringToTop : MonoBehaviour
{
    void OnEnable()
    {
        // The last sibling draws on top of its UI siblings. This is re-applied on every enable.
        transform.SetAsLastSibling();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
