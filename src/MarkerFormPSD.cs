/*
 * Base for components configured by a comma-separated list of numbers. InitWithMarkerParams stores
 * the text, parses it with StringParamsToListFloat and passes the list to
 * InitWithMarkerParamsListFloat, which subclasses override to apply it. VerifyParamCount lets them
 * check the count against a range.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkerFormPSD : MonoBehaviour 
{
	public Transform thisTransform;
	public int PSD_PARAM_COUNT_MIN = 2;
	public int PSD_PARAM_COUNT_MAX = 3;
	public bool enable = true;
	
	public string markerParamsString = "";

	public List<float> paramsListFloat = new List<float>();

	public MarkerFormPSD()
	{

	}	

	public virtual void InitWithMarkerParams(string str)
	{
		markerParamsString = str;
		paramsListFloat = StringParamsToListFloat(markerParamsString);
		InitWithMarkerParamsListFloat(paramsListFloat);
	}
	
	public virtual void InitWithMarkerParamsListFloat(List<float> paramsListFloat)
	{
		this.paramsListFloat = paramsListFloat;
		Debug.LogError("IMPORT ERROR: AnimationFromPSDMarker.InitWithMarkerParamsListFloat You need override this function" +
			" do not use base");
	}

	public List<float> StringParamsToListFloat(string str)
	{
		// Every piece becomes one entry and an unparsable piece becomes 0 with an error logged: ""
		// gives [0] and "1,,2" gives [1, 0, 2]. TryParse uses the current culture.
		string[] strs = str.Split(',');
		List<float> arr = new List<float>();
		
		foreach(string s in strs)
		{
			float v = 0;
			bool success = float.TryParse(s, out v);
			
			if(!success)
			{
				Debug.LogError("Can not parse s = "+s+ " as float in obj = "+gameObject.name+" so value became 0");
			}
			arr.Add(v);
		}
		return arr;
	}

	public virtual bool VerifyParamCount(List<float> param , int min, int max)
	{
		// The range arguments overwrite the public fields. A negative max disables the upper
		// check, so count 5 with min 2 and max -1 passes.
		PSD_PARAM_COUNT_MIN = min;  
		PSD_PARAM_COUNT_MAX = max;
		bool res = true;
		
		if(param.Count < PSD_PARAM_COUNT_MIN)
		{
			Debug.LogError(GetType().Name+": Can not set up parameter from PSD paramsListFloat.Count = "+ param.Count+" in obj = "+gameObject.name+" Count must be min =  "+PSD_PARAM_COUNT_MIN+" so value became default");
			res = false;
		}
		
		if(param.Count > PSD_PARAM_COUNT_MAX && PSD_PARAM_COUNT_MAX>=0)
		{
			Debug.LogError(GetType().Name+": Can not set up parameter from PSD paramsListFloat.Count = "+ param.Count+" in obj = "+gameObject.name+" Count must be max =  "+PSD_PARAM_COUNT_MAX+" so value became default");
			res = false;
		}
		return res;
		
	}
	

}
