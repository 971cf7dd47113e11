/*
 * Marker that, once in Start, multiplies the object's starting local x and y scale by two
 * parameter factors and sets z scale to 1; missing parameters keep the current factors.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scale : MarkerFormPSD
{
	public Vector3 startScale;
	public Vector2 scale = new Vector2(1f,1f);

	public Scale ()
	{

	}

	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,2,2);
		scale.x = param.Count>0 ? param[0]:scale.x;
		scale.y = param.Count>1 ? param[1]:scale.y;
	}

	// Use this for initialization
	void  Start () 
	{
		thisTransform = transform;
		startScale = transform.localScale;
		thisTransform.localScale = new Vector3(startScale.x*scale.x, scale.y*startScale.y,1);		
	}
}
