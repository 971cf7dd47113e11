/*
 * Holds login settings (url, credentials, user id and two manual flags) for the external config
 * system and moves them to and from LitJson data. Initialize sets the config name and resets url,
 * credentials and user id; JsonImport then overlays url, credentials and flags, while the debug
 * import overlays url, credentials and the user id. Export writes only the url.
 */
using System;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ExternalConfigSystem;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.Platforms.V1;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.WebServices.V1
{

	public class ConfigLogin : ConfigBase
	{
		public const string CONFIG_NAME = "Login";
		public const string CONFIG_URL_DEFAULT = "";

		private const string JSON_KEY_URL = "url";
		private const string JSON_KEY_USERNAME = "username";
		private const string JSON_KEY_PASSWORD = "password";
		private const string JSON_KEY_USER_ID = "user_id";
		private const string JSON_KEY_MANUAL_LOGIN = "manualLogin";
		private const string JSON_KEY_MANUAL_INIT = "manualInit";

		private string m_url;
		private string m_username;
		private string m_password;
		private int m_userId;
		/// <summary>
		/// Both manual flags start true, and Initialize does not reset them.
		/// </summary>
		private bool m_manuaLogin = true;
		private bool m_manualInit = true;
		private string m_platform;

		public ConfigLogin() : base()
		{
		}

		public string url
		{
			get
			{
				return this.m_url;
			}
			
			set
			{
				this.m_url = value;
			}
		}

		public string username
		{
			get
			{
				return this.m_username;
			}
			
			set
			{
				this.m_username = value;
			}
		}

		public string password
		{
			get
			{
				return this.m_password;
			}
			
			set
			{
				this.m_password = value;
			}
		}

		public int userId
		{
			get
			{
				return this.m_userId;
			}
			
			set
			{
				this.m_userId = value;
			}
		}

		public bool manualLogin
		{
			get
			{
				return this.m_manuaLogin;
			}

			set
			{
				this.m_manuaLogin = value;
			}
		}

		/// <summary>
		/// Only this class can set the flag, and in this class that happens only in JsonImport.
		/// </summary>
		public bool manualInit
		{
			get
			{
				return this.m_manualInit;
			}

			private set
			{
				this.m_manualInit = value;
			}
		}

		public string platform
		{
			get
			{
				return this.m_platform;
			}

			set
			{
				this.m_platform = value;
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			
			this.name = CONFIG_NAME;		
			this.m_url = string.Empty;			
			this.m_username =  string.Empty;
			this.m_password = string.Empty;
			// -1 marks a user id that has not been set; JsonImport leaves it alone, so only the
			// debug import or the public setter changes it.
			this.m_userId = -1;
		}
		
		public override void JsonExportWork(LitJson.JsonData aJsonData)
		{
			base.JsonExportWork(aJsonData);
			// Only the url is written back; credentials, user id, flags and platform are not
			// exported.
			aJsonData[JSON_KEY_URL] = this.m_url;
		}

		public override void JsonImport(LitJson.JsonData aJsonData)
		{			
			base.JsonImport(aJsonData);

			this.m_url = JsonDataUtil.StringGet(aJsonData, JSON_KEY_URL, this.m_url);
			this.m_username = JsonDataUtil.StringGet(aJsonData, JSON_KEY_USERNAME, this.m_username);
			this.m_password = JsonDataUtil.StringGet(aJsonData, JSON_KEY_PASSWORD, this.m_password);
			// The flag becomes true only when the fetched string is exactly "true". The current
			// value is lowercased before it is passed as fallback, so a true flag yields "true"
			// and compares equal.
			this.m_manuaLogin = JsonDataUtil.StringGet(aJsonData, JSON_KEY_MANUAL_LOGIN, this.m_manuaLogin.ToString().ToLower()) == "true" ? true : false; ;
			this.m_manualInit = JsonDataUtil.StringGet(aJsonData, JSON_KEY_MANUAL_INIT, this.m_manualInit.ToString().ToLower()) == "true" ? true : false; ;
			//userId is set manually, we dont want it to override the RAM value
		}

		public override void JsonImportDebugOnly(LitJson.JsonData aJsonData)
		{			
			base.JsonImportDebugOnly(aJsonData);

			this.m_url = JsonDataUtil.StringGet(aJsonData, JSON_KEY_URL, this.m_url);
			this.m_username = JsonDataUtil.StringGet(aJsonData, JSON_KEY_USERNAME, this.m_username);
			this.m_password = JsonDataUtil.StringGet(aJsonData, JSON_KEY_PASSWORD, this.m_password);			
			this.m_userId = JsonDataUtil.IntGet(aJsonData, JSON_KEY_USER_ID, this.m_userId);
		}
	}
}
