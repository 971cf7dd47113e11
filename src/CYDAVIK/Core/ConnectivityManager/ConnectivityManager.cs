namespace CYDAVIK.Core.ConnectivityManager
{
    using CYDAVIK.Core.Synapse.V1;
    using CYDAVIK.UI.V1;
    using UnityEngine;

    /// <summary>
    /// Native mobile connection manager that tracks the connection status and sends an event when it changes.
    /// </summary>
    public class ConnectivityManager : MonoBehaviour, ISynapseListener<ConnectionChangeStatusSC>
    {
        [SerializeField] private bool _hasConnection = true;

        #region Android plugin variables
        private const float RETRY_SECONDS = 3.0f;
        private AndroidJavaObject m_currentActivity;
        private AndroidJavaObject m_pluginObject;
        #endregion

        /// <summary>
        /// The singleton instance of the ConnectivityManager if one is used.
        /// </summary>
        protected static ConnectivityManager m_instance;

        /// <summary>
        /// Use when you need a ConnectivityManager instance.
        /// </summary>
        public static ConnectivityManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Creates the singleton instance and calls the platform specific initialization methods.
        /// </summary>
        protected virtual void Awake()
        {
            m_instance = this;
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                m_currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                m_pluginObject = new AndroidJavaObject("com.cydavik.unityplugins.NativeWrapper");
            }
        }

        /// <summary>
        /// Checks to see if there is internet connection available.
        /// </summary>
        /// <returns>If there is internet connection or not.</returns>
        public bool IsNetworkConnected()
        {
            // Start from the last known connection state.
            var valueHasConnection = _hasConnection;

            // Without the native plugin the last known state is kept.
            if (m_pluginObject != null)
            {
                valueHasConnection = m_pluginObject.Call<bool>("isNetworkConnected", m_currentActivity);
            }

            // Final value throughout the game, is this updated value.
            Debug.Log("ConnectivityManager: IsNetworkConnected: New value is: " + valueHasConnection + ". The previous value was: " + _hasConnection);
            if (valueHasConnection != _hasConnection)
            {
                _hasConnection = valueHasConnection;
                Transmitter.instance.Send(new ConnectionChangeStatusSC { HasConnection = valueHasConnection });
            }

            return _hasConnection;
        }

        /// <summary>
        /// Deals with the Android specific onConnectivityEvent message
        /// </summary>
        /// <param name="value">The message sent from the Android side.</param>
        public void OnConnectivityEvent(string value)
        {
            var valueHasConnection = _hasConnection;
            if (!string.IsNullOrEmpty(value))
            {
                valueHasConnection = value.Equals("true");
            }

            // Final value throughout the game, is this updated value.
            Debug.Log("ConnectivityManager: OnConnectivityEvent: New value is: " + valueHasConnection + ". The previous value was: " + _hasConnection);
            if (valueHasConnection != _hasConnection)
            {
                _hasConnection = valueHasConnection;
                Transmitter.instance.Send(new ConnectionChangeStatusSC { HasConnection = valueHasConnection });
            }
        }

        /// <summary>
        /// Check for network connectivity when the app restarts from stop mode.
        /// </summary>
        /// <param name="paused">Whether the application is paused or not.</param>
        protected void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                IsNetworkConnected();
            }
        }

        #region Synapse Handler
        /// <inheritdoc />
        public virtual void HandleSC(ConnectionChangeStatusSC command)
        {
            // Hide loading indicator
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            if (!this.IsNetworkConnected())
            {
                this.OpenPopup("POPUP_OFFLINE_WARNING");
            }
            else
            {
                this.OpenPopup("POPUP_ONLINE_WARNING");
            }
        }
        #endregion

        #region Popup 
        private void OpenPopup(string p_popup)
        {
            // Hide all popups
            Transmitter.instance.Send(new HideAllMessageWindowsSC());

            // Show the requested popup
            Transmitter.instance.Send(new DalneTia.Popups.OpenPopupSC(p_popup));
        }
        #endregion
    }
}
