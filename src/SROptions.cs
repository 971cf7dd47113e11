/*
 * Exposes debug actions and values in the SRDebugger panel through a single static SROptions
 * instance, grouped by Category and ordered by the nested Sort attribute. The entries read or
 * drive the ConnectivityManager, the server address in AppData and popup messages sent over the
 * Transmitter.
 */
using System;
using System.ComponentModel;
using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.Core.Synapse.V1;

/// <summary>
/// Options shown in the SRDebugger panel.
/// </summary>
public class SROptions
{
    public SROptions()
    {
    }

    static readonly SROptions _current = new SROptions();

    public event SROptionsPropertyChanged PropertyChanged;

    #region Properties

    #region Connectivitiy Manager

    [Category("Connectivity Manager")]
    [Sort(301)]
    public void LogDetails()
    {
        if (ConnectivityManager.Instance == null)
        {
            UnityEngine.Debug.Log("Connectivitymanager instance is null");
            return;
        }
        UnityEngine.Debug.Log(ConnectivityManager.Instance.ToString());
    }

    [Sort(302), Category("Connectivity Manager")]
    public string PingStatus
    {
        // Reading this is not passive: IsNetworkConnected may update the stored state and
        // broadcast a ConnectionChangeStatusSC, so opening the panel can trigger the connectivity
        // popup.
        get { return ConnectivityManager.Instance != null && ConnectivityManager.Instance.IsNetworkConnected() ? "OK" : "Bad"; }
    }

    #endregion Connectivitiy Manager

    #endregion Properties

    #region Implementation

    public static SROptions Current
    {
        get { return _current; }
    }

    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }
    }

    #endregion Implementation

    /// <summary>
    /// Reads and writes AppData.ServerURI directly; changing the value alone does not log out,
    /// which SetServer does.
    /// </summary>
    [DisplayName("API Server"), Category("Server")]
    public string APIServer
    {
        get
        {
            return CYDAVIK.Core.V1.AppData.AppData.ServerURI;
        }
        set
        {
            CYDAVIK.Core.V1.AppData.AppData.ServerURI = value;
        }
    }

    [DisplayName("Update Server + Logout"), Category("Server")]
    public void SetServer()
    {
        UnityEngine.Debug.Log("SRDebugger: Logging out now.");
        // The address sent is whatever APIServer currently returns, which is the value last set in
        // the panel, and logout with cleared save data follows.
        Transmitter.instance.Send(new CYDAVIK.Core.Synapse.V1.ChangeServerSC(APIServer));
        ConstellationSessionManager.Instance.LogoutAndClearSaveData();
    }

    #region Disconnect

    [DisplayName("Disconnect"), Category("Connectivity")]
    public void Disconnect()
    {
        // HasConnection is left false, but ConnectivityManager.HandleSC does not read it: it
        // re-checks the network and shows the offline or online popup from that result.
        Transmitter.instance.Send(new ConnectionChangeStatusSC());
    }

    #endregion Disconnect

    #region Popups

    [Category("Popups"), DisplayName("Rate this app popup (ONLY UI PURPOSES)")]
    public void TriggerRateAppPopup()
    {
        Transmitter.instance.Send(new ForceShowRatingPromptSC());

        // Close SR Debugger
        HideSRDebugger();
    }

    #endregion Popups

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : System.Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    /// <summary>
    /// Inside this class, the DisplayName attribute used above resolves to this nested type rather
    /// than System.ComponentModel.DisplayNameAttribute, because nested types are found before
    /// imported namespaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// This function is a wrapper to hide the debug panel.
    /// </summary>
    public void HideSRDebugger()
    {
        SRDebug.Instance.HideDebugPanel();

    }
}
