/*
 * Sent by WebServicesWrapper when the resource enumerate reply has arrived: the payload (endpoints,
 * domains, kill switch, tracker cookie) and the layout map of JSON strings (GOTO_KEY_MAPS, ...).
 */
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.ResourceEnumerate
{
    public class ResourceEnumerateSC : SynapseCommand
    {
        public ResourceEnumerateDataPayload resourceData;
        public Dictionary<string, object> resourceLayout;

        public ResourceEnumerateSC(ResourceEnumerateDataPayload data, Dictionary<string, object> layout)
        {
            resourceData = data;
            resourceLayout = layout;
        }
    }
}
