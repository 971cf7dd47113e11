/*
 * What a web-services controller offers its callers: starting up, and posting form fields to a URL
 * whose JSON reply is read as T.
 */
using System;
using System.Collections.Generic;

namespace CYDAVIK.WebServices.V1
{
    public interface IWebServicesConsumer
    {
        void Initialize();
        void SendRequest<T>(string uri, Dictionary<string, string> jsonParams, Action<T> callback, Action onFailure, Action onTimeout) where T : WebServicesResponse;
    }
}
