/*
 * Adds no members; it gives CYDAVIKWebServicesResponse<T> a distinct type, with T still limited to
 * Payload.
 */
using UnityEngine;
using Newtonsoft.Json;
using Payloads = CYDAVIK.WebServices.V1;

namespace CYDAVIK.WebServices.V1
{
    public class ResourceEnumerateCYDAVIKWebServicesResponse<T> : CYDAVIKWebServicesResponse<T>
        where T : Payload
    {
    }
}
