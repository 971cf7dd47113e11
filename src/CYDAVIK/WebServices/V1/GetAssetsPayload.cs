/*
 * Maps each key under "asset_info" to its own string-to-string table; the outer map starts empty,
 * not null.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.AppData;
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
	/**
	 * Payload for compount asset request
	 **/
	public class GetAssetsPayload
	{
		[JsonProperty("asset_info")]
		public Dictionary<string, Dictionary<string, string>> m_assets =
			new Dictionary<string, Dictionary<string, string>>();
	}
}
