using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using Fabric.Crashlytics;
using BribeRex.Utility.V1;
using BestHTTP;
using Newtonsoft.Json;
using CYDAVIK.Analytics.V1;

namespace BribeRex.Helpers.V1
{
	/// <summary>
	/// Records all user actions related to incrementing or decrementing the
	/// users' video tickets. Cache these events, and report them to the
	/// Helium process_events API.
	/// </summary>
	public class ActivityEventManager : MonoBehaviour
	{
		protected const string CacheFilename = "ActivityEventManagerCache";
		protected const int MaximumBatchCount = 10;
		protected const float RetryDelaySeconds = 0.5f;

		/// <summary>
		/// Various event types are recorded in the cached list and reported to
		/// Helium. The value of the each enum is used as an index into the
		/// corresponding value in the EventTypeTag array. If you change the
		/// number or order of the elements in this enum, you must also modify
		/// the EventTypeTag array to match.
		/// </summary>
		public enum EventType
		{
			StartActivity,
			EndActivity,
			CancelActivity,
			AddFavorites,
			RemoveFavorites,
			Invalid
		}

		/// <summary>
		/// Each element of the EventTypeTag array serves as the
		/// submission data value for the corresponding enum in the EventType
		/// enum. If you change the number or order of the elements in this
		/// array, you must also modify the EventType enum to match.
		/// </summary>
		public static readonly string[] EventTypeTag =
		{
			"start_activity",
			"end_activity",
			"cancel_activity",
			"add_favorites",
			"delete_favorites"
		};

		/// <summary>
		/// EventData stores the attributes of the submitted events. The format
		/// of the JSON contained in the arguments member is defined by Helium
		/// and a description of each property is detailed in the ticketing
		/// portion of the API wiki.
		/// </summary>
		[Serializable]
		public class EventData
		{
			/// <summary>
			/// Type of event that was recorded.
			/// </summary>
			public EventType m_eventType;

			/// <summary>
			/// game_id
			/// </summary>
			public string m_gameId;

			/// <summary>
			/// activity_id
			/// </summary>
			public string[] m_activityId;

			/// <summary>
			/// master_id
			/// </summary>
			public string m_masterId;

			/// <summary>
			/// member_id
			/// </summary>
			public string m_memberId;

			/// <summary>
			/// tracking cookie
			/// </summary>
			public string m_trackingCookie;

			/// <summary>
			/// Status of Internet connection at the time of report.
			/// </summary>
			public bool m_online;

			/// <summary>
			/// Time of event during the play session.
			/// </summary>
			public long m_timestamp;

			/// <summary>
			/// Id of this event unique to the client.
			/// </summary>
			public int m_localId;

			/// <summary>
			/// Any points previously granted to this member, if any.
			/// </summary>
			public int m_points;

			/// <summary>
			/// Transmission id of this event if any.
			/// </summary>
			public int m_transimissionId;

		}

		public class PendingFavorites : Dictionary<string, int>
		{
			new public int this [string key]
			{
				get
				{
					if (!ContainsKey(key)) {
						return 0;
					}
					return base[key];
				}
				set
				{
					if (!ContainsKey(key)) {
						Add(key, 0);
					}
					base[key] = value;
				}
			}
		}

		public class ProcessEventsModel : CYDAVIK.WebServices.V1.Payload
		{
			/// <summary>
			/// Current total of each game the member has in their account.
			/// </summary>
			[JsonProperty("updated_ticket_count")]
			public Dictionary<string, int> m_ticketCounts;
		}

		/// <summary>
		/// Deserialization class for the response of process_events.
		/// </summary>
		public class ProcessEventsResponse : CYDAVIK.WebServices.V1.CYDAVIKWebServicesResponse<ProcessEventsModel>
		{

			/// <summary>
			/// Contains the properties returned by the API. This property can be either
			/// an empty array or a ProcessEventsModel. Any time you recieve an empty
			/// array for this property, we transmitted an event with an invalid/expired
			/// session or other exception.
			/// </summary>
			[JsonConverter(typeof(Newtonsoft.Json.Converters.ObjectOrEmptyArrayConverter<ProcessEventsModel>))]
			[JsonProperty("payload")]
			public ProcessEventsModel m_payload;
		}

		/// <summary>
		/// Singleton for this class.
		/// </summary>
		protected static ActivityEventManager m_instance;
		public static ActivityEventManager instance
		{
			get { return m_instance; }
		}

		/// <summary>
		/// List of recorded events.
		/// </summary>
		protected List<EventData> m_events = new List<EventData>();

		/// <summary>
		/// Current id of active transmission.
		/// </summary>
		protected int m_activeTransmissionId;

		/// <summary>
		/// Counter for events to give them a unique local id.
		/// </summary>
		protected int m_eventLocalIdCounter = 1;

		/// <summary>
		/// Counter for generating transmission ids.
		/// </summary>
		protected int m_transmissionIdCounter = 1;

		/// <summary>
		/// True of we're actively sending events to the server, false otherwise.
		/// </summary>
		protected bool m_transmissionInProgress;

		/// <summary>
		/// True if the current cache has been modified, false otherwise.
		/// </summary>
		protected bool m_dirty;

		protected string m_currentGameId;

		/// <summary>
		/// Coroutine holder for repeated report operations.
		/// </summary>
		protected Coroutine m_reporterCoroutine;

		/// <summary>
		/// Stores payload from last sent payload.
		/// </summary>
		protected Dictionary<string, string> m_previousPayload;

		public string currentGameId {
			get { return m_currentGameId; }
		}

		/// <summary>
		/// Setup the singleton instance.
		/// </summary>
		protected void Awake()
		{
			if (m_instance != null) {
				throw new Exception("ActivityEventManager.Awake() has already been called.");
			}
			m_instance = this;
		}

		/// <summary>
		/// Early setup and loading of the cache.
		/// </summary>
		protected void Start()
		{
			LoadCache();
		}

		/// <summary>
		/// Write recorded events to cache on destruction.
		/// </summary>
		protected void OnDestroy()
		{
			UpdateCache();
		}

		/// <summary>
		/// Write recorded events to cache and report them to the server at the
		/// appropiate time.
		/// </summary>
		protected void LateUpdate()
		{
			if (m_dirty) {
				UpdateCache();
				ReportEvents();
			}
		}

		/// <summary>
		/// Calculates the pending changes in favorites.
		/// </summary>
		public PendingFavorites CalculatePendingFavorites(string userId)
		{
			// Calculate the pending favorites.
			PendingFavorites favorites = new PendingFavorites();
			foreach (EventData eventData in m_events) {
				if (eventData.m_memberId == userId) {
					if (eventData.m_eventType == EventType.AddFavorites) {
						foreach (string activityId in eventData.m_activityId) {
							++favorites[activityId];
						}
					} else if (eventData.m_eventType == EventType.RemoveFavorites) {
						foreach (string activityId in eventData.m_activityId) {
							--favorites[activityId];
						}
					}
				}
			}
			return favorites;
		}

		/// <summary>
		/// Calculates the pending changes in tickets.
		/// </summary>
		public int CalculatePendingTickets(string userId)
		{
			// Calculate the pending tickets.
			int tickets = 0;
			foreach (EventData eventData in m_events) {
				if (eventData.m_eventType == EventType.EndActivity && eventData.m_memberId == userId) {
					tickets += eventData.m_points;
				}
			}
			return tickets;
		}

		/// <summary>
		/// Publicly accessible method for recording user actions. Appends some
		/// extra data common to all events.
		/// </summary>
		public void RecordStartActivity(string activityId)
		{
			m_currentGameId = Guid.NewGuid().ToString();
			EventData eventData = CreateEventData();
			eventData.m_eventType = EventType.StartActivity;
			eventData.m_activityId = new string[]{ activityId };
			eventData.m_gameId = m_currentGameId;
			m_events.Add(eventData);
			m_dirty = true;
		}

		/// <summary>
		/// Publicly accessible method for recording user actions. Appends some
		/// extra data common to all events.
		/// </summary>
		public void RecordEndActivity(string activityId, int ticketsEarned)
		{
			EventData eventData = CreateEventData();
			eventData.m_eventType = EventType.EndActivity;
			eventData.m_activityId = new string[]{ activityId };
			eventData.m_points = ticketsEarned;
			eventData.m_gameId = m_currentGameId;
			m_events.Add(eventData);
			m_dirty = true;
		}

		/// <summary>
		/// Public method for recording cancel games.
		/// </summary>
		public void RecordCancelActivity(string activityId)
		{
			EventData eventData = CreateEventData();
			eventData.m_eventType = EventType.CancelActivity;
			eventData.m_activityId = new string[] {activityId};
			eventData.m_gameId = m_currentGameId;
			m_events.Add(eventData);
			m_dirty = true;
		}

		/// <summary>
		/// Publicly accessible method for recording user action.
		/// </summary>
		public void RecordAddFavorite(string activityId)
		{
			EventData eventData = CreateEventData();
			eventData.m_eventType = EventType.AddFavorites;
			eventData.m_activityId = new string[]{ activityId };
			m_events.Add(eventData);
			m_dirty = true;
		}

		/// <summary>
		/// Publicly accessible method for recording user action.
		/// </summary>
		public void RecordRemoveFavorite(string activityId)
		{
			EventData eventData = CreateEventData();
			eventData.m_eventType = EventType.RemoveFavorites;
			eventData.m_activityId = new string[]{ activityId };
			m_events.Add(eventData);
			m_dirty = true;
		}

		protected void ReportTransmissionError(ProcessEventsResponse response)
		{
			var errorCode = "none";
			try {
				errorCode = response.m_payload.m_error.m_code.ToString();
			} catch (Exception) {
				// Do nothing.
			}

			var customMessage = new StringBuilder();
			customMessage.Append("Error Code: ");
			customMessage.Append(errorCode);
			customMessage.Append(" Payload: ");
			customMessage.Append(JsonConvert.SerializeObject(m_previousPayload));
			Crashlytics.RecordCustomException("Activity Event Manager Send Failed", customMessage.ToString(), Environment.StackTrace);
		}

		/// <summary>
		/// Publicly accessible method for triggering transmisison to Helium portal.
		/// </summary>
		public void ReportEvents()
		{
			if (m_transmissionInProgress == false) {
				ReportEventsInternal();
			}
		}

		/// <summary>
		/// Report some or all recorded events to the backend for processing.
		/// </summary>
		protected void ReportEventsInternal()
		{
			if (ConstellationWebServicesWrapper.Instance.resourcePayload == null ||
				m_transmissionInProgress) {
				return;
			}

			List<EventData> reportEvents = GetUnreportedEvents(MaximumBatchCount);
			if (reportEvents.Count > 0) {
				// Flush the cache.
				UpdateCache();

				// Mark the start of transmission and mark events as being busy.
				m_transmissionInProgress = true;
				m_activeTransmissionId = m_transmissionIdCounter++;
				foreach (EventData eventData in reportEvents) {
					eventData.m_transimissionId = m_activeTransmissionId;
				}

				// Convert them to a dictionary.
				m_previousPayload = SerializeEvents(reportEvents);

				// Http Post the events.
				DebugLogEvents("Ticket Report:", reportEvents);
				ConstellationWebServicesWrapper.Instance.ApiRequestWithEndpointSafe<ProcessEventsResponse>(
					"process_event",
					m_previousPayload,
					OnProcessEventsComplete,
					OnProcessEventsError,
					OnProcessEventsError,
					2);
			}
		}

		/// <summary>
		/// Clears all recorded events and writes the empty cache right away.
		/// </summary>
		public void ResetCacheAndState()
		{
			Debug.Log("Clearing cache...");
			m_dirty = true;	// force a cache update after this call is done
			m_events.Clear();	// clear the queued up events
			UpdateCache();		// do an early cache update because we don't know how the game will exit
		}

		/// <summary>
		/// Clears status from all events having the active transmission id and
		/// removes those that have been confirmed.
		/// </summary>
		protected void EndActiveTransmission()
		{
			m_events.RemoveAll(e => e.m_transimissionId == m_activeTransmissionId);
			m_activeTransmissionId = 0;
			m_dirty = true;
			UpdateCache();
			m_transmissionInProgress = false;
		}

		/// <summary>
		/// Callback for successfully receiving a reply from the server. Since
		/// the Helium endpoints always returns a 200, we examine the JSON to
		/// determine if there's an error.
		/// </summary>
		protected void OnProcessEventsComplete(ProcessEventsResponse response)
		{
			if (response.m_success == false) {
				ReportTransmissionError(response);
				OnProcessEventsError();
				StartCoroutine(QueueReportEvents(RetryDelaySeconds));
			} else {
				if (response.m_payload != null) {
					SaveData.Synchronize(response.m_payload);
				}

				EndActiveTransmission();
				ReportEvents();
			}
		}

		/// <summary>
		/// Repeat reporting of events after a short delay.
		/// </summary>
		protected IEnumerator QueueReportEvents(float delaySeconds)
		{
			yield return new WaitForSeconds(delaySeconds);
			ReportEvents();
		}

		/// <summary>
		/// Any sort of Http failure calls this to recover from the error. We rollback
		/// the active transmission and start sending events again.
		/// </summary>
		protected void OnProcessEventsError()
		{
			// Roll back the last transmission.
			List<EventData> transactionEvents = m_events.FindAll(e => e.m_transimissionId == m_activeTransmissionId);
			foreach (EventData eventData in transactionEvents) {
				eventData.m_transimissionId = 0;
			}
			m_activeTransmissionId = 0;
			m_transmissionInProgress = false;
		}

		protected void DebugLogEvents(string message, List<EventData> events)
		{
			string ticketMessage = string.Empty;
			foreach (EventData eventData in events) {
				if (eventData.m_eventType == EventType.EndActivity) {
					ticketMessage += String.Format("Member: {0}, tickets: {1}, cid: {2}\n", eventData.m_memberId, eventData.m_points, string.Join(",", eventData.m_activityId));
				}
			}
			Debug.Log(message + "\n" + ticketMessage);
		}

		/// <summary>
		/// Retrieve a list of all events not queued for being transmitted.
		/// </summary>
		protected List<EventData> GetUnreportedEvents(int maximumCount)
		{
			List<EventData> results = new List<EventData>(m_events.Count);
			int counter = 0;
			foreach (EventData eventData in m_events) {
				if (eventData.m_transimissionId == 0) {
					results.Add(eventData);
					if (maximumCount > 0) {
						++counter;
						if (counter >= maximumCount) {
							break;
						}
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Converts an event list into a Helium parameter dictionary to post to the
		/// Helium endpoint.
		/// </summary>
		protected static Dictionary<string, string> SerializeEvents(List<EventData> events)
		{
			List<Dictionary<string, object>> eventsArray = new List<Dictionary<string, object>>();
			foreach (EventData eventData in events) {
				Dictionary<string, object> ed = new Dictionary<string, object>();
				ed.Add("event_type", EventTypeTag[(int)eventData.m_eventType]);
				ed.Add("member_id", eventData.m_memberId);
				ed.Add("master_id", eventData.m_masterId);
				ed.Add("timestamp", eventData.m_timestamp.ToString());

				Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
				if (string.IsNullOrEmpty(eventData.m_trackingCookie) == false) {
					analyticsInfo.Add("track_cookie", eventData.m_trackingCookie);
				} else {
					analyticsInfo.Add("track_cookie", AnalyticsTranslator.instance.GetTrackerCookie());
				}
				analyticsInfo.Add("app_name", AnalyticsTranslator.instance.GetAppName());
				analyticsInfo.Add("code_base", AnalyticsTranslator.instance.GetCodeBase());
				analyticsInfo.Add("connection_status", (eventData.m_online == true ? "online" : "offline"));

				ed.Add("analytics_info", analyticsInfo);

				if (eventData.m_gameId != null) {
					ed.Add("game_id", eventData.m_gameId);
				}

				if (eventData.m_eventType == EventType.EndActivity) {
					// NOTE: the API requires that this be in a string, so here comes a beautiful, yet terrifying, cast.
				    ed.Add("custom_points", string.Format("{0}", eventData.m_points));
				}

				if (eventData.m_eventType == EventType.AddFavorites) {
					ed.Add("activity_ids", eventData.m_activityId);
				} else if (eventData.m_eventType == EventType.RemoveFavorites) {
					ed.Add("activities", new Dictionary<string, object>[]{ new Dictionary<string, object>(){{"activity_id", eventData.m_activityId[0]}, {"timestamp", eventData.m_timestamp.ToString()}} });
				} else {
					ed.Add("activity_id", eventData.m_activityId[0]);
				}

				eventsArray.Add(ed);
			}

			Dictionary<string, object> topArrayWrapper = new Dictionary<string, object>();
			topArrayWrapper.Add("events", eventsArray);

			Dictionary<string, string> postParameters = new Dictionary<string, string>();
			string fullJsonDocument = JsonConvert.SerializeObject(topArrayWrapper);
			postParameters.Add("arguments", "[" + fullJsonDocument + "]");

			postParameters.Add("token", CYDAVIK.AppSession.V1.AppSessionManager.instance.GetToken());
			Debug.Log(fullJsonDocument);

			return postParameters;
		}

		/// <summary>
		/// Creates a new EventData and sets some member variables common to all events.
		/// </summary>
		protected EventData CreateEventData()
		{
			return new EventData
			{
				m_eventType = EventType.Invalid,
				m_memberId = SaveData.activeUser.id,
				m_masterId = SaveData.masterAccountId,
				m_timestamp = ConstellationSessionManager.Instance.GetOffsetTimestamp(),
				m_localId = m_eventLocalIdCounter++,
				m_online = CYDAVIK.Core.ConnectivityManager.ConnectivityManager.Instance.IsNetworkConnected(),
				m_trackingCookie = CYDAVIK.Analytics.V1.AnalyticsTranslator.instance.GetTrackerCookie()
			};
		}

		/// <summary>
		/// Load any existing cache file.
		/// </summary>
		protected bool LoadCache()
		{
			string cachePath = Path.Combine(Application.persistentDataPath, CacheFilename);
			bool returnsFlag = false;
			try {
				if (File.Exists(cachePath) == true) {
					using (StreamReader reader = new StreamReader(File.Open(cachePath, FileMode.Open))) {
						m_events = JsonConvert.DeserializeObject<List<EventData>>(reader.ReadToEnd()) ?? new List<EventData>();
						reader.Close();
					}
					// Even though we wrote downn the transmission id to the file, it's worthless
					// when we've restarted. There's no chian of custody for chech-sums across
					// restarts.
					foreach (EventData eventData in m_events) {
						eventData.m_transimissionId = 0;
					}
					returnsFlag = true;
				}
			} catch (Exception e) {
				Debug.Log(e);
			}
			return returnsFlag;
		}

		/// <summary>
		/// Save any pending events to cache.
		/// </summary>
		protected void UpdateCache()
		{
			if (m_dirty == true) {
				m_dirty = false;
				string cachePath = Path.Combine(Application.persistentDataPath, CacheFilename);
				using (StreamWriter writer = new StreamWriter(File.Create(cachePath))) {
					writer.Write(JsonConvert.SerializeObject(m_events));
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Automatically called when the application is paused.
		/// </summary>
		protected void OnApplicationPause(bool paused)
		{
			ReportEvents();
		}
	}
}
