/*
 * Newtonsoft.Json maps an account payload's keys onto these public fields, with the path_info and
 * language_info objects deserialized into PathInfo and LanguageInfo instances.
 */
namespace CYDAVIK.DalneTia.Models.UserDataPayload
{
	public class AccountData
	{
		[Newtonsoft.Json.JsonProperty("id")]
		public string m_id;

		[Newtonsoft.Json.JsonProperty("username")]
		public string m_username;

		[Newtonsoft.Json.JsonProperty("firstname")]
		public string m_firstname;

		[Newtonsoft.Json.JsonProperty("lastname")]
		public string m_lastname;

		[Newtonsoft.Json.JsonProperty("gender")]
		public string gender;

		/// <summary>
		/// Nullable, so a JSON null or a missing key leaves points as null instead of zero.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("points")]
		public int? m_points;

		[Newtonsoft.Json.JsonProperty("avatar")]
		public string m_avatar;

		[Newtonsoft.Json.JsonProperty("path_info")]
		public PathInfo m_pathInfo;

		[Newtonsoft.Json.JsonProperty("language_info")]
		public LanguageInfo m_languageInfo;

		[Newtonsoft.Json.JsonProperty("type_of_user")]
		public string m_accountType;

		/// <summary>
		/// Ignore makes the deserializer skip a JSON null here, so the non-nullable int keeps its
		/// default of 0 instead of failing to convert.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("daily_points", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int m_dailyPoints;

		/// <summary>
		/// Stays false when the key is absent from the JSON.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("boy_features")]
		public bool m_boyFeatures = false;

		[Newtonsoft.Json.JsonProperty("girl_features")]
		public bool m_girlFeatures = false;

		[Newtonsoft.Json.JsonProperty("requires_password")]
		public bool m_passwordRequired;
	}

}
