/*
 * Pulses local x and y scale around their starting values with sin(pi*t/period), a full cycle
 * every 2*period seconds, and holds z at 1. The random phase shifts t by 0 to nearly 2*pi seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveS : MarkerFormPSD
{
	public float period = 5f; //in sec
	public Vector3 startScale;
	public Vector2 scale = new Vector2(1.25f, 1);
	public bool randomPhase = true;
	public float randomPhaseSeed = 0;
	public float startTime =0;
	public WaveS ()
	{
		
	}
	
	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,3,4);
		period = param.Count>0 ? param[0]:period;
		scale.x = param.Count>1 ? param[1]:scale.x;
		scale.y = param.Count>2 ? param[2]:scale.y;
		randomPhase = param.Count>3 ? param[3]>0.0001f : randomPhase;
	}
	// Use this for initialization
	void  Start () 
	{
		thisTransform = transform;
		startScale = transform.localScale;

		if(randomPhase)
		{
			randomPhaseSeed = Random.Range(0,1000)/1000f*Mathf.PI*2;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float waveValueX = 0f;
		float time = Time.time - startTime + randomPhaseSeed;

		waveValueX = Mathf.Sin(Mathf.PI*(time)/period);
		// Each axis is start*(1 + factor*sin); with the default x factor 1.25 the x scale swings
		// from -0.25 to 2.25 times its start, passing through negative values.
		thisTransform.localScale = new Vector3(startScale.x + scale.x*startScale.x*waveValueX,startScale.y + scale.y*	startScale.y*waveValueX,1);
	}
}
