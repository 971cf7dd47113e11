/*
 * Turns the object once, in Start, about its local Z axis by a random angle in degrees between
 * anguleMin and angleMax, added to its starting rotation. A single parameter sets both bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Angle : MarkerFormPSD
{
	public Vector3 startRotation;


	public float startTime;
	public float anguleMin = 90;
	public float angleMax = 180;
	public float angle = 3.14f;
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 1, 2);
		anguleMin = param.Count > 0 ? param[0] : this.anguleMin;
		angleMax = param.Count > 1 ? param[1] : this.angleMax;
		if (param.Count<2)
		{
			angleMax = this.anguleMin;
		}
	}

	void Start()
	{
		thisTransform = transform;


		float process=UnityEngine.Random.Range(0, 1000) / 1000f;
		// Range(0, 1000) with ints gives 0 to 999, so process 0.25 with bounds 90 and 180 gives
		// 0.25*90 + 0.75*180 = 157.5.
		angle=process*anguleMin+(1-process)*angleMax;
		startRotation = transform.localRotation.eulerAngles;
		var deltaRotation = new Vector3(0, 0, angle);
		thisTransform.localRotation = Quaternion.Euler(startRotation + deltaRotation);
	}
	private void Update()
	{

	
	
	}
}

//ANGLE${ВелМин; ВелМакс} 0 0 0 0
