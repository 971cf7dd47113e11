using UnityEngine;
using CYDAVIK.DalneTia.UserData;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using CYDAVIK.AppSession.V1;
using TMPro;
using UnityEngine.UI;
using CYDAVIK.Deeplink.V1;
using System.IO;


namespace Constellation.Drawers.V1
{
    public class MoreAppsDrawerOption : MonoBehaviour {
        
        public TextMeshProUGUI appNameLabel;
        public Image appUIImage;
        public GameObject shadowAndroid;
		public GameObject shadowIOS;
        private ParentGateCodeController m_parentGateController;
        private EnumeratedApp appDataModel;
        
        public void UpdateOptionWithInfo(EnumeratedApp inAppDataModel, ParentGateCodeController inParentGateController)
        {
            m_parentGateController = inParentGateController;
            appDataModel = inAppDataModel;
            appNameLabel.text = inAppDataModel.m_app_label;
            
            Button optionBtn = this.GetComponent<Button>();
            optionBtn.onClick.AddListener(OpenExternalApp);

            // no icon, do not load one
            if (ConstellationSessionManager.Instance.bundleIDsWithIcons.ContainsKey(inAppDataModel.m_bundle_id) == false)
            {
                return;
			}

			// update image
			Texture2D tex = ConstellationSessionManager.Instance.bundleIDsWithIcons[inAppDataModel.m_bundle_id];
			if (tex == null)
			{
				return;
			}
			
			Sprite newSprite = Sprite.Create (tex, 
													new Rect (0, 0, tex.width, tex.height), 
													Vector2.zero);
			
			// the texture does not match the Slot -- match the Icon in the point of frame
			float fillFactor = Utilities.GetFillMultiplyFactor(newSprite.rect.size, appUIImage.rectTransform.sizeDelta);
			appUIImage.rectTransform.sizeDelta = new Rect(0, 0, tex.width * fillFactor, tex.height * fillFactor ).size;


			appUIImage.sprite = newSprite;
			shadowAndroid.SetActive(true);
			shadowIOS.SetActive(false);
        }
        
        public void OpenExternalApp()
        {
            
            string analyticsMessage = string.Format("@musicVideo:moreApps:changeApp:{0}", appDataModel.m_app_label);
            AnalyticsUtilities.AnalyticsCustomEvent(analyticsMessage,null);

            // plays the animation and opens the app
			LinkoutController.SendDeepLinkMessageWithParentGate(appDataModel.m_deep_link, OpenParentGateAndMarketPage, null, null);
		}

        // opens the parent gate and the app
        public void OpenParentGateAndMarketPage(string deepLink)
        {
#if !UNITY_EDITOR
			StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, (ParentGateCodeController.Result result) => { GoToMarketPage(result, deepLink); }));
#endif
		}

		private void GoToMarketPage(ParentGateCodeController.Result result, string deepLink)
		{
			if (result == ParentGateCodeController.Result.Ok)
			{
				DeepLinkMessenger.OpenMarketPage(deepLink);
			}
		}
    }
}
