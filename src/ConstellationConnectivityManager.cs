/*
 * Decides what the app shows when network connectivity changes, listening for Synapse signals on
 * top of the base connectivity manager. Webview-validated and logout signals set and clear a flag
 * saying the cached user has been restored. A connection change hides the loading indicator and
 * starts a coroutine that first waits for that flag if session data is stored. It then either
 * hides the offline popup and restores the session, or picks between the offline popup and the
 * subscription-ended popup.
 */
using UnityEngine;
using System.Collections;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.ConnectivityManager;
using BribeRex.Utility.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.UI.V1;
using BribeRex.Scene.V1;
using System.Collections.Generic;

public class ConstellationConnectivityManager : CYDAVIK.Core.ConnectivityManager.ConnectivityManager,
	ISynapseListener<LogoutSC>,
	ISynapseListener<UnityWebviewValidatedSC>
{
	/// <summary>
	/// Gates WaitForConditionsAndCheckOfflineStatus; set only by UnityWebviewValidatedSC and
	/// cleared only by LogoutSC.
	/// </summary>
	private bool m_cachedUserRestored = false;

	public static ConstellationConnectivityManager Instance {
		get {
			// The `as` cast returns null when the base singleton is not this subclass.
			return m_instance as ConstellationConnectivityManager;
		}
	}

	public void HandleSC(UnityWebviewValidatedSC command)
	{
		Debug.Log("ConstellationConnectivityManager: UnityWebviewValidatedSC");
		m_cachedUserRestored = true;
	}

	public void HandleSC (LogoutSC command)
	{
		Debug.Log("ConstellationConnectivityManager: LogoutSC");
		m_cachedUserRestored = false;
	}

	public override void HandleSC(ConnectionChangeStatusSC command)
	{
		Debug.Log("ConstellationConnectivityManager: HandleSC-ConnectionChangeStatusSC");
		LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
		// The check runs in a coroutine so it can suspend until the cached user is restored.
		StartCoroutine(WaitForConditionsAndCheckOfflineStatus());
	}

	public IEnumerator WaitForConditionsAndCheckOfflineStatus()
	{
		// Wait until we're loaded from the offline data first.
		if (AppSessionManager.instance.HasSessionDataInPlayerPrefs())
		{
			Debug.Log("ConstellationConnectivityManager: Waiting for user-data to be loaded from offline storage first before checking against user-data values.");
			// WaitUntil re-checks the flag each frame; if no UnityWebviewValidatedSC arrives, the
			// coroutine stays suspended and no popup is sent.
			yield return new WaitUntil(() => {
				return m_cachedUserRestored;
			});
		}

		Debug.Log("ConstellationConnectivityManager: Received checks, now checking offline status.");

		// Check against cached user data values.
		if (IsNetworkConnected())
		{
			Debug.Log("ConstellationConnectivityManager: We have internet connectivity. Hiding the offline popup if it's showing.");
			Transmitter.instance.Send(new HideOfflinePopupSC());

			// If we have session user data, okay restore the session
			ConstellationSessionManager csMgr =	ConstellationSessionManager.Instance;
			if (csMgr.HasSessionDataInPlayerPrefs())
			{
				Transmitter.instance.Send(new RestoreSessionSC());
			}
		}
		else
		{
			// Are we in setup mode? Are we going to the subscription end screen? Display the No Wifi screen instead.
			bool isInSetupMode = BribeRex.Utility.V1.SaveData.Load() == false;
			// Setup mode means SaveData.Load returned false; either case shows the offline popup
			// instead of the subscription warning.
			bool isGoingToSubscriptionEnd = SaveData.navigationGoto == "LOCATION_RENEW_SUBSCRIPTION";
			if (isInSetupMode || isGoingToSubscriptionEnd)
			{
				Transmitter.instance.Send(new ShowOfflinePopupSC());
			}
			else
			{
				// Show that we're offline because of the active subscription status. Use the 3 strikes rules here.
				if (ConstellationSessionManager.Instance.ShouldShowOfflineWarning())
				{
					SceneMain.ShowSubscriptionEndedPopup();
				}
			}
		}
	}

	public void TestConnectivityStatus(bool isRequestTrue)
	{
		Debug.Log("ConstellationConnectivityManager: TestConnectivityStatus");
		if (isRequestTrue)
		{
			Debug.Log("ConstellationConnectivityManager: TestConnectivityStatus: true");
			LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
			// After the 4-second delay the retry only sends ShowOfflinePopupSC if still offline;
			// it does not hide the indicator itself.
			StartCoroutine(RetryConnectionAfterDelay());
		}
	}

	protected IEnumerator RetryConnectionAfterDelay()
	{
		yield return new WaitForSeconds(4f);
		Debug.Log("ConstellationConnectivityManager: RetryConnectionAfterDelay: CheckNativeConnection");
		if (!IsNetworkConnected())
		{
			Transmitter.instance.Send(new ShowOfflinePopupSC());
		}
	}

	public void CheckConnectionAndLoadScene(string endpoint)
	{
		if (IsNetworkConnected())
		{
			Transmitter.instance.Send(new LoadSceneSC(endpoint));
		}
		else
		{
			// When offline, the endpoint is handed to the offline popup instead of loading the
			// scene.
			Transmitter.instance.Send(new ShowOfflinePopupSC(endpoint));
		}
	}
}
