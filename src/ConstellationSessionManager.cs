/*
 * The music-video app's session layer on top of AppSessionManager. It turns a password login, or a
 * session validated at start, into one LoginRequestCompleteSC: Success, Renew when the account has
 * to renew its subscription, UnsupportedAccount when the account cannot use this app, NotAuthorized
 * when the server refused the login and NetworkError when it could not be asked. Every login or
 * validation copies the family's child profiles into SaveData, making the server's active child the
 * active one; a change of the list sends UsersModifiedSC, a new ticket count of a profile
 * TicketCountChangedSC, and an active child gone from it UserMissingSC (after a validation this is
 * the passive login error). It counts runs that went offline for the three-strikes warning,
 * switches the active child on the server, asks for the validation the subscription-ended dialog
 * offers, fetches the icons of the other apps and keeps the server's clock offset.
 * LogoutAndClearSaveData forgets everything and leaves for the signed-out start.
 */
using System;
using System.Collections.Generic;
using BribeRex.AppSession.V1;
using BribeRex.Synapse.V1;
using BribeRex.Utility.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.ResourceEnumerate;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using UnityEngine;

public class ConstellationSessionManager : AppSessionManager,
	ISynapseListener<ResourceEnumerateSC>,
	ISynapseListener<ValidatedSessionSC>,
	ISynapseListener<OfflineSC>,
	ISynapseListener<ConnectionChangeStatusSC>
{
	public enum PassiveLoginError
	{
		NONE,
		USER_MISSING
	}

	/// <summary>
	/// Runs that went offline in a row, without a validation between them, before the warning shows.
	/// </summary>
	public const int OFFLINE_STRIKES = 3;
	public const string OFFLINE_STRIKES_PLAYER_PREFS = "offline_strikes_player_pref";
	private const string CHANGE_USER_ENDPOINT = "user_change";
	private const string NON_MEMBER_HOME_PAGE = "NonMemberHomePage";

	public static ConstellationSessionManager Instance
	{
		get { return instance as ConstellationSessionManager; }
	}

	public PassiveLoginError passiveLoginError { get; private set; }

	/// <summary>
	/// Icons of the other apps, by bundle id, filled by RequestMoreAppsInfo.
	/// </summary>
	public Dictionary<string, Texture2D> bundleIDsWithIcons = new Dictionary<string, Texture2D>();

	public event Action OnMoreAppsUpdated;

	private bool m_offlineCounted;
	private long m_serverTimeOffset;

	public void clearPassiveLoginError()
	{
		passiveLoginError = PassiveLoginError.NONE;
	}

	public new void HandleSC(ResourceEnumerateSC command)
	{
		m_serverTimeOffset = command.resourceData.m_serverTimeStamp - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		base.HandleSC(command);
	}

	/// <summary>
	/// Unix seconds on the server's clock.
	/// </summary>
	public long GetOffsetTimestamp()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + m_serverTimeOffset;
	}

	#region Login results

	public override void HandleSC(LoginSuccessSC command)
	{
		SynchronizeUsers(command.LoginResponse, false);
		SendLoginResult();
	}

	/// <summary>
	/// A validated session at start (or asked for later) also ends the offline strikes.
	/// </summary>
	public void HandleSC(ValidatedSessionSC command)
	{
		PlayerPrefs.SetInt(OFFLINE_STRIKES_PLAYER_PREFS, 0);
		SynchronizeUsers(command.userDataPayload, true);
		RequestMoreAppsInfo();
		SendLoginResult();
	}

	private void SendLoginResult()
	{
		LoginRequestCompleteSC.Result result = LoginRequestCompleteSC.Result.Success;
		if (UserDataManager.instance.IsExpiredAccount())
		{
			result = LoginRequestCompleteSC.Result.Renew;
		}
		else if (UserDataManager.instance.GetUserGoToLocation() == "AccountUnavailable")
		{
			result = LoginRequestCompleteSC.Result.UnsupportedAccount;
		}
		Transmitter.instance.Send(new LoginRequestCompleteSC(result));
	}

	protected override void OnLoginUnsuccessfull(int code)
	{
		Debug.Log("ConstellationSessionManager: login refused with code " + code);
		Transmitter.instance.Send(new LoginRequestCompleteSC(LoginRequestCompleteSC.Result.NotAuthorized));
	}

	protected override void OnLoginFailure()
	{
		Transmitter.instance.Send(new LoginRequestCompleteSC(LoginRequestCompleteSC.Result.NetworkError));
	}

	protected override void OnLoginTimeOut()
	{
		Transmitter.instance.Send(new LoginRequestCompleteSC(LoginRequestCompleteSC.Result.NetworkError));
	}

	protected override void LoadSceneAfterLogout()
	{
		Transmitter.instance.Send(new LoadSceneSC(NON_MEMBER_HOME_PAGE));
	}

	#endregion

	/// <summary>
	/// Copies the payload's child profiles into SaveData, keeping each one's favourites and views.
	/// </summary>
	private void SynchronizeUsers(UserDataModel payload, bool passive)
	{
		List<AccountData> accounts = payload.m_users;
		if (accounts == null || accounts.Count == 0)
		{
			accounts = new List<AccountData> { payload.m_userInfo };
		}

		string activeId = SaveData.activeUser != null ? SaveData.activeUser.id : null;
		string oldIds = UserIds();
		List<SaveData.UserData> users = new List<SaveData.UserData>();
		bool ticketsChanged = false;
		foreach (AccountData account in accounts)
		{
			if (account == null)
			{
				continue;
			}
			int index = SaveData.FindUserIndex(account.m_id);
			SaveData.UserData user = index >= 0 ? SaveData.allUsers[index] : new SaveData.UserData { id = account.m_id };
			int tickets = account.m_points.HasValue ? account.m_points.Value : 0;
			if (index >= 0 && user.ticketCount != tickets)
			{
				ticketsChanged = true;
			}
			user.name = account.m_firstname;
			user.ticketCount = tickets;
			users.Add(user);
		}
		SaveData.allUsers.Clear();
		SaveData.allUsers.AddRange(users);
		SaveData.masterAccountId = payload.m_masterID;
		SaveData.navigationGoto = payload.m_goTo;

		bool activeMissing = activeId != null && SaveData.FindUserIndex(activeId) < 0;
		string wantedId = activeId;
		if (payload.m_userInfo != null && SaveData.FindUserIndex(payload.m_userInfo.m_id) >= 0)
		{
			wantedId = payload.m_userInfo.m_id;
		}
		SaveData.activeUserIndex = Math.Max(0, SaveData.FindUserIndex(wantedId));
		SaveData.Save();

		if (UserIds() != oldIds)
		{
			Transmitter.instance.Send(new UsersModifiedSC());
		}
		if (ticketsChanged)
		{
			Transmitter.instance.Send(new TicketCountChangedSC());
		}
		if (activeMissing)
		{
			if (passive)
			{
				passiveLoginError = PassiveLoginError.USER_MISSING;
			}
			Transmitter.instance.Send(new UserMissingSC());
		}
	}

	/// <summary>
	/// The profiles' ids and names, to tell whether the list changed.
	/// </summary>
	private static string UserIds()
	{
		string ids = string.Empty;
		foreach (SaveData.UserData user in SaveData.allUsers)
		{
			ids += user.id + "/" + user.name + ";";
		}
		return ids;
	}

	/// <summary>
	/// Makes the child the active user on the server; on success it is the active profile, and the
	/// callback hears the id and whether it worked.
	/// </summary>
	public void ChangeUser(string id, Action<string, bool> onComplete)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields.Add("arguments", JsonConvert.SerializeObject(new string[] { id, "" }));
		fields.Add(TOKEN, GetToken());
		WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>(CHANGE_USER_ENDPOINT, fields, response =>
		{
			if (response.m_success && response.m_payload != null)
			{
				UserDataManager.instance.UpdateUserDataModel(response.m_payload);
				if (!string.IsNullOrEmpty(response.m_payload.m_token))
				{
					SetNewToken(response.m_payload.m_token);
				}
				int index = SaveData.FindUserIndex(id);
				if (index >= 0)
				{
					SaveData.activeUserIndex = index;
					SaveData.Save();
				}
			}
			onComplete(id, response.m_success);
		}, () => onComplete(id, false), () => onComplete(id, false));
	}

	/// <summary>
	/// Validates the session again; a refusal, or no connection to ask, sends CannotValidateSessionSC.
	/// </summary>
	public void RequestValidation()
	{
		if (!ConnectivityManager.Instance.IsNetworkConnected() || m_data.loginData == null)
		{
			Transmitter.instance.Send(new CannotValidateSessionSC());
			return;
		}
		Validate(response =>
		{
			if (response.success)
			{
				OnLoginValidated(response);
			}
			else
			{
				Transmitter.instance.Send(new CannotValidateSessionSC());
			}
		});
	}

	#region Offline strikes

	public void HandleSC(OfflineSC command)
	{
		CountOfflineRun();
	}

	public void HandleSC(ConnectionChangeStatusSC command)
	{
		if (!command.HasConnection)
		{
			CountOfflineRun();
		}
	}

	/// <summary>
	/// One strike per run, however often that run finds itself offline.
	/// </summary>
	private void CountOfflineRun()
	{
		if (m_offlineCounted)
		{
			return;
		}
		m_offlineCounted = true;
		PlayerPrefs.SetInt(OFFLINE_STRIKES_PLAYER_PREFS, PlayerPrefs.GetInt(OFFLINE_STRIKES_PLAYER_PREFS) + 1);
	}

	/// <summary>
	/// The three-strikes rule: true once the app has run offline three times without a validation.
	/// </summary>
	public bool ShouldShowOfflineWarning()
	{
		return PlayerPrefs.GetInt(OFFLINE_STRIKES_PLAYER_PREFS) >= OFFLINE_STRIKES;
	}

	#endregion

	public bool ShouldShowRatingPrompt()
	{
		return Utilities.ProcessRatingPrompt();
	}

	/// <summary>
	/// Fetches the icon of every other app not fetched yet, then tells OnMoreAppsUpdated.
	/// </summary>
	public void RequestMoreAppsInfo()
	{
		List<EnumeratedApp> apps = new List<EnumeratedApp>();
		foreach (EnumeratedApp app in StoreSpecificEnumeratedAppList)
		{
			if (!string.IsNullOrEmpty(app.m_icon_path) && !bundleIDsWithIcons.ContainsKey(app.m_bundle_id))
			{
				apps.Add(app);
			}
		}
		int pending = apps.Count;
		if (pending == 0)
		{
			MoreAppsUpdated();
			return;
		}
		foreach (EnumeratedApp app in apps)
		{
			string bundleId = app.m_bundle_id;
			WebServicesWrapper.instance.GetAsset(new LoadWebAssetRequest<Texture2D>
			{
				m_url = app.m_icon_path,
				m_callback = (success, texture, request) =>
				{
					if (success)
					{
						bundleIDsWithIcons[bundleId] = texture;
					}
					if (--pending == 0)
					{
						MoreAppsUpdated();
					}
				}
			});
		}
	}

	private void MoreAppsUpdated()
	{
		if (OnMoreAppsUpdated != null)
		{
			OnMoreAppsUpdated();
		}
	}

	/// <summary>
	/// Signs out and forgets the profiles, the offline strikes and the session cookies; the logout
	/// then takes the app to its signed-out start.
	/// </summary>
	public void LogoutAndClearSaveData()
	{
		SaveData.Clear();
		PlayerPrefs.DeleteKey(OFFLINE_STRIKES_PLAYER_PREFS);
		BestHTTP.Cookies.CookieJar.Clear();
		passiveLoginError = PassiveLoginError.NONE;
		Logout();
	}
}
