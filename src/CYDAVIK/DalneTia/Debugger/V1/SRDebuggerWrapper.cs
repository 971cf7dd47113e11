namespace CYDAVIK.DalneTia.Debugger.V1
{
    using UnityEngine;

    /// <summary>
    /// Sets up the SRDebugger in debug builds.
    /// </summary>
    public class SRDebuggerWrapper : MonoBehaviour
    {
        /// <summary>
        /// Creates the SRDebugger and adds the shake component when running a debug build.
        /// </summary>
        private void Awake()
        {
            // Only when running a debug build
            if (UnityEngine.Debug.isDebugBuild == true)
            {
                // Create the debugger prefab.
                Instantiate(Resources.Load("SRDebugger.Init") as GameObject);
                if (gameObject.GetComponent<OpenSRDebugOnShake>() == null)
                {
                    gameObject.AddComponent<OpenSRDebugOnShake>();
                }                
            }
        }        
    }
}
