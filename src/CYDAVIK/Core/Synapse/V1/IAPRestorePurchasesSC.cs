/*
 * Asks the store to restore the purchases the account made before.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class IAPRestorePurchasesSC : SynapseCommand
    {
        public IAPRestorePurchasesSC() { }
    }
}
