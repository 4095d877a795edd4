// Stand-in for the Google Play billing plug-in (Stan's Assets Android Native): a store that never takes payment.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate {
	public string SKU;
	public string LocalizedPrice;
	public long PriceAmountMicros;
	public string PriceCurrencyCode;
	public string Title;
	public string Description;
}

public class GooglePurchaseTemplate {
	public string SKU;
	public string signature;
	public string orderId;
}

public class AndroidInventory {
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
}

public class BillingResult {
	public const int RESPONSE_OK = 0;
	public const int RESPONSE_ERROR = 6;

	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	// isSuccess is response == RESPONSE_OK.
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) {
		isSuccess = response == RESPONSE_OK;
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static Action<BillingResult> ActionBillingSetupFinished = delegate {};
	public static Action<BillingResult> ActionRetrieveProducsFinished = delegate {};
	public static Action<BillingResult> ActionProductPurchased = delegate {};
	public static Action<BillingResult> ActionProductConsumed = delegate {};

	public AndroidInventory inventory = new AndroidInventory();
	readonly List<string> skus = new List<string>();

	public void AddProduct(string sku) {
		if (!skus.Contains(sku))
			skus.Add(sku);
	}

	/// <summary>
	/// Reports success at once, inside this call, while the plug-in reports only after Google
	/// Play's billing service answers.
	/// </summary>
	public void loadStore() {
		ActionBillingSetupFinished(new BillingResult(BillingResult.RESPONSE_OK, "Billing connected"));
	}

	// One template per added SKU, named after it; there are no real prices here.
	public void retrieveProducDetails() {
		inventory.products.Clear();
		foreach (string sku in skus)
			inventory.products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, Description = sku, LocalizedPrice = "-", PriceAmountMicros = 0, PriceCurrencyCode = "" });
		ActionRetrieveProducsFinished(new BillingResult(BillingResult.RESPONSE_OK, "Products retrieved"));
	}

	// Always fails unpaid: no payment can be made through the stand-in.
	public void purchase(string sku, string developerPayload) {
		Debug.Log("AndroidInAppPurchaseManager: purchase of " + sku + " not paid");
		GooglePurchaseTemplate record = new GooglePurchaseTemplate { SKU = sku, signature = "", orderId = "" };
		ActionProductPurchased(new BillingResult(BillingResult.RESPONSE_ERROR, "Purchase failed: no payment", record));
	}
}
