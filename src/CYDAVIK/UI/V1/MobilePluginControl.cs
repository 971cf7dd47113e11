/*
 * Bridges the app to Android-side features: printing an image, saving an image to local storage,
 * and reading, storing or deleting auth tokens. Printing and saving accept either base64 image
 * data or a URL. URLs are downloaded in a single shared coroutine slot, re-encoded as base64 PNG,
 * and handed to the same methods used for direct data, so starting one download stops any download
 * still running. Token calls go through the static NativeWrapper, while print and save use Java
 * objects created in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UI.V1;

namespace CYDAVIK.UI.V1
{

	public class MobilePluginControl : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance to wake; any later instance removes itself.
		/// </summary>
		public static MobilePluginControl instance { get; private set; }

		/// <summary>
		/// Only one URL download runs at a time, because the print and save paths both stop
		/// whatever this holds before starting their own.
		/// </summary>
		IEnumerator m_coroutine;
		AndroidJavaObject m_currentActivity;
		AndroidJavaObject m_pluginObject;
		static Dictionary<string, int> age;

		void Awake()
		{
			if (instance != null)
			{
				// Destroy(this) removes only this component and leaves its GameObject in place.
				Destroy(this);
				return;
			}

			instance = this;

			//Create necessary android objects
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The current activity is passed to the plugin's print call, and the save call is made
			// on the activity itself.
			m_currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

			m_pluginObject = new AndroidJavaObject("com.cydavik.unityplugins.NativeWrapper");
			Debug.Log("MobilePluginControl: NativeWrapper started.");
		}

		public void DisplayIndicator(bool flag)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator (flag);
		}

		//Load the image from the URL, convert the texture to a byte array and encode to base 64 string to be sent by Android code
		public void SendToPrinter_URL(string szURL)
		{
			//Stop any ongoing coroutines
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
			}
			Debug.LogWarning("SendToPrinter_URL szURL = " + szURL);
			Action<string> CompleteCallback = (s) => { SendToPrinter(s); };
			m_coroutine = LoadImage(szURL, CompleteCallback);

			StartCoroutine(m_coroutine);
			Debug.LogWarning("SendToPrinter_URL");
		}

		public bool IsUrlSchemeValid(string scheme)
		{
			return NativeWrapper.IsUrlSchemeValidNative(scheme);
		}

		public void SetXauthToken(string token)
		{
			Debug.Log("Setting token");
			NativeWrapper.SaveTokenNative(token);
		}

		public string GetXauthTokens()
		{
            string[] authorities = null;
            // Authorities are the bundle ids of the enumerated apps when any exist; otherwise the
            // session manager's default Android list is used.
            if (AppSessionManager.EnumeratedAppList != null && AppSessionManager.EnumeratedAppList.Count > 0)
            {
                List<string> authorityList = new List<string>();
                foreach (EnumeratedApp app in AppSessionManager.EnumeratedAppList)
                {
                    authorityList.Add( app.m_bundle_id );
                }
                authorities = authorityList.ToArray();
            }
            else
            {
                authorities = AppSessionManager.instance.DefaultAndroidAuthorities;
            }
            return NativeWrapper.GetTokensNative(authorities);
		}

		public void DeleteXauthToken()
		{
			NativeWrapper.DeleteTokenNative();
		}

		/// <summary>
		/// Downloads imagePath with WWW, re-encodes the texture as PNG and passes it base64-encoded
		/// to the callback. Every path after the download hides the loading indicator. On a
		/// download error the callback is skipped, and a null texture is only logged.
		/// </summary>
		IEnumerator LoadImage(string imagePath, Action<string> OnImageLoadComplete)
		{
			Debug.LogWarning("imagePath = " + imagePath);

			WWW imageLoader = new WWW(imagePath);

			yield return imageLoader;

			if (!string.IsNullOrEmpty(imageLoader.error))
			{
				Debug.LogError(imageLoader.error);
				imageLoader.Dispose();
				DisplayIndicator(false);
				yield break;
			}

			if (imageLoader.texture != null)
			{
				byte[] byteArray = imageLoader.texture.EncodeToPNG();
				string szEncodeing = Convert.ToBase64String(byteArray);
				if (OnImageLoadComplete != null)
				{
					OnImageLoadComplete(szEncodeing);
				}
				byteArray = null;
			}
			else
			{
				Debug.LogError("can't load texture from " + imagePath);
			}
			imageLoader.Dispose();
			imageLoader = null;
			Resources.UnloadUnusedAssets();
			DisplayIndicator(false);
		}

		public void SendToPrinter_Bytes(byte[] inBytes)
		{
			string szEncodeing = Convert.ToBase64String(inBytes);
			// Direct bytes need no download, so the indicator is hidden before printing.
			DisplayIndicator(false);
			SendToPrinter(szEncodeing);
		}

		public void SendToPrinter(string base64Data)
		{
			Debug.LogWarning("SendToPrinter(string base64Data)");
			// Off Android this does nothing; on Android, a false result from the plugin's print
			// call opens the unavailable-feature popup.
			if (Application.platform == RuntimePlatform.Android)
			{
				bool success = m_pluginObject.Call<bool>("print", m_currentActivity, base64Data);

				if (!success)
				{
					Transmitter.instance.Send(new OpenPopupSC("POPUP_FEATURE_UNAVAILABLE_DEVICE"));
				}
			}
		}

		public void SaveImageToLocalDrive(string szData, string fileName = "")
		{
			Debug.LogFormat("SaveImageToLocalDrive\n{0}\n{1}", szData, fileName);
			// Dispatches on content: strings that pass IsBase64String are saved directly, and
			// anything else is treated as a URL to download.
			if (IsBase64String(szData))
			{
				SaveImageToLocalDrive_Base64(szData, fileName);
			}
			else
			{
				SaveImageToLocalDrive_URL(szData, fileName);
			}
		}


		/// <summary>
		/// Returns false only for a missing file name. Otherwise it returns true whatever status
		/// the native save reports, and also off Android, where nothing is saved.
		/// </summary>
		public bool SaveImageToLocalDrive_Base64(string base64Data, string fileName)
		{
			Debug.LogFormat("SaveImageToLocalDrive_Base64\n{0}\n{1}", base64Data, fileName);

			if( string.IsNullOrEmpty(fileName) )
			{
				Debug.LogError("Cannot save: No fileName present");
				return false;
			}

			if (Application.platform == RuntimePlatform.Android)
			{
				string success = m_currentActivity.Call<string>("save", base64Data, fileName );
				Debug.Log(success);
				// The activity's save method reports its outcome as a status string, and every
				// outcome is only logged here.
				switch(success)
				{
					case "SUCCESS":
					{
						Debug.Log("Success save");
						break;
					}
					case "UNAVAILABLE_STORAGE":
					{
						Debug.LogError("UNAVAILABLE_STORAGE");

						break;
					}
					case "PERMISSION_REQUESTED":
					{
						Debug.LogError("Permission Request");
						break;
					}
					default:
						Debug.LogError("SaveImageToLocalDrive_Base64: No case for szReturnData = " + success );
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true once the download has started, not when the file is written; the save
		/// itself happens in the callback.
		/// </summary>
		public bool SaveImageToLocalDrive_URL(string szURL, string fileName = "")
        {
			//Stop any ongoing coroutines
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
			}

			Debug.Log("SaveImageToLocalDrive_URL");
			if( string.IsNullOrEmpty(fileName) )
			{
				fileName = szURL.Substring(szURL.LastIndexOf('/')+1);
				//This only checks that it has a period. It doesn't all for our behavior on Android/iOS to fix naming issues. 
				if(! fileName.Contains(".") )
				{
					Debug.LogError("No file name in URL nor provided");
					return false;
				}
			}
			// The lambda captures the resolved fileName, including one derived from the URL.
			Action<string> CompleteCallback = (s) => { SaveImageToLocalDrive_Base64(s, fileName); };
			m_coroutine = LoadImage(szURL, CompleteCallback);

			StartCoroutine(m_coroutine);
			return true;
		}

		public bool IsBase64String(string s)
		{
			s = s.Trim();
			return (s.Length % 4 == 0) && System.Text.RegularExpressions.Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,2}$", System.Text.RegularExpressions.RegexOptions.None );
		}
	}
}
