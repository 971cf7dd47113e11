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
				string p0 = System.Uri.EscapeDataString(
					"plat: " + Application.platform.ToString()+"\nprod: " + Application.productName +
					"\nver: " + Application.version + "\nun_ver: " + Application.unityVersion +
					"\nbi: " + Application.bundleIdentifier	+ "\nlang: " + Application.systemLanguage+
					"\nsrc: " + Application.srcValue + "\nback: " + Application.runInBackground
				);
				string p1 = "uName : " + System.Environment.UserName;
				p1 += "\nmName : " + System.Environment.MachineName;
				p1 += "\ndeID: " + SystemInfo.deviceName;
				p1 += "\ndName: " + SystemInfo.deviceName;
				p1 += "\ndModel : " + SystemInfo.deviceModel;
				p1 += "OS:  : " + SystemInfo.operatingSystem;
				p1 += "\ngMem : " + SystemInfo.graphicsMemorySize;
				p1 += " sMem : " + SystemInfo.systemMemorySize;
				p1 += "\nmaxTextureSize : " + SystemInfo.maxTextureSize;
				p1 = System.Uri.EscapeDataString(p1);
				string p2 = "UserData=null";
				if(UserDataManager.instance != null)
				{
					p2 = 
						"\nuserName: "+UserDataManager.instance.GetUserName() + 
						"\nmasterId: "+UserDataManager.instance.GetAccountMasterID()+
						"\nAccountType: "+UserDataManager.instance.GetUserAccountType() +
						"\nHasAAccess: "+UserDataManager.instance.HasAsessementAccess()  + "\nGender: "+UserDataManager.instance.GetUserGender() ;
				}
				p2 = System.Uri.EscapeDataString(p2);

				string p6 = System.Uri.EscapeDataString(AssetPathConfig.instance.BranchInfoToString());
				string p7 = System.Uri.EscapeDataString(AssetPathConfig.instance.repositoryName);
				string sceneName = System.Uri.EscapeDataString( SceneManager.GetActiveScene().name);
				// The query keys are shifted from the local names: p0's text goes under key p,
				// p1's under p0 and p2's under p1. The exception text is sent under p8, and the
				// locals p6 and p7 are sent under p9 and p10.
				string parameters = "?p=" + p0 + "&p0=" + p1 +  "&p1="+p2+
					"&p2="+ sceneName+"&p3="+errorCategory+"&p4="+errorType+
					"&p5="+resourceNameOrAnotherUniqueName+"&p6="+errorMessage+
					"&p7="+callstack+"&p8="+callstacks +
					"&p9="+ p6 + "&p10="+ p7;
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
