using System.Collections.Generic;
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.DalneTia.Models.UserDataPayload
{
    public class UserDataModel : Payload
    {
        /// <summary>
        /// Can be null if the active master account is the current user
        /// If the client sends the master account and the current user account this will be set to the current user account
        /// </summary>
        [JsonProperty("master_account_account_type_group")]
        public string m_masterAccountType;

        /// <summary>
        /// Can be null if the active master account is the current user
        /// If the client sends the master account and the current user account this will be set to the current user account
        /// </summary>
        [JsonProperty("master_account_member_id")]
        public string m_masterID;

        [JsonProperty("id")]
        public string m_userID;

        [JsonProperty("token")]
        public string m_token;

        [JsonProperty("popup")]
        public string m_popup;

        [JsonProperty("content_hash")]
        public string m_contentHash;

        [JsonProperty("go_to")]
        public string m_goTo;

        [JsonProperty("subscription_info")]
        public SubscriptionInfo m_subscription;

        [JsonProperty("user_info")]
        public AccountData m_userInfo;

        [JsonProperty("cookies")]
        public List<Cookie> m_cookies;

        /// <summary>
        /// The child profiles of the family account, the signed-in one among them
        /// </summary>
        [JsonProperty("users")]
        public List<AccountData> m_users;

        public string GetGoTo()
        {
            var goto_key = m_goTo;
            if (WebServicesWrapper.instance.IsLibraryAccount() && goto_key != "LOCATION_LIBRARY_HOME")
            {
                UnityEngine.Debug.LogWarning("We are in a LibraryAccount and also not at the Landing page");
                goto_key = "LOCATION_STUDENT_HOME";
            }
            
            return goto_key;
        }
    }
}
