/*
 * Ties a GUI element's height to the screen's aspect: it records the starting scale once, then
 * sets the y scale to the original x scale times width over height, leaving x unchanged.
 */
using UnityEngine;

public class FixRatio : MonoBehaviour {
	private void Start () {
		originalRatio = transform.localScale.y / transform.localScale.x;
		originalX = transform.localScale.x;
		originalY = transform.localScale.y;
	}
	
	private float originalRatio;
	private float originalX;
	private float originalY;
	int frameCount = 0;
	private void Update () {
			if (frameCount % 5 == 0) {
				float rat = (float)Screen.width / (float)Screen.height;
				// originalY / originalRatio equals originalX, so with a start scale of 0.4 by 0.2
				// on a 16:9 screen targY is 0.4 * 1.778 = 0.711.
				float targY = originalY / originalRatio * rat;
				
				transform.localScale = new Vector3(transform.localScale.x, targY, 1);
			}
	}
}
