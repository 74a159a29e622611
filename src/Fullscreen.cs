/*
 * Stretches the attached GUITexture once, at start, to cover the whole screen.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour 
{

	void Start()
	{
		if(GetComponent<GUITexture>() != null)
		{
			GetComponent<GUITexture>().pixelInset = new Rect(0,0, Screen.width, Screen.height);
		}
	}
	
	void Update ()
	{
	}
}
