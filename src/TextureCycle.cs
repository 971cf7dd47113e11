/*
 * Scrolls the main texture of a MeshRenderer on this object or a child, moving the offset by one
 * whole tile every periodX or periodY seconds; a non-positive period holds that axis at 0. A
 * random phase from 0 to 0.999 shifts both axes equally, and a third parameter above 0.0001 turns
 * it on.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureCycle : MarkerFormPSD
{
	public float periodX = 5f; 
	public float periodY;
	Renderer targetRenderer;
	public bool randomPhase = true;
	public float randomPhaseSeed = 0;
	public TextureCycle ()
	{
		
	}

	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,1,3);
		periodX = param.Count>0 ? param[0]:periodX;
		periodY = param.Count>1 ? param[1]:periodY;
		randomPhase = param.Count>2 ? 	param[2]>0.0001f : randomPhase;
	}


	// Use this for initialization
	void  Start () 
	{
		targetRenderer = GetComponent<MeshRenderer>();
		if(targetRenderer == null)
		{
			targetRenderer = GetComponentInChildren<MeshRenderer>();
		}

		if(randomPhase)
		{
			randomPhaseSeed = Random.Range(0,1000)/1000f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float xOffsetPosition = periodX>0 ? Time.time/periodX+ randomPhaseSeed :0;
		float yOffsetPosition = periodY>0 ? Time.time/periodY+ randomPhaseSeed :0;
		// Reading material gives this renderer its own material instance, so other renderers
		// sharing the original material do not scroll with it.
		targetRenderer.material.mainTextureOffset = new Vector2(xOffsetPosition,yOffsetPosition);
	}
}
