/*
 * JSON models for detailed animal information. GetAnimalInfoPayload maps animal names to
 * AnimalInfo records, each with media paths, facts, a section and related activities grouped by
 * category. Related activities reuse ActivityGroupInfo, keyed by string within each category. A
 * converter lets an empty array stand in for the related-activities object.
 */
using System.Collections.Generic;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.Classroom.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class AnimalInfo
{
    [JsonProperty("name")]
    public string m_name;

    [JsonProperty("mobile_movie_path")]
    public string m_moviePath;

    [JsonProperty("sound_path")]
    public string m_soundPath;

    [JsonProperty("sound_paths")]
    public string[] m_soundList;

    [JsonProperty("facts")]
    public Fact[] m_facts;

    /// <summary>
    /// MWSDataCache.GetAnimalEnumerate compares this against "farm" and "zoo" to split animals into
    /// the two lists.
    /// </summary>
    [JsonProperty("section")]
    public string m_section;

    [JsonProperty("related_activities")]
    [JsonConverter(typeof(ObjectOrEmptyArrayConverter<RelatedActivities>))]
    public RelatedActivities m_activities;
}

public class RelatedActivities
{
    [JsonProperty("art")]
    public Dictionary<string, ActivityGroupInfo> m_artActivities;

    [JsonProperty("books")]
    public Dictionary<string, ActivityGroupInfo> m_bookActivities;

    [JsonProperty("games")]
    public Dictionary<string, ActivityGroupInfo> m_gameActivities;

    [JsonProperty("puzzles")]
    public Dictionary<string, ActivityGroupInfo> m_puzzleActivities;

    [JsonProperty("music")]
    public Dictionary<string, ActivityGroupInfo> m_musicActivities;
}


public class Fact
{
    [JsonProperty("id")]
    public string m_id;

    [JsonProperty("text")]
    public string m_text;

    [JsonProperty("sound_path")]
    public string m_soundPath;

    /// <summary>
    /// With no parameterless constructor, Newtonsoft builds facts through this one, matching id and
    /// text by name, and then fills sound_path.
    /// </summary>
    public Fact(string id, string text)
    {
        m_id = id;
        m_text = text;
    }
}

namespace CYDAVIK.WebServices.V1
{
    public class GetAnimalInfoPayload
    {
        [JsonProperty("animal_info")]
        public Dictionary<string, AnimalInfo> m_assets = new Dictionary<string, AnimalInfo>();
    }
}
