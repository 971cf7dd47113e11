/*
 * Plain HTTP for requests that are not endpoint calls. SendRequest fires a GET (a POST when fields
 * are given) and hands the reply's text to onComplete, or the error to onFailure; both may be null.
 * GetFileContent reads a small file, such as the bundle index, synchronously and returns its text,
 * or null when it cannot be read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;

namespace CYDAVIK.WebServices.V1.Network
{
    public class NetworkWrapper : MonoBehaviour
    {
        public static NetworkWrapper instance { get; private set; }

        private void Awake()
        {
            instance = this;
        }

        public void SendRequest(string url, Dictionary<string, string> fields, Action<string> onComplete, Action<string> onFailure)
        {
            StartCoroutine(Send(url, fields, onComplete, onFailure));
        }

        private IEnumerator Send(string url, Dictionary<string, string> fields, Action<string> onComplete, Action<string> onFailure)
        {
            WWW www;
            if (fields != null && fields.Count > 0)
            {
                WWWForm form = new WWWForm();
                foreach (KeyValuePair<string, string> field in fields)
                {
                    form.AddField(field.Key, field.Value);
                }
                www = new WWW(url, form);
            }
            else
            {
                www = new WWW(url);
            }
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (onComplete != null)
                {
                    onComplete(www.text);
                }
            }
            else
            {
                Debug.LogWarning("NetworkWrapper: " + url + " failed: " + www.error);
                if (onFailure != null)
                {
                    onFailure(www.error);
                }
            }
        }

        public string GetFileContent(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("NetworkWrapper: could not read " + url + ": " + e.Message);
                return null;
            }
        }
    }
}
