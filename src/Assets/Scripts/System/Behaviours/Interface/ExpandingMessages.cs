/*
 * Centers a text in its parent, grows and fades it each frame, and destroys it after lifeTime
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ExpandingMessages : MonoBehaviour {
	
	public float speed = 100;
	public float lifeTime = 2;
    public Color color;
	RectTransform myRectTransform;
	Text myText;
    float alpha = 1f;

    IEnumerator Start () {
		myRectTransform = GetComponent<RectTransform>();
		myText = GetComponent<Text>();
		myRectTransform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	void Update () {
		myRectTransform.localScale = new Vector3(myRectTransform.localScale.x+Time.deltaTime*speed,myRectTransform.localScale.y+Time.deltaTime*speed,myRectTransform.localScale.z+Time.deltaTime*speed);
		// Alpha falls 0.5 per second from 1, reaching 0 at 2 s, the default lifeTime.
		alpha -= Time.deltaTime*0.5f;
		myText.color = new Color(color.r,color.g,color.b,alpha);
	}
}
