/*
 * Routes a deep link: when its scheme is handled, the message is pushed and inCallback receives
 * true; otherwise the link goes to the parent-gate callback and inCallback is never called.
 */
using UnityEngine;
using System;
using CYDAVIK.Deeplink.V1;

public static class LinkoutController 
{
    public static void SendDeepLinkMessageWithParentGate(string deepLink, Action<string> openParentGateForMarketPage, DeeplinkMessage message = null, Action<bool> inCallback = null)
    {
        if (DeepLinkMessenger.IsUrlSchemeHandled(deepLink))
        {
            DeepLinkMessenger.SerializeAndPushMessage(deepLink, message);

            if (inCallback != null)
            {
                inCallback(true);
            }
        }
        else
        {
            if (openParentGateForMarketPage != null)
            {
                openParentGateForMarketPage(deepLink);
            }
        }
    }
}
