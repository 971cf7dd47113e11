/*
 * Holds a project name and its list of scene names, serialized to JSON as projectName and scenes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYDAVIK.Core.V1.Build
{	
	public class BuildData
	{
		[JsonProperty("projectName")]
        public string m_projectName = string.Empty;
		
		[JsonProperty("scenes")]
		public List<string> m_scenes = new List<string>();
		

        public BuildData() { }

        public void Initialize(string projectName, List<string> scenes=null)
        {
			m_projectName = projectName;
			if(scenes!=null) m_scenes = scenes;
        }

        /// <summary>
        /// Scene names stay unique: a name that is already present is logged as an error and not
        /// added again.
        /// </summary>
        public void AddScene(string sceneName)
        {
            if (m_scenes.Contains(sceneName))
            {
                UnityEngine.Debug.LogError("Already contains scene '" + sceneName + "'");
                return;
            }

            m_scenes.Add(sceneName);
        }
    }
}
