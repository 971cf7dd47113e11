using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using BribeRex.Utility.V1;
using BribeRex.Scene.V1;
using BribeRex.AgeGateSwipe.V1;

namespace BribeRex.Utility.V1
{

	public class MoreAppsController : MonoBehaviour
	{
		public UnityEvent m_done;

		public ParentGateCodeController m_parentGateController;
		public AgeGateSwipeController m_ageGateSwipeController;
		private bool m_leftApp = false;

		private Animator m_animator;

		void Awake()
		{
			TransitionManager.EnsureTransitionManager();
			m_animator = GetComponent<Animator>();
		}

		void OnEnable()
		{
			m_animator.SetTrigger("Show");
			
			AnalyticsUtilities.AnalyticsPageEvent(
				"music video member::music video home::music video more apps::music video more apps modal",
				"music video member::music video home",
				"music video member",
				"music video member::music video home",
				"music video member::music video home::music video more apps",
				"music video member::music video home::music video more apps::music video more apps modal");
			AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:moreAppsModal", null);
		}

		void Start()
		{

		}

		void Update()
		{

		}

		public void Close()
		{
			m_animator.SetTrigger("Hide");
			AnalyticsUtilities.AnalyticsLinkEvent("music video:more apps modal:close:x button");
		}

		public void OnIcon()
		{
			m_leftApp = false;
			StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, GoToAppStore));
			AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:moreApps:changeApp:ELA", null);
			AnalyticsUtilities.AnalyticsLinkEvent("music video:more apps modal:ELA:app icon:position 1");
		}

		public void OnButton()
		{
			m_leftApp = false;
			StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, GoToAppStore));
			AnalyticsUtilities.AnalyticsLinkEvent("music video:more apps modal:dalnetia:go to dalnetia");
			AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:moreApps:changeApp:ELA", null);
		}

		void GoToAppStore(ParentGateCodeController.Result result)
		{
#if !UNITY_EDITOR
			if (result == ParentGateCodeController.Result.Ok)
			{
				StartCoroutine( DeepLinkWaterfall("learnapp://partner-app.example/launchAndroidPartnerApp",
					"https://partner-app.example/launchAndroidPartnerApp"));
				
			}
#endif
		}

		public void OnHidden()
		{
			if(m_done != null)
			{
				m_done.Invoke();
			}
			gameObject.SetActive(false);
		}

		IEnumerator DeepLinkWaterfall(string deepLink, string deferredLink)
		{
			Application.OpenURL(deepLink);
			yield return new WaitForSeconds(1f);
			if (m_leftApp == true)
			{
				m_leftApp = false;
			}
			else
			{
				Application.OpenURL(deferredLink);
			}
		}
		
		void OnApplicationPause()
		{
			m_leftApp = true;
		}

		private void DeepLinkWaterfallAndroid(string deepLink, string deferredLink)
		{
			string dalneTiaPackageName = "mobi.dalnetia.academy_goo";
			
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject manager = jo.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject launchIntent = null;
			try
			{
				launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", dalneTiaPackageName);
			} catch (System.Exception)
			{
				m_leftApp = true;
			}
			if (m_leftApp==true)
			{
				Application.OpenURL(deferredLink);
			}
			else
				jo.Call("startActivity", launchIntent);
		}


	}
}
