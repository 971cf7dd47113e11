/*
 * Stores a velocity and a rectangle read from five marker parameters in the order velocity, x, y,
 * width, height; Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveInRect : MarkerFormPSD
{
	public float velocity=2;
	public Rect rect=new Rect(0, 0, 2048, 1536);
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 5, 5);
		velocity = param.Count > 0 ? param[0] : velocity;
		rect.x = param.Count > 1 ? param[1] : rect.x;
		rect.y = param.Count > 2 ? param[2] : rect.y;
		rect.width = param.Count > 3 ? param[3] : rect.width;
		rect.height = param.Count > 4 ? param[4] : rect.height;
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
