/*
 * Drives one ring checkpoint in a sequence ordered by id. The static currentId names the ring to
 * fly through next. That ring lights up, pulses, spins and turns the shared pointer toward itself,
 * while the other rings stay dark. planeContact advances currentId, or completes the level on the
 * last ring. A landing ring counts only when forward speed is below 1.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour 
{

	public Material materialON;
	public Material materialONYellow;
	public Material materialOFF;
	
	public GameObject innerRing;
	public GameObject outerRing;
	
	public int id = 0;
	[HideInInspector]
	public bool isCurrent = false;
	public bool isLast = false;
	public bool isLanding = false;
	
	float totalTime = 0.0f;
	
	bool lastCurrent = false;
	
	/// <summary>
	/// Shared by all rings; it only increases in planeContact, and ring 0 is lit first.
	/// </summary>
	static public int currentId = 0;
	
	void Start()
	{
		// Hides the ring's own mesh; only the inner and outer ring children show.
		GetComponent<MeshRenderer>().enabled = false;
		
		if(id == 0)
		{
			activateMe();
		}
		else
		{
			deactivateMe();
		}
	}
	
	
	float scaleVal = 1.0f;

	public bool checkCurrent () 
	{
		return currentId == id;
	}
	
	void FixedUpdate()
	{
		isCurrent = checkCurrent();
		
		// Compares with last step's state so that materials change only on a transition.
		if(isCurrent && !lastCurrent)
		{
			activateMe();
		}
		else if(lastCurrent && !isCurrent)
		{
			deactivateMe();
		}
		
		if(isCurrent)
		{
			totalTime += Time.fixedDeltaTime;
			
			// Outer ring scale swings between 1.0 and 1.2, repeating every π/2 ≈ 1.57 seconds.
			scaleVal = 1 + Mathf.Abs(Mathf.Sin(totalTime * 2.0f) * 0.2f);
			
			outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1.0f);
			
			outerRing.transform.localEulerAngles = new Vector3(0,0, totalTime * 30);
			
			
			
			if(Motorcycle_Controller.isControllable)
			{
				if(Persistent.self != null)
				{
					if(Persistent.self.pointerThing != null)
					{
						Persistent.self.pointerThing.transform.LookAt(transform);
					}
				}
			}
		}
		
		lastCurrent = isCurrent;
	}
	
	void activateMe()
	{
		outerRing.SetActive(true);
		outerRing.renderer.material = materialONYellow;
		innerRing.renderer.material = materialON;
	}
	
	void deactivateMe()
	{
		outerRing.SetActive(false);
		outerRing.renderer.material = materialOFF;
		innerRing.renderer.material = materialOFF;
	}
	
	void Update()
	{
		// Also refreshed per frame so planeContact sees an up-to-date value between physics steps.
		isCurrent = checkCurrent();
	}
	
	public void planeContact()
	{
		if(isCurrent)
		{
			 if(Motorcycle_Controller.self != null)
			 {
				bool cont = false;
				
				if(isLanding)
				{
					float speed = Motorcycle_Controller.forwardSpeed;
					
					// Absolute value, so slow reversing also counts: -0.5 passes, while 1.0 does
					// not.
					if(Mathf.Abs(speed) < 1.0f)
					{
						cont = true;
					}
					else
					{
						cont = false;
					}
				}
				else
				{
					cont = true;
				}
				
				if(cont)
				{
					deactivateMe();
				
					if(isLast)
					{
						Menu_LevelSelect.LevelComplete();
					}
					else
					{
						currentId++;
					}
				}
			}
		}
	}
}
