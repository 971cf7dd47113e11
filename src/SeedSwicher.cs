/*
 * Marker, also run in edit mode, that draws one button per seed number from minSeedCount to
 * maxSeedCount; pressing one activates only the Seed children whose seed equals that number. The
 * all button flips every Seed child to the opposite of the first one's active state.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class SeedSwicher : MarkerFormPSD
{
	public int minSeedCount = 0;
	public int maxSeedCount = 7;
	Seed[] seeds;
	public SeedSwicher ()
	{

	}
	
	public override void InitWithMarkerParamsListFloat (List<float> param)
	{
		VerifyParamCount(param,2,2);
		minSeedCount = param.Count>0 ? (int)param[0]:minSeedCount;
		maxSeedCount = param.Count>1 ? (int)param[1]:maxSeedCount;
	}

	public void OnGUI()
	{
		int x = 25;
		int w = 270;
		
		for(int i=minSeedCount; i<=maxSeedCount;i++)
		{
			if (GUI.Button(new Rect(w,x*(i-minSeedCount), 25,25), ""+i))
			{
				SwichToSeed(i,true);
			}
		}

		// Placed one empty row below the last seed button, at row maxSeedCount - minSeedCount + 2.
		if (GUI.Button(new Rect(w,x*(maxSeedCount-minSeedCount + 2), 40,25), "all"))
		{
			SwichAllSeed();
		}
	}

	public void SwichToSeed(int seedNuber, bool enabledOn)
	{
		if(seeds == null)
		{
			// Gathered once and cached; GetComponentsInChildren without includeInactive skips
			// inactive objects, so Seeds inactive at this first call stay out of the cache.
			seeds = this.GetComponentsInChildren<Seed>();
		}

		foreach(Seed seed in seeds)
		{
			seed.gameObject.SetActive(seed.seed==seedNuber);
		}
	}

	void SwichAllSeed()
	{
		if(seeds == null)
		{
			seeds = this.GetComponentsInChildren<Seed>();
		}
		
		bool state = true;
		if(seeds.Length>0)
			state = seeds[0].gameObject.activeSelf;
		
		foreach(Seed seed in seeds)
		{
			seed.gameObject.SetActive(!state);
		}
	}
}
