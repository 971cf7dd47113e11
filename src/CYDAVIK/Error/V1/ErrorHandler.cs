/*
 * Logs an error and reports it as a query string, sent through NetworkWrapper to the link
 * configured on AssetPathConfig. The report carries app, device, user, branch and scene details.
 * The exception overload turns the exception into text and passes it to the string overload, and
 * both catch everything so that reporting an error never throws to the caller. The component saved
 * in Awake is only used to host a NetworkWrapper when none exists yet.
 */
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Assets.V2;
using CYDAVIK.WebServices.V1.Network;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace CYDAVIK.Error.V1
{
	public class ErrorHandler : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it holds the last ErrorHandler that woke up and stays null until one
		/// does.
		/// </summary>
		static ErrorHandler instance  ;
		void Awake()
		{
			instance = this;
		}
		public static void TrackError(ErrorCategory errorCategory ,string errorType, string resourceNameOrAnotherUniqueName, string errorMessage, System.Exception e)
		{
			try {
				string callstacks = e == null ? "exception_is_null" : e.Message + "\n" + e.StackTrace;

				Debug.LogException (e);
				TrackError (errorCategory, errorType, resourceNameOrAnotherUniqueName, errorMessage,callstacks);
			} catch(Exception ee) {
				Debug.LogException (ee);
			}

		}

		public static void TrackError(ErrorCategory errorCategory, string errorType, string resourceNameOrAnotherUniqueName, string errorMessage,string callstacks =null)
		{
			
			try {
				if(callstacks == null)
				{
					callstacks = "null";
				}
				// Frame 0 is GetThisStackToString and frame 1 is this method, so skipping two
				// frames starts the trace at the caller.
				string callstack = System.Uri.EscapeDataString(GetThisStackToString(2));
				Debug.LogError("Error Category = "+errorCategory+ ".\nMessage = "+ errorMessage+".\nResource = "+resourceNameOrAnotherUniqueName +". \nCallstack = "+ callstacks);
				// Each value is escaped so that newlines, '&' and '=' inside it cannot split or
				// break the query string.
				callstacks = System.Uri.EscapeDataString(callstacks);
				errorMessage = System.Uri.EscapeDataString (errorMessage);
				resourceNameOrAnotherUniqueName = System.Uri.EscapeDataString(resourceNameOrAnotherUniqueName);
				errorType = System.Uri.EscapeDataString(errorType);
				string appInfo = System.Uri.EscapeDataString(
					"plat: " + Application.platform.ToString()+"\nprod: " + Application.productName +
					"\nver: " + Application.version + "\nun_ver: " + Application.unityVersion +
					"\nbi: " + Application.bundleIdentifier	+ "\nlang: " + Application.systemLanguage+
					"\nsrc: " + Application.srcValue + "\nback: " + Application.runInBackground
				);
				string deviceInfo = "uName : " + System.Environment.UserName;
				deviceInfo += "\nmName : " + System.Environment.MachineName;
				deviceInfo += "\ndeID: " + SystemInfo.deviceName;
				deviceInfo += "\ndName: " + SystemInfo.deviceName;
				deviceInfo += "\ndModel : " + SystemInfo.deviceModel;
				deviceInfo += "OS:  : " + SystemInfo.operatingSystem;
				deviceInfo += "\ngMem : " + SystemInfo.graphicsMemorySize;
				deviceInfo += " sMem : " + SystemInfo.systemMemorySize;
				deviceInfo += "\nmaxTextureSize : " + SystemInfo.maxTextureSize;
				deviceInfo = System.Uri.EscapeDataString(deviceInfo);
				string userInfo = "UserData=null";
				if(UserDataManager.instance != null)
				{
					userInfo = 
						"\nuserName: "+UserDataManager.instance.GetUserName() + 
						"\nmasterId: "+UserDataManager.instance.GetAccountMasterID()+
						"\nAccountType: "+UserDataManager.instance.GetUserAccountType() +
						"\nHasAAccess: "+UserDataManager.instance.HasAsessementAccess()  + "\nGender: "+UserDataManager.instance.GetUserGender() ;
				}
				userInfo = System.Uri.EscapeDataString(userInfo);

				string branchInfo = System.Uri.EscapeDataString(AssetPathConfig.instance.BranchInfoToString());
				string repositoryName = System.Uri.EscapeDataString(AssetPathConfig.instance.repositoryName);
				string sceneName = System.Uri.EscapeDataString( SceneManager.GetActiveScene().name);
				// In the query, appInfo goes under key p,
				// deviceInfo under p0 and userInfo under p1. The exception text is sent under p8, and
				// branchInfo and repositoryName are sent under p9 and p10.
				string parameters = "?p=" + appInfo + "&p0=" + deviceInfo +  "&p1="+userInfo+
					"&p2="+ sceneName+"&p3="+errorCategory+"&p4="+errorType+
					"&p5="+resourceNameOrAnotherUniqueName+"&p6="+errorMessage+
					"&p7="+callstack+"&p8="+callstacks +
					"&p9="+ branchInfo + "&p10="+ repositoryName;
				string postModifiedLink = AssetPathConfig.instance.yourGoogleDocAppLinkForErrorWithRes +  parameters;
				// A missing NetworkWrapper is added to this handler's GameObject only when an
				// ErrorHandler has woken up; if there is still none, the URL is only logged.
				if(NetworkWrapper.instance == null && instance != null )
				{
					Debug.LogError("NetworkController.instance ==null probably it is because you start not from first scene");
					instance.gameObject.AddComponent<NetworkWrapper>();
				}
				if(NetworkWrapper.instance != null)
				{
					NetworkWrapper.instance.SendRequest(postModifiedLink, null, null, null);
				}
				else
				{
					Debug.LogError("Error not sended url = "+postModifiedLink);
				}

			} catch (Exception e) {
				Debug.LogException (e);
			}
			
		}


		/// <summary>
		/// Builds one "file : method : line" line for each frame from removeLastNLines onward.
		/// Frames with no file name are skipped, and the project data path is removed from paths to
		/// shorten them.
		/// </summary>
		public static  string GetThisStackToString(int removeLastNLines = 1)
		{
			StackTrace st = new StackTrace(true);
			string retValue = string.Empty;
			var stackFrames= st.GetFrames();

			for (int i = removeLastNLines; i < stackFrames.Length; i++)
			{
				StackFrame sf = stackFrames[i] ;

				string fileName = sf.GetFileName();
				if(!string.IsNullOrEmpty(fileName))
				{
					fileName = fileName.Replace(Application.dataPath, string.Empty);

					retValue += string.Empty + fileName + " : " + sf.GetMethod() + " : " +sf.GetFileLineNumber()+ "\n";
				}
			}

			return retValue ;
		}
	}

}
