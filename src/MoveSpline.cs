/*
 * Reads marker parameters into a velocity, an angular velocity, two flags and a route of XY points
 * with Z set to zero; Start and Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveSpline : MarkerFormPSD
{
	public float angularVelocity;
	public float velocity=100;
	public bool interpolation=true;
	public bool adjustToSplineNormal;
	public List<float> route = new List<float>();
	public List<Vector3> routePoint = new List<Vector3>();
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 8, -1);
		velocity = param.Count > 0 ? param[0] : velocity;
		angularVelocity = param.Count > 1 ? param[1] : angularVelocity;
		interpolation = param.Count > 2 ? param[2] > 0.0001f : interpolation;
		adjustToSplineNormal = param.Count > 3 ? param[3] > 0.0001f : adjustToSplineNormal;
		// Removes the header values from the highest index down so the lower indices don't shift;
		// what remains is the caller's list, kept as route.
		if (param.Count > 3) param.RemoveAt(3);
		if (param.Count > 2) param.RemoveAt(2);
		if (param.Count > 1) param.RemoveAt(1);
		if (param.Count > 0) param.RemoveAt(0);
		route = param;

		// An odd value count drops the last value, so 5 values give 2 points.
		for (int i = 0; i < route.Count/2; i++)
		{
			routePoint.Add(new Vector3(route[2*i], route[2*i + 1], 0));
		}

	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
