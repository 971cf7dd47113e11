namespace CYDAVIK.DalneTia.Models.UserDataPayload
{
	/// <summary>
	/// Class for the 'language_info' section of a login response.
	/// </summary>
	public class LanguageInfo
	{
		[Newtonsoft.Json.JsonProperty("user_language")]
		public string m_userLang;

		[Newtonsoft.Json.JsonProperty("available_languages")]
		public string[] m_availableLanguages;
	}
}
