using UnityEngine;
using System.Collections.Generic;

public class WaveTR : MarkerFormPSD
{
	public float period = 2; //in sec
	public Vector2 displacment = new Vector2(50,0);
	public float angle = 5f; 
	public WaveTR ()
	{
		
	}
	
	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,5,5);
		period = param.Count>0 ? param[0]:period;
		displacment.x = param.Count>1 ? param[1]:displacment.x;
		displacment.y = param.Count>2 ? param[2]:displacment.y;
		angle = param.Count>3 ? param[3]:angle;
	}
	// Use this for initialization
	void  Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
