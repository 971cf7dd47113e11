/*
 * Once enabled, waits time seconds and then sets the Renderer to toVisible; when time2 is positive
 * and also reached, it sets the opposite state and stops. Enabling the object again restarts the
 * timer.
 */
using UnityEngine;

public class VisibleSwitcher : MonoBehaviour
{
	public bool toVisible = true;
	public float time = 1f;
	public float time2 = 1f;
	public float currentTime = 0;
	public bool animateStarted = true;
	public VisibleSwitcher ()
	{

	}
	
	// Use this for initialization
	void Start () 
	{
		OnEnable();
	}
	
	void OnEnable()
	{
		Debug.Log("!OnEnable");
		currentTime = 0;
		animateStarted = true;
	}
	

	public void Animate()
	{
		currentTime += Time.deltaTime;
		if(currentTime>=time)
		{
			// With the defaults time = time2 = 1, the first frame at or past 1 second goes
			// straight to !toVisible and stops, skipping the toVisible state.
			if(time2>0 && currentTime>=time2)
			{
				gameObject.GetComponent<Renderer>().enabled = !toVisible;
				animateStarted = false;
			}
			else
			if(gameObject.GetComponent<Renderer>().enabled != toVisible)
			{
				gameObject.GetComponent<Renderer>().enabled = toVisible;
				
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(animateStarted)
		{
			Animate();
		}
	}

}
