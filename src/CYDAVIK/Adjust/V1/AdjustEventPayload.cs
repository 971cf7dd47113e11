/*
 * An Adjust event the web page asks for: the event's token and its custom parameters.
 */
using System.Collections.Generic;

namespace CYDAVIK.Adjust.V1
{
    public class AdjustEventPayload
    {
        public string token;
        public Dictionary<string, string> customParameters;
    }
}
