/*
 * Store-neutral product description and purchase outcome, shared by both store paths of
 * InAppPurchaseHelper.
 */
using UnityEngine;

public class InAppPurchaseProductInfo {
    public string sku;
    public string price;
    public double priceAmount;
    public string currencyCode;
    public string title;
    public string description;

    /// <summary>
    /// The iOS template's Price is copied as is into priceAmount.
    /// </summary>
    public InAppPurchaseProductInfo(IOSProductTemplate templ) {
        sku = templ.Id;
        price = templ.LocalizedPrice;
        priceAmount = templ.Price;
        currencyCode = templ.CurrencyCode;
        title = templ.DisplayName;
        description = templ.Description;
    }

    public InAppPurchaseProductInfo( GoogleProductTemplate templ) {
        sku = templ.SKU;
        price = templ.LocalizedPrice;
        // Micros are divided by one million, so 1990000 becomes 1.99.
        priceAmount = templ.PriceAmountMicros/1000000.0d;
        currencyCode = templ.PriceCurrencyCode;
        title = templ.Title;
        description = templ.Description;
    }
}

public class InAppPurchaseResult {
    public string sku;
    public string receipt;
    public string transactionId;    
    public bool sandbox;
    public bool isSuccess;
}
