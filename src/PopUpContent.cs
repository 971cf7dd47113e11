using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/*
 Custom Event and Buttons POCO class
*/
public class PopUpContent
{
    //custom events 
    [JsonProperty("customEvents")]
    public CustomEvent m_customEvent;

    [JsonProperty("buttons")]
    public Dictionary<string,string> m_buttons = new Dictionary<string, string>();

    //layout data struct
    [JsonProperty("view")]
    public Dictionary<string, string> m_view = new Dictionary<string, string>();
}

public class CustomEvent
{
    [JsonProperty("Appears")]
    public string m_appearEvent;
}
