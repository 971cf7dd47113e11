/*
 * Runs a forgot-password dialog from opening to the request's outcome. Awake finds the child error
 * text and email field and subscribes to the dialog animator's done event. OnEnable resets the
 * result to Cancel, hides the error and logs a page view. OnSend checks the email, posts a reset
 * request and shows a loading indicator. The success callback either shows a not-authorized error
 * or sets Success and starts the hide animation, and when that animation ends OnDialogAnimatorDone
 * opens the success dialog; a failed request shows an offline message instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using BribeRex.Utility.V1;
using CYDAVIK.WebServices.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.Core.V1;
using BribeRex;

namespace BribeRex.Utility.V1
{
	public class ForgotPasswordController : MonoBehaviour
	{

		/// <summary>
		/// Payload type for the reset response; its converter also accepts a bare boolean in place
		/// of an object.
		/// </summary>
		public class ForgotPasswordPayload : Payload
		{
			public class Converter : Newtonsoft.Json.JsonConverter
			{
				public override bool CanConvert(Type objectType)
				{
					return typeof(ForgotPasswordPayload).IsAssignableFrom(objectType);
				}
				public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, 
					object existingValue, Newtonsoft.Json.JsonSerializer serializer)
				{
					Newtonsoft.Json.Linq.JToken jsonToken = Newtonsoft.Json.Linq.JToken.Load(reader);

					// A JSON literal true becomes an empty payload, because a boolean can't be
					// mapped onto an object's fields; any other token, false included, goes
					// through ToObject.
					if( jsonToken.Type == Newtonsoft.Json.Linq.JTokenType.Boolean && (bool)jsonToken )
						return new ForgotPasswordPayload();

					return jsonToken.ToObject<ForgotPasswordPayload>();
				}
				/// <summary>
				/// Writing uses the serializer's normal handling; only reading has a special case.
				/// </summary>
				public override void WriteJson (Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
				{
					serializer.Serialize(writer, value);
				}
			}
		}

		public class ForgotPasswordResponse : CYDAVIKWebServicesResponse<Payload>
		{
			/// <summary>
			/// Routed through the converter so that a payload of true still yields a non-null
			/// ForgotPasswordPayload.
			/// </summary>
			[Newtonsoft.Json.JsonProperty("payload"), Newtonsoft.Json.JsonConverter(typeof(ForgotPasswordPayload.Converter))]
			public ForgotPasswordPayload m_payload;
		}

		/// <summary>
		/// Only Success changes behaviour: OnDialogAnimatorDone opens the success dialog for it
		/// alone.
		/// </summary>
		public enum Result
		{
			Success,
			Cancel,
			Error,
		}

		/// <summary>
		/// Activated after the hide animation finishes, and only when the reset request succeeded.
		/// </summary>
		public GameObject m_successDialog;

		// Private members

		private InputField m_inputField;
		private Text m_errorText;
		private DialogAnimator m_dialogAnimator;

		private string m_errorNoEmail = "Please enter an email address.";
		private string m_errorNotAuthorized = "This email address is not associated with a learnapp.example member.";
		private string m_errorOffline = "You are offline. Please check your network connection and try again.";

		/// <summary>
		/// Stays Cancel unless the server confirms the reset, so a dialog closed any other way just
		/// hides.
		/// </summary>
		private Result m_result = Result.Cancel;

		/// <summary>
		/// Awake runs before the first OnEnable, so the lookups below are done before OnEnable
		/// checks m_errorText.
		/// </summary>
		private void Awake()
		{
			m_errorText = FindComponent<Text>("Popup/text-error");
			m_inputField = FindComponent<InputField>("Popup/Email");

			m_dialogAnimator = GetComponent<DialogAnimator>();

			// Subscribed once here rather than in OnEnable, so reopening the dialog doesn't stack
			// duplicate handlers.
			m_dialogAnimator.m_done.AddListener(OnDialogAnimatorDone);
		}

		private void OnEnable()
		{
			// Reset on each opening so a success from an earlier opening can't reopen the success
			// dialog.
			m_result = Result.Cancel;

			if (m_errorText != null)
			{
				m_errorText.gameObject.SetActive(false);
			}

			//############## Analytics ##############
		    string strPage = "music video non-member::music video login::music video forgot password::music video forgot password modal";
		    string strSite = "music video non-member::music video login";
		    string strPageParent = "music video non-member";
		    string pageLevel_1 = "music video non-member::music video login";
		    string pageLevel_2 = "music video non-member::music video login::music video forgot password";
		    string pageLevel_3 = "music video non-member::music video login::music video forgot password::music video forgot password modal";
		         
		    AnalyticsUtilities.AnalyticsPageEvent(strPage, strSite, strPageParent, pageLevel_1, pageLevel_2, pageLevel_3);
		    AnalyticsUtilities.AnalyticsCustomEvent("@login:forgotPasswordModal", null);


		}

		/// <summary>
		/// Fires when the hide animation ends, whether it was started by a successful send or by
		/// OnClose.
		/// </summary>
		private void OnDialogAnimatorDone()
		{
			if (m_result == Result.Success)
			{
				m_successDialog.SetActive(true);
			}
		}

		public void OnSend()
		{
			//############## Analytics ##############
			string strLink;
			strLink = "music video:login:forgot password modal:send";
			AnalyticsUtilities.AnalyticsLinkEvent(strLink);

			string email = m_inputField.text;
		
			// An empty field stops here with a message and sends no request.
			if (string.IsNullOrEmpty(email))
			{
				m_errorText.gameObject.SetActive(true);
				m_errorText.text = m_errorNoEmail;
			}
			else
			{
				m_errorText.gameObject.SetActive(false);

	            Dictionary<string, string> data = new Dictionary<string, string>();
				data.Add("arguments", Newtonsoft.Json.JsonConvert.SerializeObject(new string[] { email, "" }));

				// The same handler is passed for both failure callbacks, so either kind of failure
				// shows the offline message.
				WebServicesWrapper.instance.ApiRequestWithEndpoint<ForgotPasswordResponse>("user_reset_account_password", data, 
					OnForgotPasswordSuccess, OnForgotPasswordFailure, OnForgotPasswordFailure, WebServicesWrapper.LocaleIdPayloadMode.PAYLOAD_AND_URI);

				// Both callbacks hide this indicator again; OnClose reads it to tell whether a
				// request is still pending.
				LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
			}
		}

		private void OnForgotPasswordSuccess(ForgotPasswordResponse response)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			// A reply that arrives but reports failure is treated as an unknown email; the dialog
			// stays open for another try.
			if (!response.m_success)
			{
				m_errorText.gameObject.SetActive(true);
				m_errorText.text = m_errorNotAuthorized;
			}
			else
			{

				// Set before the hide animation starts so that OnDialogAnimatorDone sees Success
				// when the animation ends.
				m_result = Result.Success;
				m_dialogAnimator.PlayHideAnimation();

				// Send out analytics
				AnalyticsUtilities.AnalyticsCustomEvent("@login:forgotPassword:emailSent", null);

			}
		}

		private void OnForgotPasswordFailure()
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

			m_errorText.gameObject.SetActive(true);
			m_errorText.text = m_errorOffline;
		}

		public void OnClose()
		{

			//############## Analytics ##############
	        string strPage = "music video non-member::music video login::music video login::music video login main";
		    string strSite = "music video non-member::music video login";
		    string strPageParent = "music video non-member";
		    string pageLevel_1 = "music video non-member::music video login";
		    string pageLevel_2 = "music video non-member::music video login::music video login";
		    string pageLevel_3 = "music video non-member::music video login::music video login::music video login main";
	         
			AnalyticsUtilities.AnalyticsPageEvent(strPage, strSite, strPageParent, pageLevel_1, pageLevel_2, pageLevel_3);

			// Closing is ignored while the loading indicator is up, so the dialog can't hide while
			// a reset request is pending.
			if (!LoadingIndicatorHandler.instance.IsShowing())
			{
				m_dialogAnimator.PlayHideAnimation();
			}
		}

		/// <summary>
		/// Looks up a child by a path relative to this object; returns null when no child matches
		/// the path.
		/// </summary>
		private T FindComponent<T>(string parentName) where T : class
		{
			Transform transform = base.transform.Find(parentName);
			if (transform != null)
			{
				return transform.GetComponent<T>();
			}
			return null;
		}
	}
}
