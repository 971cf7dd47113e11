/*
 * Web service reply for analytics calls, carrying the JSON success flag.
 */
using UnityEngine;
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Analytics.V1
{
  public class AnalyticsResponse : WebServicesResponse
  {
    [JsonProperty("success")]
    public bool success;
    
  }
}
