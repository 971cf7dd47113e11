/*
 * A message handed to a partner app with the deep link that opens it; DeepLinkMessenger serializes
 * it into the link's query.
 */
namespace CYDAVIK.Deeplink.V1
{
    public class DeeplinkMessage
    {
    }
}
