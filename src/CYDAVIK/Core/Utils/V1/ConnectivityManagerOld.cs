/*
 * Checks connectivity in two steps. It first requests TEST_URL to confirm internet access, then
 * requests the given URL, or DALNETIA_URL when none is given. It then calls the success callback,
 * or the error callback with a message naming what failed. Checks arrive either as direct calls or
 * as CheckConnectivitySC commands through HandleSC.
 */
using UnityEngine;
using System.Collections;

using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.Core.Utils.V1
{
	public class ConnectivityManagerOld : MonoBehaviour, ISynapseListener<CheckConnectivitySC>
	{

		protected static readonly string DALNETIA_URL= "http://app-server.example";
		protected static readonly string TEST_URL = "http://google.com";

		private static ConnectivityManagerOld m_instance;
		/// <summary>
		/// Set in Awake, so it is null until a ConnectivityManagerOld has awoken, and a later one
		/// replaces it.
		/// </summary>
		public static ConnectivityManagerOld instance
		{
			get{ return m_instance;}
		}

		void Awake()
		{
			m_instance = this;
		}

		public void HandleSC (CheckConnectivitySC command)
		{
				CheckConnection(command.m_success, command.m_fail, command.m_url);
		}

		/// <summary>
		/// Both callbacks are invoked without a null check, so callers must pass non-null
		/// delegates.
		/// </summary>
		public void CheckConnection(System.Action SuccessCallback, System.Action<string>ErrorCallback, string url=""){
			StartCoroutine(CheckURLConnection(TEST_URL, (bool m_connnectSuccess) =>
   			{
				if (m_connnectSuccess)
				{
					bool urlNull = false;
					// Remembers that the default was used, so the error text names the application
					// server rather than the given URL.
					if(string.IsNullOrEmpty(url)){
						urlNull=true;
						url = DALNETIA_URL;
					}

					StartCoroutine(CheckURLConnection(url, (bool m_serverSuccess) =>
					                                                {

						if (m_serverSuccess){
							SuccessCallback.Invoke();
						}
						else {
							if(urlNull){
								ErrorCallback.Invoke("Unable to reach the application server. Can't connect to " + DALNETIA_URL);
							}
							else{
								ErrorCallback.Invoke("Can't connect to " + url + ". Please, certify if the url is correct");
							}

						}

					}));

				}
				else
				{
					ErrorCallback.Invoke("Internet connection not found. Can't connect to " + TEST_URL);
				}

			}));
		}

		public IEnumerator CheckURLConnection(string url, System.Action<bool> callback)
		{
			using (WWW m_www = new WWW(url))
			{

				yield return m_www;

				Debug.Log("Checking Connection");
				// A URL counts as reachable only when the request finished without an error and
				// returned at least one byte.
				var success = m_www.isDone && m_www.error == null && m_www.bytesDownloaded > 0;
				if (callback != null)
				{
					callback(success);
				}
				else
				{
					Debug.LogError("Callback cannot be null!");
				}

			}
		}
	}
}
