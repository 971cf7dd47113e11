/*
 * Sends POST requests through BestHTTP and turns each outcome into one of three caller actions: a
 * typed success callback, onFailure or onTimeout. Headers staged with SetHeadersForRequest are
 * attached to the next request built by SendRequest or SendRequestWithBinaryData and then dropped.
 * Each request's completion handler sorts by request state and passes finished requests to
 * CompleteResponse, which deserializes the body into the requested type with Json.NET. Awake must
 * run before any send, because it creates the header map.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
	/**
	* @class BaseWebServicesController
	*
	* @brief Base abstract class that all the web services controller will use to make requests to the web services server.
	*/
	[Serializable]
	public abstract class BaseWebServicesController : MonoBehaviour, IWebServicesConsumer 
	{		 		
		/// <summary>
		/// Headers waiting for the next request; replaced by SetHeadersForRequest and emptied after
		/// one use.
		/// </summary>
		private Dictionary<string, string> m_headers;

		public virtual void Awake()
		{
			this.m_headers = new Dictionary<string, string>();
		}

		/// <summary>
		/// Copies the given map, so later changes by the caller do not reach the pending headers;
		/// null keeps the current pending headers.
		/// </summary>
		public void SetHeadersForRequest(Dictionary<string, string> headers) 
		{
			if (headers != null)
			{
				this.m_headers = new Dictionary<string, string>(headers);
			}
		}

		private void SetHeaders(ref HTTPRequest request)
		{
			if (m_headers.Count > 0)
			{
				foreach(KeyValuePair<string, string> kvp in m_headers)
				{
					request.AddHeader(kvp.Key, kvp.Value);
				}

				// Clearing here makes staged headers one-shot: a later request sent without a new
				// SetHeadersForRequest call goes out without them.
				m_headers.Clear();
			}
		}		
		
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Parameters go as form fields on a POST request. An empty or null uri logs an error and
		/// returns without calling any of the three actions.
		/// </summary>
		public virtual void SendRequest<T>(string uri, Dictionary<string, string> jsonParams, Action<T> callback, Action onFailure, Action onTimeout) where T : WebServicesResponse
		{
			if (!string.IsNullOrEmpty(uri))
			{
				HTTPRequest request = MakeHTTPRequest(uri, callback, onFailure, onTimeout);
				SetHeaders(ref request);

				if (jsonParams != null && jsonParams.Count > 0)
				{
					foreach (KeyValuePair<string, string> kvp in jsonParams)
					{
						request.AddField(kvp.Key, kvp.Value);
					}
				}
				
				request.Send();
	        }
	        else
	        {
				Debug.LogErrorFormat("URL is invalid! URL: {0}", uri);
	        }
		}

		public virtual void SendRequestWithBinaryData<T>(string uri, string fieldNameBinaryData, string fileNameBinaryData, byte[] contentBinaryData, Dictionary<string, string> jsonParams, Action<T> callback, Action onFailure, Action onTimeout) where T : WebServicesResponse
		{
			if (!string.IsNullOrEmpty(uri))
			{
				HTTPRequest request = MakeHTTPRequest(uri, callback, onFailure, onTimeout);	
				SetHeaders(ref request);

				// The binary part is added before the form fields, with field and file names
				// passed through unchanged.
				request.AddBinaryData(fieldNameBinaryData, contentBinaryData, fileNameBinaryData);

				if (jsonParams != null && jsonParams.Count > 0)
				{
					foreach (KeyValuePair<string, string> kvp in jsonParams)
					{
						request.AddField(kvp.Key, kvp.Value);
					}
				}
				
				request.Send();
			}
			else
			{
				Debug.LogErrorFormat("URL is invalid! URL: {0}", uri);
			}
		}

		/// <summary>
		/// Only builds the request; the handler runs when BestHTTP ends it. Each outcome calls at
		/// most one action, and a null action is skipped. A malformed non-empty url makes the Uri
		/// constructor throw here.
		/// </summary>
		private static HTTPRequest MakeHTTPRequest<T>(string url, Action<T> callback, Action onFailure, Action onTimeout) where T : WebServicesResponse
		{
			HTTPRequest httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Post, delegate(HTTPRequest request, HTTPResponse response)
				{
					if (request != null)
					{
						switch(request.State)
						{
							case HTTPRequestStates.ConnectionTimedOut:
							case HTTPRequestStates.TimedOut:
							if (onTimeout != null)
							{
								onTimeout();
							}
							break;
							case HTTPRequestStates.Error:
							if (onFailure != null)
							{
								onFailure();
							}
							break;
							case HTTPRequestStates.Finished:
							CompleteResponse(response, callback, onFailure);
							break;
							// Any other end state, such as an aborted request, counts as a
							// failure, not a timeout.
							default:
							if (onFailure != null)
							{
								onFailure();
							}
							break;
						}
					}
				});

			return httpRequest;
		}

		/// <summary>
		/// A non-success status logs the code and calls onFailure. On success with a null callback
		/// nothing happens and the body is not parsed.
		/// </summary>
		private static void CompleteResponse<T>(HTTPResponse response, Action<T> callback, Action onFailure) where T : WebServicesResponse
		{			
			if (response.IsSuccess)
			{
				if (callback != null)
				{
					// The try covers both the parse and the callback, so an exception thrown
					// inside the caller's callback is also logged and followed by onFailure.
					try
					{
						//response.DataAsText: (contains the reponse we are looking for)
						T webservicesResponse = JsonConvert.DeserializeObject<T>(response.DataAsText);
						callback(webservicesResponse);
					}
					catch(Exception e)
					{
						Debug.LogErrorFormat("Could not fire callback. uri:  {0} Reason: {1}\n{2}", response.baseRequest.Uri, e.Message, e.StackTrace);
						Debug.Log("Data: " + response.DataAsText);
						if (onFailure != null)
						{
							onFailure();
						}
					}
				}
			}
			else
			{
				Debug.LogErrorFormat("Response was invalid! StatusCode: {0} Message: {1} uri: {2}", response.StatusCode, response.Message, response.baseRequest.Uri);
				if (onFailure != null)
				{
					onFailure();
				}
			}
		}
	}
}
