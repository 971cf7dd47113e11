using UnityEngine;
using System.Collections;

namespace CYDAVIK.UI.V1{
    /// <summary>
    /// This class is used to activit and deactivate the loading spinners from the native UI system.
    /// </summary>
    /// <remarks>This class uses Singleton's, as we have a single entry point(menu, for network delegation).</remarks>
    public class LoadingIndicatorHandler : MonoBehaviour {
        
        /// <summary>
        /// Get the singleton instance of the LoadingIndicator.
        /// </summary>
        /// <value>The singleton get/set.</value>
        public static LoadingIndicatorHandler instance { get; private set; }
		
		/// <summary>
		/// Android Advertising ID fetched from java class.
		/// </summary>
        public string m_advertisingID = string.Empty;
		
        /// <summary>
        /// Local drawn so that we can verify that Unity understand there is into the instance.
        /// </summary>
        private bool m_ShowDraw = false;

        /// <summary>
        /// Whether the indicator was showing when the app was paused.
        /// </summary>
        private bool m_ShowOnResume = false;
        
        /// <summary>
        /// Simple 'delay' for safey
        /// </summary>
        private const int m_countTurnOff = 4;

        /// <summary>
        /// Required to pull native static bool's from OS.
        /// </summary>
        private AndroidJavaObject m_currentActivity;
    
        /// <summary>
        /// Refernce to the NativeWrapper DLL, so that we can make calls.
        /// </summary>
        private AndroidJavaObject m_pluginObject;
        
        /// <summary>
        /// Width of the shell control
        /// </summary>
        private int m_knownShellWidth = 0;

        /// <summary>
        /// <para>Simple construction that we can see changes happen reguraly</para>
        /// </summary>
        private void Awake(){
            
			if(instance != null) {

                Debug.LogWarning("LoadingIndicatorHandler: Destroying duplicate instance of component.");

                Destroy(this);

            } else {

                instance = this;

                DontDestroyOnLoad(gameObject);

                Debug.Log("LoadingIndicatorHandler: Instanced, with instance-id: " + this.GetInstanceID());

			}
        }

        /// <summary>
        /// <para>Create a link into our DLL Wrapped in Java if running on Android.</para>
        /// <para>Slightly confusing... since androidJavaObject returns a native class.</para>
        /// </summary>
        private void Start (){
            if(Application.platform == RuntimePlatform.Android){
                AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                m_currentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
                m_pluginObject = new AndroidJavaObject ("com.cydavik.unityplugins.NativeWrapper");
                Debug.Log("LoadingIndicatorHandler: NativeWrapper started.");

                if (m_pluginObject != null) {
                    m_advertisingID = m_pluginObject.Call<string>("getFBAdvertisingId", m_currentActivity);
                    Debug.Log("LoadingIndicatorHandler: m_advertisingID is: " + m_advertisingID);
                } 
                else {
                    Debug.LogError("LoadingIndicatorHandler: Unable to access native wrapper to retrieve advertising ID.");
                }
            }
        }
        
        /// <summary>
        /// <para>Called whenever you want to turn on or off the native ActivitySpinner.</para>
        /// <para>Calls Android native when wanting to turn back off for safety.</para>
        /// </summary>
        /// <param name="show"></param>
        public void ShowProgressIndicator(bool show){
			//if already at state, dont do anything
			if(m_ShowDraw == show){
				return;
			}
			
			//Set local instance
            m_ShowDraw = show;
            
            if (Application.platform == RuntimePlatform.Android && m_pluginObject != null) {
                if (show == false) {
                    //We wait a second to give us the network some time to complete... this is
                    //a hack fix and may cause some issues, but it fails fail to turn off the loading indicator.
                    //An issue is submitted with this that sates the missing indicator is a second indictor
                    //underloading.
                    StartCoroutine(SafetyNetTurnOff());
                } else {
                    // Call the java method
                    m_pluginObject.Call("activityIndicator", m_currentActivity, show, m_knownShellWidth);
                }
            }

            Debug.LogWarning("LoadingIndicator: " + show);
        }
        
        /// <summary>
        /// <para>Attempts to turn our loading spinner back off after N seconds... allowing networking</para>
        /// <para>to complete transactions, or resume.</para>
        /// <para>THIS IS A HACK- there is probably a better way to handle this but was needing to fix</para>
        /// <para>the edge case.  Without this, things just continue to run.</para>
        /// </summary>
        private IEnumerator SafetyNetTurnOff(){
            for(int x = 0; x < m_countTurnOff; x++) {
                if(!m_ShowDraw){
                    m_pluginObject.Call("activityIndicator", m_currentActivity, false, m_knownShellWidth);
                    yield return new WaitForSeconds(1.0f);
                }
            }
        }

        /// <summary>
        /// <para>Allows you to know if the Loading dialog is active or not...</para>
        /// <para>Helps calling methods know if they can show.</para>
        /// </summary>
        public bool IsShowing(){
            return m_ShowDraw;
        }
        
        void OnGUI(){
        }
		
		public void UpdateShellWidth(int inNewShellWidth){
		   m_knownShellWidth = inNewShellWidth;
		}

        /// <summary>
        /// Hides the indicator while the app is paused and shows it again on resume, if it was showing.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                m_ShowOnResume = m_ShowDraw;
            }
            if (m_ShowOnResume)
            {
                ShowProgressIndicator(!paused);
            }
        }
    }
}
