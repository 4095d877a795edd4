/*
 * Routes store events from Android billing and iOS StoreKit into two app-level events,
 * OnProductsLoaded and OnProductPurchased. Init registers every SKU from
 * InAppPurchaseConfig.SKUList and subscribes the Android handlers once, then asks the billing
 * manager to load the store on each call. A successful billing setup triggers the product-details
 * request, whose result becomes a list of InAppPurchaseProductInfo. Buy starts a purchase, and its
 * outcome is converted into an InAppPurchaseResult. On iOS a purchased transaction is first
 * checked with the receipt endpoint before being reported.
 */
using UnityEngine;
using System.Collections.Generic;
using ANMiniJSON;

public class InAppPurchaseHelper {

    /// <summary>
    /// Both events start as empty delegates, so raising them with no subscriber does nothing.
    /// </summary>
    public static System.Action<List<InAppPurchaseProductInfo>> OnProductsLoaded = delegate(List<InAppPurchaseProductInfo> a) {};
    public static System.Action<InAppPurchaseResult> OnProductPurchased = delegate (InAppPurchaseResult a) {};

    static bool isInit = false;
    /// <summary>
    /// Set once a verification answers 21007 and never cleared, so it is copied into every later
    /// verified result.
    /// </summary>
    static bool sandbox = false;

    public static void Init() {
        if (!isInit) {
            foreach(string sku in InAppPurchaseConfig.SKUList) {
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(sku);
            }
            // Event Handlers
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinished;
            AndroidInAppPurchaseManager.ActionProductPurchased += OnBillingProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += (BillingResult obj) => {
                Debug.Log("consumed:" + obj.isSuccess + " " + obj.message);
            };
            isInit = true;
        }
        // Runs on every call, so calling Init again reloads the store without adding the handlers
        // twice.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
    }

    public static void LoadProducts() {
        if (!isInit)
            return;
        SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
    }

    public static void Buy(string sku) {
        if (!isInit)
            return;
        // Each purchase gets a fresh GUID as its request id.
        System.Guid guid = System.Guid.NewGuid();
        string requestId = guid.ToString();
        SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(sku, requestId);
    }

    static void OnStoreKitInitComplete(ISN_Result result) {
        if(result.IsSucceeded) {
            Debug.Log ("Inited successfully, Avaliable products count: " + ISN_Singleton<IOSInAppPurchaseManager>.instance.products.Count.ToString());

            List<InAppPurchaseProductInfo> infos = new List<InAppPurchaseProductInfo>();
            foreach (IOSProductTemplate p in ISN_Singleton<IOSInAppPurchaseManager>.instance.products)
            {
                InAppPurchaseProductInfo info = new InAppPurchaseProductInfo(p);
                infos.Add (info);
            }
            OnProductsLoaded(infos);
        } else {
            Debug.Log ("Failed in init Stoke Kit :(");
        }
    }

    static void OnTransactionComplete(IOSStoreKitResult response) {
        InAppPurchaseResult result = new InAppPurchaseResult();
        result.sku = response.ProductIdentifier;
        result.receipt = response.Receipt;
        
        switch(response.State) {
        case InAppPurchaseState.Purchased:
            result.isSuccess = true;
            // A purchase is reported only after receipt verification answers in
            // OnVerificationComplete. Restored, deferred and failed transactions are reported
            // straight away, and deferred counts as not successful.
            ISN_Singleton<IOSInAppPurchaseManager>.instance.verifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");
            break;
        case InAppPurchaseState.Restored:
            result.isSuccess = true;
            OnProductPurchased(result);
            break;
        case InAppPurchaseState.Deferred:
            result.isSuccess = false;
            OnProductPurchased(result);
            break;
        case InAppPurchaseState.Failed:
            result.isSuccess = false;
            OnProductPurchased(result);
            break;
        }
    }
    
    static void OnVerificationComplete(IOSStoreKitVerificationResponse response) {
        InAppPurchaseResult result = new InAppPurchaseResult();
        result.sku = response.productIdentifier;
        
        switch (response.status) {
        case 0:
            result.isSuccess = true;
            result.receipt = response.receipt;
            result.sandbox = sandbox;
            // The transaction id is read from receipt.transaction_id in the verification JSON.
            var dict = Json.Deserialize(response.originalJSON) as Dictionary<string, object>;
            var receiptDict = dict["receipt"] as Dictionary<string, object>;
            result.transactionId = (string)receiptDict["transaction_id"];
            OnProductPurchased(result);
            break;
        // The sandbox flag is set and the same last purchase is re-sent to the sandbox endpoint;
        // nothing is reported until that retry answers.
        case 21007:
            sandbox = true;
            ISN_Singleton<IOSInAppPurchaseManager>.instance.verifyLastPurchase("https://sandbox.itunes.apple.com/verifyReceipt");
            break;
        // Re-sent to the production endpoint; any other nonzero status is reported as a failure.
        case 21008:
            ISN_Singleton<IOSInAppPurchaseManager>.instance.verifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");
            break;
        default:
            result.isSuccess = false;
            OnProductPurchased(result);
            break;
        }
    }

    /// <summary>
    /// Product details are requested only when setup succeeded; the response is logged in both
    /// cases.
    /// </summary>
    static void OnBillingConnected(BillingResult result) {
        if (result.isSuccess) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
        }
        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    static void OnRetriveProductsFinished(BillingResult result) {
        // The list is built from the manager's inventory before the result is checked, but it is
        // raised only on success.
        List<InAppPurchaseProductInfo> infos = new List<InAppPurchaseProductInfo>();
        foreach (GoogleProductTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products)
        {
            InAppPurchaseProductInfo info = new InAppPurchaseProductInfo(p);
            infos.Add (info);
        }
        
        if (result.isSuccess) {        //Inventory contains true products info
            OnProductsLoaded(infos);
        } else {
            // request didnt finish with success
        }
        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    static void OnBillingProductPurchased(BillingResult result) {
        InAppPurchaseResult purchaseResult = new InAppPurchaseResult();
        // The billing signature is passed on as the receipt and the order id as the transaction
        // id; listeners are told of failures as well.
        purchaseResult.sku = result.purchase.SKU;
        purchaseResult.receipt = result.purchase.signature;
        purchaseResult.transactionId = result.purchase.orderId;

        if (result.isSuccess) {
            purchaseResult.isSuccess = true;
        } else {
            purchaseResult.isSuccess = false;
        }
        OnProductPurchased(purchaseResult);

        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message );
    }
}
