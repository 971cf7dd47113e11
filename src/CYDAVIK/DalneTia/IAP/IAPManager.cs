/*
 * The in-app purchase service, kept on the persistent object with the app's other managers. Once the
 * app's config is loaded it opens the store with the config's products. A page's purchase (IAPPurchaseSC)
 * buys the product and a restore (IAPRestorePurchasesSC) asks the store for the purchases made before;
 * each purchase the store completes is handed on as IAPPurchaseSucceedSC with the store's receipt, which
 * the webview posts to the site. A purchase that fails hides the spinner the page's purchase showed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.UI.V1;

namespace CYDAVIK.DalneTia.IAP
{
    public class IAPManager : MonoBehaviour, IStoreListener, ISynapseListener<AppDataLoadedSC>,
        ISynapseListener<IAPPurchaseSC>, ISynapseListener<IAPRestorePurchasesSC>
    {
        private IStoreController m_storeController = null;
        private IExtensionProvider m_storeExtensions = null;

        public void HandleSC(AppDataLoadedSC command)
        {
            if (m_storeController != null || AppData.IapProducts == null)
                return;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string productId in AppData.IapProducts)
                builder.AddProduct(productId, ProductType.Subscription);
            UnityPurchasing.Initialize(this, builder);
        }

        public void HandleSC(IAPPurchaseSC command)
        {
            if (m_storeController == null)
            {
                Debug.LogError("IAPManager: The store is not available. Cannot buy " + command.m_productId);
                LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
                return;
            }
            Debug.Log("IAPManager: Buying " + command.m_productId);
            m_storeController.InitiatePurchase(command.m_productId);
        }

        public void HandleSC(IAPRestorePurchasesSC command)
        {
            if (m_storeExtensions == null)
            {
                Debug.LogError("IAPManager: The store is not available. Cannot restore purchases.");
                return;
            }
            m_storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(result => Debug.Log("IAPManager: Purchases restored: " + result));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("IAPManager: Store initialized.");
            m_storeController = controller;
            m_storeExtensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("IAPManager: Store initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("IAPManager: Purchase of " + e.purchasedProduct.definition.id + " completed.");
            Transmitter.instance.Send(new IAPPurchaseSucceedSC(e.purchasedProduct.receipt));
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.LogWarning("IAPManager: Purchase of " + product.definition.id + " failed: " + reason);
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }
    }
}
