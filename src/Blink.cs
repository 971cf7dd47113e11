using UnityEngine;
using System.Collections.Generic;

public class Blink : MarkerFormPSD
{
	public float minAlpha;
	public float minPeriod=2f;//in sec
	public float maxPeriod= 2; //in sec
	public float maxAlpha=100;
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 4, 4);
		minPeriod = param.Count > 0 ? param[0] : this.minPeriod;
		maxPeriod = param.Count > 1 ? param[1] : this.maxPeriod;
		minAlpha = param.Count > 2 ? param[2] : this.minAlpha;
		maxAlpha = param.Count > 3 ? param[3] : this.maxAlpha;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!enable)
			return;

	
	}
}
