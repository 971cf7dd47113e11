namespace CYDAVIK.DalneTia.Models.UserDataPayload
{

	/// <summary>
	/// Class for the 'path_info' section of a login response.
	/// </summary>
	public class PathInfo
	{
		[Newtonsoft.Json.JsonProperty("name")]
		public string m_name;

		[Newtonsoft.Json.JsonProperty("level")]
		public int m_level;

		[Newtonsoft.Json.JsonProperty("path_id")]
		public int m_pathId;
	}
}
