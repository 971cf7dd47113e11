/*
 * Marker storing an integer seed number, truncated from its first float parameter, which
 * SeedSwicher compares against.
 */
using UnityEngine;
using System.Collections.Generic;

public class Seed : MarkerFormPSD
{
	public int seed = 0;

	public Seed ()
	{

	}

	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,1,1);
		seed = param.Count>0 ? (int)param[0]:seed;
	}
}
