/*
 * Checks the login form's email and password and shows a message for whichever is empty. When both
 * are filled, it turns on the loading indicator and input blocker and sends a CallLoginSC through
 * the Transmitter. ProcessLoginSuccess and ProcessLoginFailure turn the indicator and blocker off
 * again. Failure shows the incorrect-credentials message only for NotAuthorized.
 */
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BribeRex;
using BribeRex.Utility.V1;
using CYDAVIK.Core.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.UI.V1;

namespace CYDAVIK.WebServices.Authentication
{
	public class LoginModule : MonoBehaviour
	{
		public Text m_invalidCredsText;

		public GameObject m_inputBlocker;

        private GameObject m_view;

        private string m_errorEmailAndPassword = "Please enter an email address and password.";
        private string m_errorEmail = "Please enter an email address.";
        private string m_errorPassword = "Please enter a password.";
        private string m_errorNotAuthorized = "The email address or password you have entered is incorrect.";
        private string m_errorNetwork = "No network.";

		/// <summary>
		/// Keys used to read the form dictionary; if the form lacks one, the Dictionary indexer
		/// throws KeyNotFoundException.
		/// </summary>
		[SerializeField]
		private string m_usernameFieldKey = "username";
		[SerializeField]
		private string m_passwordFieldKey = "password";

        // the debug login is for testing in editor ONLY - DO NOT BUILD FOR DEVICE.
        // By binding ourselves to the CompileSymbol we enforce that rule.

        private void Start()
        {	

            // Both start hidden; the error appears on bad input and the blocker while a login is
            // pending.
            m_invalidCredsText.gameObject.SetActive(false);
            m_inputBlocker.SetActive(false);

        }

		public void OnDataEntered(Dictionary<string, string> formData)
		{
			string email = formData[m_usernameFieldKey];
			string password = formData[m_passwordFieldKey];

			// Both fields are checked together first so a single message covers two empty fields.
			if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(password))
			{
				m_invalidCredsText.gameObject.SetActive(true);
				m_invalidCredsText.text = m_errorEmailAndPassword;
			}
			else if (string.IsNullOrEmpty(email))
			{
				m_invalidCredsText.gameObject.SetActive(true);
				m_invalidCredsText.text = m_errorEmail;
			}
			else if (string.IsNullOrEmpty(password))
			{
				m_invalidCredsText.gameObject.SetActive(true);
				m_invalidCredsText.text = m_errorPassword;
			}
			else
			{
				SetProgressIndicatorEnabled(true);
				m_invalidCredsText.gameObject.SetActive(false);

				// The indicator and blocker stay on until ProcessLoginSuccess or
				// ProcessLoginFailure is called.
				CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CallLoginSC(email, password));
			}
		}

		/// <summary>
		/// Calls to this method are compiled in only where the DEBUG symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public void LoginWithDebugAccount(string email)
		{
			SetProgressIndicatorEnabled(true);
			m_invalidCredsText.gameObject.SetActive(false);

			CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CallLoginSC(email, "DEBUG_PASSWORD_PLACEHOLDER"));
		}

		/// <summary>
		/// Pairs the loading indicator with the input blocker so the form can't be used while a
		/// login is pending.
		/// </summary>
		protected void SetProgressIndicatorEnabled(bool enabled)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(enabled);

			m_inputBlocker.SetActive(enabled);
		}

        public void ProcessLoginSuccess()
        {
            SetProgressIndicatorEnabled(false);

            return;
        }

        public void ProcessLoginFailure( BribeRex.Utility.V1.LoginRequestCompleteSC.Result result )
        {
            SetProgressIndicatorEnabled(false);

            // A network error only clears the indicator; the error text stays as it was.
            if (result == BribeRex.Utility.V1.LoginRequestCompleteSC.Result.NetworkError)
            {
            }
            else if (result == BribeRex.Utility.V1.LoginRequestCompleteSC.Result.NotAuthorized)
            {
                m_invalidCredsText.gameObject.SetActive(true);
                m_invalidCredsText.text = m_errorNotAuthorized;
            }

         }
	}
}
