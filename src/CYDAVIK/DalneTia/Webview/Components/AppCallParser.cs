using UnityEngine;
using System;
using Newtonsoft.Json;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Analytics.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine.SceneManagement;

namespace CYDAVIK.DalneTia.Webview.Components
{
	/// <summary>
	/// The abstract call parser.
	/// This class is extended by some legacy calls that are to be handled inside various unity3d things
	/// </summary>
	public abstract class AppCallParser : MonoBehaviour
	{	
		public abstract void IdentifyUnityCall(string rawMessage);
		public abstract void AppsFlyerCustomerIDAsString(string customerID);
		public abstract void AppsFlyerEventAsString(string eventName);
		public abstract void CallLogin(string inEmail, string inPassword);
	}

}

/////////////////////////////////////////////////////////////////////////////////////////////
///APP CALL SYNAPSE COMMANDS
/////////////////////////////////////////////////////////////////////////////////////////////

/// <summary>
/// Synapse command to call native code.
/// </summary>
public class VideoAppCallStartSC: CYDAVIK.Core.Synapse.V1.SynapseCommand
{
	public int m_videoId;
	public string m_pathIdStr;	

	/// <summary>
	/// Initializes a new instance of the <see cref="VideoAppCallStartSC"/> class.
	/// </summary>
	/// <param name="inVideoId">In video identifier.</param>
	/// <param name="inPathIdStr">In path identifier string - for now</param>
	public VideoAppCallStartSC(int inVideoId, string inPathIdStr)
	{
		m_videoId   = inVideoId;
		m_pathIdStr = inPathIdStr;
	}
}

public class VideoAppCallEndSC: CYDAVIK.Core.Synapse.V1.SynapseCommand
{
	public long m_gameResultId;

	public VideoAppCallEndSC(long inGameResultId)
	{
		m_gameResultId = inGameResultId;
	}

}

public class OpenLibraryLoginSC : CYDAVIK.Core.Synapse.V1.SynapseCommand
{
	public WindowsManager m_windowsManager;

	public OpenLibraryLoginSC(WindowsManager inWindowsManager)
	{
		m_windowsManager = inWindowsManager;
	}
}

public class OpenAgeGateSC: CYDAVIK.Core.Synapse.V1.SynapseCommand
{
	public Action m_callBack;

	public OpenAgeGateSC(Action inCallBack)
	{
		m_callBack = inCallBack;
	}
}
