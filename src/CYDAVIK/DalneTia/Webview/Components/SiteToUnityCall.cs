using UnityEngine;
using Newtonsoft.Json;

namespace CYDAVIK.DalneTia.Webview.Components
{
	/// <summary>
	/// Site to unity call.
	/// </summary>
	public class SiteToUnityCall
	{
		[JsonProperty("action")]
		public string action;
	}	
}
