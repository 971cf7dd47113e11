namespace CYDAVIK.Core.ConnectivityManager
{
    using CYDAVIK.Core.Synapse.V1;

    /// <summary>
    /// Synapse Command to notify that the connection status has changed.
    /// </summary>
    public class ConnectionChangeStatusSC : SynapseCommand
    {
        /// <summary>
        /// If a device is connected to the internet.
        /// </summary>
        public bool HasConnection;
    }
}
