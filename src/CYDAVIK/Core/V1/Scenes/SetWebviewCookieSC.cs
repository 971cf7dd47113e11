/*
 * Command carrying one cookie string for the webview; the value is fixed at construction.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using CYDAVIK.Core.Synapse.V1;

    public class SetWebviewCookieSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<SetWebviewCookieSC> { }
        public string m_cookie { get; private set; }

        public SetWebviewCookieSC(string cookie)
        {
            m_cookie = cookie;
        }
    }
}
