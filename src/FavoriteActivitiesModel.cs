/*
 * Payload shape for a member's favorite activities, mapped from the JSON keys member_id and
 * favorite_activities by Newtonsoft.Json attributes.
 */
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;

public class FavoriteActivitiesModel : Payload
{
#pragma warning disable
    [JsonProperty("member_id")]
    public string memberId;

    [JsonProperty("favorite_activities")]
    public List<string> favoriteActivities;
#pragma warning restore
}
