/*
 * The popup shown when a web page the app needs could not be loaded: it names the page and tells
 * the user to check the connection.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.UI.Popups
{
    public static class OfflineWebview
    {
        public const string TITLE = "No connection";
        public const string MESSAGE = "This page could not be loaded. Please check your internet connection and try again.";

        public static void show(string url)
        {
            Transmitter.instance.Send(new ShowMessageSC { title = TITLE, message = MESSAGE + "\n" + url });
        }
    }
}
