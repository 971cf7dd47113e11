/*
 * Data shapes for a web-service reply that describes a group of activities. The response wraps a
 * payload that holds the group's id and name, its activity ids, and per-activity details keyed by
 * string. Newtonsoft maps each JSON key through JsonProperty. The payload field uses a converter
 * that accepts either an object or an empty array.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CYDAVIK.Classroom.V1
{
    [Serializable]
    public class ActivityGroupInfoPayload : Payload
    {
        [JsonProperty("id")]
        public string m_pageId;

        [JsonProperty("name")]
        public string m_pageName;

        //this may be empty (the array), even if the payload exists.
        [JsonProperty("activity_ids")]
        public int[] m_acitvityIds;

        //this may be empty (the array), even if the payload exists.
        [JsonProperty("activity_info")]
        public Dictionary<string, ActivityGroupInfo> m_activityInfo;
    }

    [Serializable]
    public class ActivityGroupInfo
    {
        public Action<int> receivedPlayCount;

        [JsonProperty("id")]
        public int m_id;

        [JsonProperty("type")]
        public string m_type;

        [JsonProperty("name")]
        public string m_activityName;

        [JsonProperty("url")]
        public string m_url;

        [JsonProperty("icon")]
        public string m_iconUrl;

        [JsonProperty("icontext")]
        public string m_iconLabel;

        [JsonProperty("description")]
        public string m_description;

        /// <summary>
        /// Kept as an int, so the JSON value is read as a number rather than a boolean.
        /// </summary>
        [JsonProperty("flash_only")]
        public int m_flashOnly;

        [JsonProperty("sound")]
        public string m_soundUrl;

        /// <summary>
        /// Starts at -1 until a count is stored. With no JsonProperty, it is not tied to any of the
        /// reply's named keys.
        /// </summary>
        public int m_playCount = -1;
    }

    [Serializable]
    public class ActivityGroupApiResponse : CYDAVIKWebServicesResponse<ActivityGroupInfoPayload>
    {
        [JsonProperty("success")]
        public bool m_success;

        //this may be empty (the array), even if the payload exists.
        [JsonProperty("payload")]
        [JsonConverter(typeof(ObjectOrEmptyArrayConverter<ActivityGroupInfoPayload>))]
        public ActivityGroupInfoPayload m_payload;
    }
}
