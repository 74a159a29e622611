/*
 * Counts launches in PlayerPrefs, sends the count to analytics, then loads scene 1 once after the
 * first frame.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour 
{
	bool calledLoad = false;
	
	void Awake()
	{
		int numLoads = PlayerPrefs.GetInt("numLoads", 0);
		
		numLoads++;
		
		PlayerPrefs.SetInt("numLoads", numLoads);
		
		GoogleAnalytics.recordEvent("Times Loaded: " + numLoads);
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(!calledLoad)
		{
			calledLoad = true;
			
			Debug.Log("here goes...");
			
			Application.LoadLevel(1);
		}
	}
}
