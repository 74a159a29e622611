/*
 * Destroys its object when no level was picked from the menu; otherwise reports the level loaded
 * once, after the first frame.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour 
{
	
	bool didSet = false;
	
	void Start()
	{
		if(!Menu_LevelSelect.has_selected_one_level)
		{
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void LateUpdate () 
	{
		if(!didSet)
		{
			didSet = true;
			Menu_LevelSelect.RegisterLevelDidLoad();
		}
	}
}
