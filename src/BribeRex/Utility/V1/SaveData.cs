/*
 * What the app keeps on the device between runs, in a JSON file under persistentDataPath: the
 * family's child profiles (name, tickets, favourite videos, views per video per day) with the
 * active one, the master account id, the page the last session was sent to, and the rating
 * prompt's state. Load reads the file back and reports whether it holds a profile; without one the
 * app is in setup mode. Save writes it; every rating setter and favourite change saves at once.
 * Synchronize takes the ticket totals the backend reports after processing activity events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BribeRex.AppSession.V1;
using BribeRex.Helpers.V1;
using BribeRex.Scene.V1;
using CYDAVIK.Core.Synapse.V1;
using Newtonsoft.Json;
using UnityEngine;

namespace BribeRex.Utility.V1
{
	public static class SaveData
	{
		private const string FILE_NAME = "SaveData.json";

		public class FavoriteVideo
		{
			[JsonProperty("category")]
			public VideoContent.VideoCategory m_videoCategory;
			[JsonProperty("index")]
			public int m_videoIndex;
		}

		public class VideoViews
		{
			[JsonProperty("category")]
			public VideoContent.VideoCategory m_videoCategory;
			[JsonProperty("index")]
			public int m_videoIndex;
			[JsonProperty("date")]
			public string m_date;
			[JsonProperty("count")]
			public int m_count;
		}

		public class UserData
		{
			[JsonProperty("id")]
			public string id;
			[JsonProperty("name")]
			public string name;
			[JsonProperty("tickets")]
			public int ticketCount;
			[JsonProperty("favorites")]
			public List<FavoriteVideo> favorites = new List<FavoriteVideo>();
			[JsonProperty("views")]
			public List<VideoViews> views = new List<VideoViews>();

			private Texture2D m_profilePicture;

			/// <summary>
			/// A blank placeholder picture, made on first use.
			/// </summary>
			[JsonIgnore]
			public Texture2D profilePicture
			{
				get
				{
					if (m_profilePicture == null)
					{
						m_profilePicture = new Texture2D(64, 64) { name = name };
					}
					return m_profilePicture;
				}
			}

			public bool IsFavorite(VideoContent.VideoCategory category, int index)
			{
				return favorites.Exists(f => f.m_videoCategory == category && f.m_videoIndex == index);
			}

			public void AddFavorite(VideoContent.VideoCategory category, int index)
			{
				if (!IsFavorite(category, index))
				{
					favorites.Add(new FavoriteVideo { m_videoCategory = category, m_videoIndex = index });
				}
				Save();
			}

			public void RemoveFavorite(VideoContent.VideoCategory category, int index)
			{
				favorites.RemoveAll(f => f.m_videoCategory == category && f.m_videoIndex == index);
				Save();
			}

			/// <summary>
			/// Counts one more view of the video today and returns today's count, this one included.
			/// </summary>
			public int RecordVideoView(VideoContent.VideoCategory category, int index)
			{
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				VideoViews record = views.Find(v => v.m_videoCategory == category && v.m_videoIndex == index);
				if (record == null)
				{
					record = new VideoViews { m_videoCategory = category, m_videoIndex = index };
					views.Add(record);
				}
				if (record.m_date != today)
				{
					record.m_date = today;
					record.m_count = 0;
				}
				return ++record.m_count;
			}

			public void AddTickets(int tickets)
			{
				ticketCount += tickets;
			}
		}

		private class Contents
		{
			[JsonProperty("users")]
			public List<UserData> users = new List<UserData>();
			[JsonProperty("active_user")]
			public int activeUserIndex;
			[JsonProperty("master_account_id")]
			public string masterAccountId;
			[JsonProperty("navigation_goto")]
			public string navigationGoto;
			[JsonProperty("rating_version")]
			public string ratingVersion = string.Empty;
			[JsonProperty("rating_prompt_date")]
			public string ratingPromptLastShowDate = string.Empty;
			[JsonProperty("rating_prompt_no_thanks")]
			public bool ratingPromptNoThanks;
			[JsonProperty("rating_prompt_counter")]
			public int ratingPromptCounter;
		}

		private static Contents m_contents = new Contents();

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		public static List<UserData> allUsers
		{
			get { return m_contents.users; }
		}

		public static int activeUserIndex
		{
			get { return m_contents.activeUserIndex; }
			set { m_contents.activeUserIndex = value; }
		}

		/// <summary>
		/// Null while there is no profile.
		/// </summary>
		public static UserData activeUser
		{
			get
			{
				if (m_contents.users.Count == 0)
				{
					return null;
				}
				return m_contents.users[Mathf.Clamp(m_contents.activeUserIndex, 0, m_contents.users.Count - 1)];
			}
		}

		public static string masterAccountId
		{
			get { return m_contents.masterAccountId; }
			set { m_contents.masterAccountId = value; }
		}

		public static string navigationGoto
		{
			get { return m_contents.navigationGoto; }
			set { m_contents.navigationGoto = value; }
		}

		public static string ratingVersion { get { return m_contents.ratingVersion; } }
		public static string ratingPromptLastShowDate { get { return m_contents.ratingPromptLastShowDate; } }
		public static bool ratingPromptNoThanks { get { return m_contents.ratingPromptNoThanks; } }
		public static int ratingPromptCounter { get { return m_contents.ratingPromptCounter; } }

		/// <summary>
		/// Reads the file back; false when there is none, it cannot be read, or it holds no profile.
		/// </summary>
		public static bool Load()
		{
			m_contents = new Contents();
			if (!File.Exists(FilePath))
			{
				return false;
			}
			try
			{
				m_contents = JsonConvert.DeserializeObject<Contents>(File.ReadAllText(FilePath)) ?? new Contents();
			}
			catch (Exception e)
			{
				Debug.LogError("SaveData: could not read " + FilePath + ": " + e.Message);
				m_contents = new Contents();
			}
			return m_contents.users.Count > 0;
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(m_contents, Formatting.Indented));
		}

		/// <summary>
		/// Forgets everything and deletes the file.
		/// </summary>
		public static void Clear()
		{
			m_contents = new Contents();
			if (File.Exists(FilePath))
			{
				File.Delete(FilePath);
			}
		}

		/// <summary>
		/// The index of the profile with the id, or -1.
		/// </summary>
		public static int FindUserIndex(string id)
		{
			return m_contents.users.FindIndex(u => u.id == id);
		}

		/// <summary>
		/// Takes the ticket total the backend reports for each profile, by user id; profiles it does not
		/// name keep theirs. A changed count is saved and sends TicketCountChangedSC.
		/// </summary>
		public static void Synchronize(ActivityEventManager.ProcessEventsModel model)
		{
			if (model.m_ticketCounts == null)
			{
				return;
			}
			bool changed = false;
			foreach (KeyValuePair<string, int> count in model.m_ticketCounts)
			{
				UserData user = m_contents.users.Find(u => u.id == count.Key);
				if (user != null && user.ticketCount != count.Value)
				{
					user.ticketCount = count.Value;
					changed = true;
				}
			}
			if (changed)
			{
				Save();
				Transmitter.instance.Send(new TicketCountChangedSC());
			}
		}

		public static void SetRatingVersion(string version)
		{
			m_contents.ratingVersion = version;
			Save();
		}

		public static void SetRatingPromptDate()
		{
			m_contents.ratingPromptLastShowDate = DateTime.Now.ToString("MM/dd/yyyy");
			Save();
		}

		public static void SetRatingPromptNoThanks()
		{
			m_contents.ratingPromptNoThanks = true;
			Save();
		}

		public static void IncrementRatingPromptCounter()
		{
			m_contents.ratingPromptCounter++;
			Save();
		}

		public static void ResetRatingPromptCounter()
		{
			m_contents.ratingPromptCounter = 0;
			Save();
		}
	}
}
