/*
 * Builds analytics payloads for page views, custom events and link clicks, and stamps each with
 * connection status, a Unix-seconds time and a fixed app name. Each payload is handed to a
 * coroutine on TransitionManager's shared instance, since these static methods have no component
 * of their own to run on. The coroutine waits for the end of the frame plus a random 0 to 1 second
 * before logging to the AnalyticsReceiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using CYDAVIK.Analytics.V1;

namespace BribeRex.Utility.V1
{
	public class AnalyticsUtilities : MonoBehaviour
	{

		/// <summary>
		/// Null arguments are stored as null values; all nine keys are distinct, so Add never
		/// throws here.
		/// </summary>
		public static void AnalyticsPageEvent(string url, string area, string page_wall, string page_category, string page_section, string page_detail)
		{

			Dictionary<string, string> analytics = new Dictionary<string, string>();
			analytics.Add("url", url);
			analytics.Add("area", area);
			analytics.Add("page_wall", page_wall);
			analytics.Add("page_category", page_category);
			analytics.Add("page_section", page_section);
			analytics.Add("page_detail", page_detail);

			analytics.Add("Connection_status", GetConnectionStatus());
			analytics.Add("Server_time", GetServerTimeString());
			analytics.Add("App_name", "music video app");

			// Scheduling needs TransitionManager.sharedInstance to exist and be active, since a
			// coroutine runs on a live MonoBehaviour.
			TransitionManager.sharedInstance.StartCoroutine(SendAnalyticsPageEvent(analytics));
		}

		public static System.Collections.IEnumerator SendAnalyticsPageEvent(Dictionary<string, string> analytics)
		{
			yield return new WaitForEndOfFrame();

			// Send the TrackerCookie with a delay of around 0 - 1 seconds to prevent from session transfer call at once.
			float randomDelay = UnityEngine.Random.Range(0f, 1f);
			// Random.Range with floats includes both ends, so the wait is 0 to 1 second inclusive.
			yield return new WaitForSeconds(randomDelay);

			AnalyticsReceiver.instance.LogEvent(new AnalyticsBasicPayload(analytics, AnalyticsEventTypeEnum.VIEW));
		}

		/// <summary>
		/// A caller-supplied dictionary is changed in place; if it already holds Connection_status,
		/// Server_time or App_name, Add throws ArgumentException before anything is scheduled.
		/// </summary>
		public static void AnalyticsCustomEvent(string eventName, Dictionary<string, string> kvp = null)
		{
			if (kvp == null) {
				kvp = new Dictionary<string, string>();
			}

			kvp.Add("Connection_status", GetConnectionStatus());
			kvp.Add("Server_time", GetServerTimeString());
			kvp.Add("App_name", "music video app");

			TransitionManager.sharedInstance.StartCoroutine(SendAnalyticsCustomEvent(kvp, eventName));
		}

		public static System.Collections.IEnumerator SendAnalyticsCustomEvent(Dictionary<string, string> kvp, string eventName)
		{
			yield return new WaitForEndOfFrame();

			// Send the TrackerCookie with a delay of around 0 - 1 seconds to prevent from session transfer call at once.
			float randomDelay = UnityEngine.Random.Range(0f, 1f);
			yield return new WaitForSeconds(randomDelay);

			AnalyticsReceiver.instance.LogEvent(new AnalyticsCustomPayload(kvp, eventName));
		}

		public static void AnalyticsLinkEvent(string eventName)
		{
			Dictionary<string, string> analytics = new Dictionary<string, string>();
			// Link clicks carry a fixed event marker plus the link name under linkName, and are
			// logged as CLICK rather than VIEW.
			analytics.Add("event", "@linkClick");
			analytics.Add("linkName", eventName);

			analytics.Add("Connection_status", GetConnectionStatus());
			analytics.Add("Server_time", GetServerTimeString());
			analytics.Add("App_name", "music video app");

			TransitionManager.sharedInstance.StartCoroutine(SendAnalyticsLinkEvent(analytics));
		}

		public static System.Collections.IEnumerator SendAnalyticsLinkEvent(Dictionary<string, string> analytics)
		{
			yield return new WaitForEndOfFrame();

			// Send the TrackerCookie with a delay of around 0 - 1 seconds to prevent from session transfer call at once.
			float randomDelay = UnityEngine.Random.Range(0f, 1f);
			yield return new WaitForSeconds(randomDelay);

			AnalyticsReceiver.instance.LogEvent(new AnalyticsBasicPayload(analytics, AnalyticsEventTypeEnum.CLICK));
		}

		//	----------------------------------------------------
		//	UTILITY
		//	----------------------------------------------------

		public static string GetTimeHash()
		{
			// Time.time is seconds since startup, so the hash follows game time, not the wall
			// clock; equal times give equal hashes.
			string timestampHash = Time.time.ToString();
			
			byte[] contentBytes = Encoding.UTF8.GetBytes(timestampHash);

			SHA512 SHA512_CSP = SHA512.Create();
			byte[] hash = SHA512_CSP.ComputeHash(contentBytes);
			
			// BitConverter gives uppercase hex pairs joined by dashes, such as "0A-1B-...";
			// removing dashes and lowercasing leaves 128 hex characters, of which the first 10 are
			// kept.
			timestampHash = BitConverter.ToString(hash);
			timestampHash = timestampHash.Replace("-", "").ToLower();
			timestampHash = timestampHash.Substring(0,10);

			return timestampHash;
		}

		public static string GetServerTimeString(){
			//Epoch
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Whole seconds since 1970 UTC taken from the device clock, truncated toward zero; the
			// Int32 cast holds only while the count stays at or below 2147483647.
			Int32 unixTimestamp = (Int32)(DateTime.UtcNow.Subtract(epoch)).TotalSeconds;
			return unixTimestamp.ToString();
		}

		public static string GetVideoCategoryString(int category)
		{
			string analyticsCategory = string.Empty;

			// Values outside 0 to 3 match no case and return an empty string.
			switch( category ){
				case 0:
					analyticsCategory = "az letter songs";
					break;
				case 1:
					analyticsCategory = "classic songs";
					break;
				case 2:
					analyticsCategory = "original songs";
					break;
				case 3:
					analyticsCategory = "favorite songs";
					break;
			}
			return analyticsCategory;
		}

		public static string GetConnectionStatus()
		{
			//parse the connection status
			string connection_status = string.Empty;
			string cellularState = "cellular";
			string wifiState = "wifi";
			string offlineState = "offline";
			string onlineState = "online";

			// LAN reachability is reported as wifi; any other state, including NotReachable, maps
			// to offline.
			switch( UnityEngine.Application.internetReachability ){
				case NetworkReachability.ReachableViaLocalAreaNetwork:
					connection_status = onlineState + "::" + wifiState; //"online::wifi";
					break;
				case NetworkReachability.ReachableViaCarrierDataNetwork:
					connection_status = onlineState + "::" + cellularState; //"online::cellular";
					break;
				default:
					connection_status = offlineState; //"offline";
					break;
			}
			return connection_status; //allowed values are offline, online::wifi, and online::cellular
		}
	}// class
}// namespace
