/*
 * Plays a sprite-sheet animation by moving the material's texture offset across a grid of N
 * columns by M rows at framePerSecond. Timing starts when the object is enabled, and playback
 * loops after M*N frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameAnimation : MarkerFormPSD
{
	private float enableTime;
	UnityEngine.Renderer rend;
	private int currentFrame;


	public int N=4;
	public int M=4;
	public float framePerSecond=4;
	public int maxFrame=-1;
	public override void InitWithMarkerParamsListFloat(List<float> param)
	{
		VerifyParamCount(param, 5, 5);

		N = param.Count > 0 ? (int)param[0] : this.N;
		M = param.Count > 1 ? (int)param[1] : this.M;
		framePerSecond = param.Count > 2 ? param[2] : this.framePerSecond;
		maxFrame = param.Count > 3 ? (int)param[3] : this.maxFrame;
		enableTime = param.Count > 4 ? param[4] : enableTime;
	}

	void OnEnable()
	{
		enableTime = Time.time;
		currentFrame = -1;
		rend = GetComponent<UnityEngine.Renderer> ();

		if (maxFrame < -1)
			maxFrame = M * N;

		Update ();
	}

	void Update()
	{

		int frameDestDirty = ((int)((Time.time - enableTime) * framePerSecond));
		int frameDest = frameDestDirty % (M * N);
		if (frameDest != currentFrame)
		{
			currentFrame = frameDest;
			int frameM = frameDest % N;
			int frameN = frameDest / N;
			// Frames run left to right from the top row. With N=M=4, frame 5 is column 1, row 1,
			// which gives offset (0.25, 1-2/4 = 0.5) and scale (0.25, 0.25).
			rend.material.mainTextureOffset = new Vector2((float)(frameM) / (float)N, (1f - (float)(frameN + 1) / (float)M));
			rend.material.mainTextureScale = new Vector2(1f/N, 1f/M);
		}
	}
}
