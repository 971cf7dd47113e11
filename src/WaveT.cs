/*
 * Moves the object in world space around its starting position by displacment times
 * sin(pi*t/period), keeping z fixed; a full cycle takes 2*period seconds. The random phase shifts
 * t by 0 to nearly 2*pi seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveT : MarkerFormPSD
{
	public float period = 5; //in sec
	public Vector2 displacment = new Vector2(0,100);
	public Vector3 startPosition;
	public bool randomPhase = true;
	public float randomPhaseSeed = 0;
	public float startTime =0;
	public WaveT ()
	{
		
	}

	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,3,4);
		period = param.Count>0 ? param[0]:period;
		displacment.x = param.Count>1 ? 	param[1]:displacment.x;
		displacment.y = param.Count>2 ? 	param[2]:displacment.y;
		randomPhase = param.Count>3 ? 	param[3]>0.0001f : randomPhase;

	}



	// Use this for initialization
	void  Start () 
	{
		thisTransform = transform;
		// World position is recorded, so Update overwrites the world position and ignores any
		// movement of a parent after Start.
		startPosition = transform.position;
		
		if(randomPhase)
		{
			randomPhaseSeed = Random.Range(0,1000)/1000f*Mathf.PI*2;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float waveValueDY = 0f;
		float time = Time.time - startTime + randomPhaseSeed;
		
		waveValueDY = Mathf.Sin(Mathf.PI*(time)/period);
		// With period 5 and displacment (0,100), y rises 100 at t = 2.5 s, returns at 5 s and
		// drops 100 at 7.5 s.
		thisTransform.position = new Vector3(startPosition.x + displacment.x*waveValueDY, startPosition.y + displacment.y * waveValueDY, startPosition.z);
	}
}
