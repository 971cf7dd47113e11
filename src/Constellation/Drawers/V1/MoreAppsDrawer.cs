/*
 * Shows a popup of other apps, making one option per app by cloning a template object under the
 * template's parent. "Show" and "Hide" animator triggers run the popup's animations. OnHidden
 * invokes m_done and deactivates the object. Each repopulate destroys the clones from the previous
 * call.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using CYDAVIK.AppSession.V1; 
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;

namespace Constellation.Drawers.V1
{
	public class MoreAppsDrawer : MonoBehaviour
	{
		private Animator m_animator;
		public GameObject otherAppTemplateGO;
		public UnityEvent m_done;
		public ParentGateCodeController m_parentGateController;
		private List<GameObject> createdotherAppOptionGOs = new List<GameObject>();
		
		protected string VO_OPEN_ASSETPATH = "more_apps.mp3";

		protected void Awake()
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

		public void Close()
		{
			m_animator.SetTrigger("Hide");
			AnalyticsUtilities.AnalyticsLinkEvent("music video:more apps modal:close:x button");
		}

		public void PopulateMoreAppsDrawer(List<EnumeratedApp> otherAppsInfos)
		{
			
			// A null or empty list leaves the options already shown in place.
			if(otherAppsInfos == null || otherAppsInfos.Count == 0)
			{
				return;
			}
			
			// cleanup unwanted GOs
			foreach(GameObject go in createdotherAppOptionGOs)
			{
				Destroy(go);
			}
			createdotherAppOptionGOs.Clear();
			
			
			foreach (EnumeratedApp otherAppObj in otherAppsInfos)
			{
				// Each clone is tracked before its component check, so the next repopulate also
				// destroys clones that lack an option component.
				GameObject appOptionGO = Instantiate(otherAppTemplateGO, otherAppTemplateGO.transform.parent);
				createdotherAppOptionGOs.Add(appOptionGO);

                MoreAppsDrawerOption apd = appOptionGO.GetComponent<MoreAppsDrawerOption>();
                // A clone without MoreAppsDrawerOption is not filled in and is not set active
                // here.
                if (apd == null) {
                    continue;
                }

				apd.UpdateOptionWithInfo(otherAppObj, m_parentGateController);
				appOptionGO.SetActive(true);
			}
		}

		public void OnHidden()
		{
			if(m_done != null)
			{
				m_done.Invoke();
			}
			gameObject.SetActive(false);
		}
	}
	
}
