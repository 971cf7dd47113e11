using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYDAVIK.DalneTia.Webview.Components
{
	/// <summary>
	/// Json container for caching videos and other downloadlable
	/// </summary>
	public class OfflineContentContainer
	{
		[JsonProperty("files")]
		public List<string> filenames = new List<string>();
	}
}
