/*
 * The other half of ActivitySceneInfoContainer: the scene name for an activity type, from the scene
 * map filled on first use; an unknown type logs an error and gives null.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public partial class ActivitySceneInfoContainer
	{
		private static string GetSceneNameByType(string type)
		{
			if (sceneNameMap.Count == 0)
			{
				InitSceneMap();
			}
			string sceneName;
			if (!sceneNameMap.TryGetValue(type, out sceneName))
			{
				Debug.LogError("No scene for activity type = " + type);
			}
			return sceneName;
		}
	}
}
