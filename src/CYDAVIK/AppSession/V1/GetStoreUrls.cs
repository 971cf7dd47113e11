using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.Core.V1.AppData;
using UnityEngine.Assertions;
using Newtonsoft.Json;

namespace CYDAVIK.AppSession.V1
{
	/** 
	* @class ConstellationAppEnumerateApps
	*      
	* @brief Defines the payload for python's returned apps.
	*/
	public class ConstellationAppEnumerateApps : Payload
	{
		[JsonProperty("apps")]
		public List<EnumeratedApp> m_apps;
	}

	/** 
	* @class EnumeratedApp
	*      
	* @brief Defines individual app objects from response.
	*/
	public class EnumeratedApp
	{
		[JsonProperty("app_label")]
		public string m_app_label;
		[JsonProperty("bundle_id")]
		public string m_bundle_id;
		[JsonProperty("icon_path")]
		public string m_icon_path;
		[JsonProperty("store_url")]
		public string m_store_url;
		[JsonProperty("deep_link")]
		public string m_deep_link;
	}

}
