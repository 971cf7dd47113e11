/*
 * JSON model of a user's subscription. Product id and timestamp are nullable ints, so an absent or
 * null value stays null instead of becoming zero; the two flags default to false.
 */
using Newtonsoft.Json;

namespace CYDAVIK.DalneTia.Models.UserDataPayload
{
    public class SubscriptionInfo
    {
        [JsonProperty("product_id")]
        public int? m_productID;

        [JsonProperty("subscription_type")]
        public string m_subscriptionType;

        [JsonProperty("subscription_timestamp")]
        public int? m_subscriptionTimestamp;

        [JsonProperty("is_subscribed")]
        public bool m_isSubscribed;

        [JsonProperty("assessment_center_access")]
        public bool m_assessmentAccess;
    }
}
