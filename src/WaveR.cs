/*
 * Rocks the object about its local z axis by angle degrees times sin(pi*t/period) on top of its
 * starting Euler rotation, so a full swing cycle takes 2*period seconds. The random phase shifts t
 * by 0 to nearly 2*pi seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveR : MarkerFormPSD
{
	public float period = 2f; //in sec
	public Vector3 startRotation;
	public float angle = 5f;
	public bool randomPhase = true;
	public float randomPhaseSeed = 0;
	public float startTime =0;
	public float angularVelocity = 3.14f;
	public WaveR ()
	{

	}
	
	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,2,3);
		period = param.Count>0 ? param[0]:period;
		angle = param.Count>1 ? param[1]:angle;
		// A third parameter above 0.0001 turns the random phase on; missing parameters keep the
		// current field values.
		randomPhase = param.Count>2 ? 	param[2]>0.0001f : randomPhase;
	}
	// Use this for initialization
	void  Start () 
	{
		thisTransform = transform;
		startRotation = transform.localRotation.eulerAngles;

		if(randomPhase)
		{
			randomPhaseSeed = Random.Range(0,1000)/1000f*Mathf.PI*2;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float waveValue = 0f;
		float time = Time.time - startTime + randomPhaseSeed;

		waveValue = Mathf.Sin(Mathf.PI*(time)/period);
		// With angle 0 the rotation is left untouched rather than reset to startRotation.
		if(angle !=0)
		thisTransform.localRotation = Quaternion.Euler(startRotation + new Vector3(0,0,angle)*waveValue);
	}
}
