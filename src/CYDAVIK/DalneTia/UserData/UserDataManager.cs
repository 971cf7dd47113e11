/*
 * Holds the signed-in user's data model as a scene singleton and answers questions about it:
 * account type, gender, go-to location, points and master account. Initialize, the point setters
 * and the update methods only set a dirty flag. The next Update sends one UserDataUpdatedSC, so
 * several changes in one frame give one notification. Logout and end-session commands drop the
 * model. After that, most getters return empty, null, NONE or UNDEFINED, but the point methods,
 * the cookie list and the expiry check read the model directly. Language, country and similar
 * settings are plain properties seeded in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine;

namespace CYDAVIK.DalneTia.UserData
{
	public class UserDataManager : MonoBehaviour,
				ISynapseListener<LogoutSC>,
				ISynapseListener<EndSessionSC>,
				ISynapseListener<TicketSC>
	{
		public bool isSameFontsSetForAllLanguages { get; set; }
		public bool isTeacherAccount
		{
			get
			{
				// Reads the master account type from the model, not the current user's own type
				// used by GetUserAccountType. Returns false when no model is loaded.
				return m_userData != null && m_userData.m_masterAccountType == "teacher" ? true : false;
			}
		}

		
		/// <summary>
		/// Assigned in Awake, so it is null until a component wakes and then points to the last one
		/// that woke.
		/// </summary>
		public static UserDataManager instance { get; private set; }
		
		protected UserDataModel m_userData;

		/// <summary>
		/// Go-to keys that IsExpiredAccount treats as a deactivated account.
		/// </summary>
		private readonly string[] m_deactivatedAccountLocations = {"LOCATION_OUT_OF_TIME", "LOCATION_RENEW_SUBSCRIPTION", "LOCATION_UNSUB_ASSESSMENT_CENTER"};

		private void Awake()
		{
			instance = this;
			nativeUserLanguage = "en";
			selectedUserLanguage = "en";
			country = "US";
			imageResolution = "sdpi";
			abTestingVariant = "NoRotation";
		}

		 
		/// <summary>
		/// Set by every mutator and cleared by Update after the notification is sent, which batches
		/// all changes made within one frame.
		/// </summary>
		private bool m_dirty = false;
		
		private void Update()
		{
			if (m_dirty)
			{
				SendUpdatedSC();
				m_dirty = false;
			}
		}

		public void Initialize(UserDataModel userModel)
		{
			m_userData = userModel;
			m_dirty = true;
		}
		
		public void HandleSC(LogoutSC command)
		{
			ClearSessionData();
		}
        public void HandleSC(EndSessionSC command)
        {
			ClearSessionData();
        }
		public void HandleSC(TicketSC command)
		{
            // Only a server total higher than the stored one counts. A null stored total, or a
            // lower or equal value, leaves points unchanged. Example: stored 40 and ticket 55 give
            // AddPoints(15), which raises both daily and total points by 15.
            if (GetCurrentUser().m_points != null && command.m_points > GetCurrentUser().m_points)
            {
                var earnedPoints = command.m_points - GetCurrentUser().m_points.Value;
                AddPoints(earnedPoints);
                m_dirty = true;
            }
		}

		private void ClearSessionData()
		{			
			m_userData = null;
		}
		
		public string GetAccountMasterID()
		{
			if (m_userData == null)
			{
				return string.Empty;
			}
			if (string.IsNullOrEmpty(m_userData.m_masterID))
			{
				return string.Empty;
			}

			return m_userData.m_masterID;
		}

		public bool IsMasterAccount()
		{
			if (m_userData == null)
			{
				return false;
			}
			
			if (string.IsNullOrEmpty(m_userData.m_masterID))
			{
				return false;
			}

			// A master account is one whose current user id equals the master id.
			if (GetCurrentUser().m_id == GetAccountMasterID())
			{
				return true;
			}

			return false;
		}

		public string GetMasterAccountType()
		{
			if (m_userData == null)
			{
				return string.Empty;
			}
			
			if (string.IsNullOrEmpty(m_userData.m_masterAccountType))
			{
				return string.Empty;
			}

			return m_userData.m_masterAccountType;
		}

		public int GetUserPathLevel()
		{
			AccountData account = GetCurrentUser();

			if (account != null && account.m_pathInfo != null)
			{
				return account.m_pathInfo.m_level;
			}

			return -1;
		}

        public bool IsExpiredAccount()
        {
            // GetGoTo may swap the key for library accounts before this check.
            if (m_deactivatedAccountLocations.Contains(m_userData.GetGoTo()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the model's go-to key through MWSDataCache.m_locationMap, which resource-layout
        /// overrides can change at runtime. Unknown keys fall back to StudentHomepageMain, and the
        /// POPUP_ACCOUNT_UNAVAILABLE marker becomes AccountUnavailable. Example:
        /// LOCATION_TEACHER_HOME gives TeacherHomepage.
        /// </summary>
        public virtual string GetUserGoToLocation()
		{
			if (m_userData == null)
			{
                Debug.LogWarning("Error during GetUserGoToLocation call. Returning NonMemberHomePage.");
				return "NonMemberHomePage";
            }

            string go_to_key = m_userData.GetGoTo();

            if (!MWSDataCache.m_locationMap.ContainsKey(go_to_key))
            {
                Debug.LogWarning("Error during GetUserHomepage call, returning StudentHomepage to avoid any crash error");
                return "StudentHomepageMain";
            }

            if(MWSDataCache.m_locationMap[go_to_key] == "POPUP_ACCOUNT_UNAVAILABLE")
            {
                Debug.LogWarning("Account is temporarily unavailable on this device.");
                return "AccountUnavailable";
            }

            return MWSDataCache.m_locationMap[go_to_key];
		}

		public AccountType GetUserAccountType()
		{
			if (m_userData == null)
			{
				return AccountType.NONE;
			}
			
			AccountData currentUser = GetCurrentUser();
			if (currentUser == null)
			{
				return AccountType.NONE;
			}

			// Maps the server's lowercase account-type string. Any other value, including null,
			// gives NONE.
			switch (currentUser.m_accountType)
			{
				case "parent":
					return AccountType.PARENT;
				case "teacher":
					return AccountType.TEACHER;
				case "child":
					return AccountType.CHILD;
				case "student":
					return AccountType.STUDENT;
                case "library":
                    return AccountType.LIBRARY;
                case "parent_demo":
                    return AccountType.PARENT_DEMO;
                default:
					return AccountType.NONE;
			}
		}

		public Gender GetUserGender()
		{
			if (m_userData == null)
			{
				return Gender.UNDEFINED;
			}
			
			string genderString = GetCurrentUser().gender;

			if (!string.IsNullOrEmpty(genderString))
			{
				// Only the first character matters, so "Male" and "M" both give MALE. The match is
				// case-sensitive, so a lowercase first letter gives UNDEFINED.
				char genderChar = genderString[0];
				if (genderChar.Equals('M'))
				{
					return Gender.MALE;
				}
				if (genderChar.Equals('F'))
				{
					return Gender.FEMALE;
				}
			}
			return Gender.UNDEFINED;
		}

		public ChosenClothingStore GetChosenClothingStore()
		{
			if (m_userData == null)
			{
				return ChosenClothingStore.UNDEFINED;
			}
			
			// The feature flags decide first: if both are set, gender decides; if only one is set,
			// it picks its store. If neither is set, gender decides, and anything not MALE,
			// including UNDEFINED, gives FEMALE.
			if (GetCurrentUser().m_boyFeatures)
			{
				if (GetCurrentUser().m_girlFeatures)
				{
					if (GetUserGender() == Gender.MALE)
					{
						return ChosenClothingStore.MALE;
					}
					return ChosenClothingStore.FEMALE;
				}
				return ChosenClothingStore.MALE;
			}
			
			if (GetCurrentUser().m_girlFeatures)
			{
				return ChosenClothingStore.FEMALE;
			}

			if (GetUserGender() == Gender.MALE)
			{
				return ChosenClothingStore.MALE;
			}
			return ChosenClothingStore.FEMALE;
		}

		public AccountData GetCurrentUser()
		{
			if (m_userData == null)
			{
				return null;
			}
			
			if (m_userData.m_userInfo == null)
			{
				return null;
			}
			return m_userData.m_userInfo;
		}

		public string GetUserName()
		{
			AccountData account = GetCurrentUser();
			return account == null ? null : account.m_firstname;
		}

		[Obsolete("This method is not more used, because we don't have list of users coming from login payload. To use that it is necessary to call GetFamily endpoint")]
		public AccountData[] GetAccountUsers()
		{
			return null;
		}
        
        public bool HasAsessementAccess()
        {
			if (m_userData == null || m_userData.m_subscription == null)
            {
				return false;
            }

            return m_userData.m_subscription.m_assessmentAccess;
        }

        public string GetUserPopupValue()
		{
			if (m_userData == null)
			{
				Debug.LogWarning("UserDataManager: GetUserPopupValue: No user-data found.");
				return null;
			}
			
			Debug.Log("UserDataManager: GetUserPopupValue: Value is: " + m_userData.m_popup);
			return m_userData.m_popup;
		}
		
		public List<Cookie> GetCookiesList()
		{
			return m_userData.m_cookies;
		}
        
        public string nativeUserLanguage { get; set; }
        public string selectedUserLanguage { get; set; }
        public string country { get; set; }
        public string imageResolution { get; set; }

        public string abTestingVariant { get; set; }

        public bool isUserCountrySouthernHemisphere { get; set; }
		
		private void SendUpdatedSC()
		{
			Transmitter.instance.Send(new UserDataUpdatedSC());
		}
		
		public void SetEarnedPoints(int points)
		{
			GetCurrentUser().m_dailyPoints = points;
			m_dirty = true;
		}

		public void AddPoints(int points)
		{
			// Adds to both the daily and the total points. m_points is nullable, so a null total
			// stays null after the addition.
			GetCurrentUser().m_dailyPoints += points;
            GetCurrentUser().m_points += points;
			m_dirty = true;
		}
		
		public void SetPoints(int points)
		{
			GetCurrentUser().m_points = points;
			m_dirty = true;
		}
		
		public void UpdateActiveUser(AccountData p_account)
		{
			if (p_account == null)
			{
				return;
			}
			// Replaces only the user info inside the current model, so a model must already be
			// loaded.
			m_userData.m_userInfo = p_account;
			m_dirty = true;
		}
		
		public void UpdateUserDataModel(UserDataModel p_userModel)
		{
			if (p_userModel == null)
			{
				return;
			}
			m_userData = p_userModel;
			m_dirty = true;
		}
		
		public DateTime GetDate()
		{
			return DateTime.Now;
		}
	}
}
