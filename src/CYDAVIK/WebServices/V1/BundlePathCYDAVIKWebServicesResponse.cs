/*
 * Generic response that adds nothing to its base; T must derive from Payload.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
    public class BundlePathCYDAVIKWebServicesResponse<T> : CYDAVIKWebServicesResponse<T> where T:Payload
    {
    }
}
