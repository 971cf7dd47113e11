/*
 * Fades the renderer material's alpha linearly from startAlpha to endAlpha over animateTime
 * seconds, after a delay of startTime, while keeping the RGB white. OnEnable resets the clock and
 * the colour, and Update calls Animate each frame until the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphaAnimate : MarkerFormPSD
{
	public const int PSD_PARAM_COUNT = 4;
	public float startTime;
	public float animateTime = 1;
	public float startAlpha;
	public float currentTime;
	public float endAlpha = 1;
	public bool animateStarted = true;
	/// <summary>
	/// Parameters in order: delay, duration, start alpha, end alpha.
	/// </summary>
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, PSD_PARAM_COUNT, PSD_PARAM_COUNT);
		startTime = param.Count > 0 ? param[0] : this.startTime;
		animateTime = param.Count > 1 ? param[1] : this.animateTime;
		startAlpha = param.Count > 2 ? param[2] : this.startAlpha;
		endAlpha = param.Count > 3 ? param[3] : this.endAlpha;
	}

	public void Start()
	{
		OnEnable();
	}

	void OnEnable()
	{
		UnityEngine.Debug.Log("######################################################!OnEnableAlpha");
		var startColor = new Color(1, 1, 1, startAlpha);
		GetComponent<Renderer>().material.color = startColor;
		currentTime = 0;
		animateStarted = true;
	}

	public void Animate()
	{
		currentTime += Time.deltaTime;
		if (currentTime <= startTime)
			return;
		if (currentTime >= startTime + animateTime)
		{
			currentTime = startTime+animateTime;
			animateStarted = false;
		}

		// With startTime 1, animateTime 2 and alpha going from 0 to 1, alpha is 0.5 at currentTime
		// 2. From 3 on, currentTime is clamped to 3, alpha stays at 1 and updates stop.
		float alpha = startAlpha + (endAlpha - startAlpha) / animateTime * (currentTime-startTime);
		var process = new Color(1, 1, 1, alpha);
		GetComponent<Renderer>().material.color = process;
	}

	void Update()
	{
		if (animateStarted)
			Animate();
	}
	void OnDisable()
	{

	}
}

/*
 * ALPHA_ANIMATE ${start время; duration длительность, startAlpha альфа старт, endAlpha - альфа финиш}
 * 
 * */
