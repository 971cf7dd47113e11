/*
 * Sent when the store has completed a purchase; m_receipt is the store's receipt JSON ("Payload" and
 * "TransactionID"), which the webview posts to the site.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class IAPPurchaseSucceedSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<IAPPurchaseSucceedSC> { }

        public string m_receipt;

        public IAPPurchaseSucceedSC(string receipt)
        {
            m_receipt = receipt;
        }
    }
}
