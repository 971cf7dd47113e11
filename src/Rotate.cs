/*
 * Spins the object continuously about its local Z axis at a speed picked once in Start, between
 * angularVelocityMin and angularVelocityMax degrees per second, optionally offset by a random
 * phase.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;

public class Rotate : MarkerFormPSD
{
	
	public Vector3 startRotation;


	public float randomPhaseSeed=0;
	public float startTime;
	public float angularVelocityMin=90;
	public float angularVelocityMax=180;
	public bool randomPhase = true;
	public float angularVelocity = 3.14f;
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 1, 3);
		angularVelocityMin = param.Count > 0 ? param[0] : this.angularVelocityMin;
		angularVelocityMax = param.Count > 1 ? param[1] : this.angularVelocityMax;
		randomPhase = param.Count > 2 ? param[2] > 0.0001f: this.randomPhase;
		if (param.Count<2)
		{
			angularVelocityMax = this.angularVelocityMin;
		}
	}

	void Start()
	{
		thisTransform = transform;
		startTime = Time.time;
		float process=UnityEngine.Random.Range(0, 1000) / 1000f;
		// With process 0.25 and bounds 90 and 180, the speed is 157.5 degrees per second.
		angularVelocity=process*angularVelocityMin+(1-process)*angularVelocityMax;
		startRotation = transform.localRotation.eulerAngles;
		if (randomPhase)
			randomPhaseSeed = UnityEngine.Random.Range(0, 1000) / 1000f * (float)Math.PI * 2f;
	}
	private void Update()
	{

		if (!enable)
			return;
		var time = Time.time-startTime + randomPhaseSeed;
		var deltaRotation = new Vector3(0, 0, angularVelocity * time);
		// Sets the absolute angle from startRotation each frame instead of adding to the current
		// rotation, so error does not build up.
		thisTransform.localRotation = Quaternion.Euler(startRotation + deltaRotation);

	}
}
