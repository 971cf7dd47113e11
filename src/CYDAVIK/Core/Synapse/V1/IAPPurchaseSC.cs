/*
 * Asks the store to buy the product with that id; IAPPurchaseSucceedSC follows a completed purchase.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class IAPPurchaseSC : SynapseCommand
    {
        public string m_productId;

        public IAPPurchaseSC(string productId)
        {
            m_productId = productId;
        }
    }
}
