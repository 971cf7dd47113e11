/*
 * Reads marker parameters into an angular velocity, two flags and a route of XYZ points; Start and
 * Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Move : MarkerFormPSD
{
	public float angularVelocity;

	public bool interpolation;
	public bool adjustToSplineNormal;
	public List<float> route = new List<float>();
	public List<Vector3> routePointZasTime = new List<Vector3>();
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 9, -1);
		angularVelocity = param.Count > 0 ? param[0] : angularVelocity;
		// Any value above 0.0001 counts as true.
		interpolation = param.Count > 1 ? param[1]>0.0001f : interpolation;
		adjustToSplineNormal = param.Count > 2 ? param[2] > 0.0001f : adjustToSplineNormal;
		// Removes from the highest index down so the lower indices stay valid; route then holds
		// the rest of the caller's list itself.
		if (param.Count > 2) param.RemoveAt(2);
		if (param.Count > 1) param.RemoveAt(1);
		if (param.Count > 0) param.RemoveAt(0);
		route = param;
		if (route.Count % 3 != 0)
			Debug.LogError(this.GetType().Name +": Ignore "+route.Count%3+ " last parametr in obj = " + gameObject.name + " Count must be (n-3)%3==0 ");
		// Seven route values give 2 points, and the last value is dropped.
		for (int i = 0; i < route.Count/3; i++)
		{
			routePointZasTime.Add(new Vector3(route[3*i], route[3*i+1], route[3*i+2]));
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
