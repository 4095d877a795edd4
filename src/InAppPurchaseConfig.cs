/*
 * Static catalogue of store products, built once by the static constructor. SKUList holds six
 * SKUs, which InAppPurchaseHelper.Init registers with the billing manager. The gold list holds
 * seven packs; its extra twelve tier is reachable only through SpecialSKU and
 * FindProductGoldBySKU. The money list pairs in-game currency amounts with whole-number prices and
 * a bonus label.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class InAppPurchaseConfig {
    public const string GoldTier2 = "com.dordevo.battlecarcraft.iap.gold2";
    public const string GoldTier5 = "com.dordevo.battlecarcraft.iap.gold5";
    public const string GoldTier10 = "com.dordevo.battlecarcraft.iap.gold10";
    public const string GoldTier20 = "com.dordevo.battlecarcraft.iap.gold20";
    public const string GoldTier30 = "com.dordevo.battlecarcraft.iap.gold30";
    public const string GoldTier50 = "com.dordevo.battlecarcraft.iap.gold50";
    public const string GoldTier12 = "com.dordevo.battlecarcraft.iap.gold12";        // // SpecialSKU

    /// <summary>
    /// A money pack: amount is the currency granted, price is its whole-number cost and productText
    /// is a bonus label; priceAmount is not set by the static constructor and stays 0.
    /// </summary>
    public class ProductMoney {
        public int amount;
        public int price;
        public string productText;

        public double priceAmount;
    }

    /// <summary>
    /// A gold pack keyed by store SKU. Price is a fixed yen display string, while priceAmount and
    /// currencyCode are not filled here and stay 0 and null.
    /// </summary>
    public class ProductGold {
        public string productIdentifier;
        public int amount;
        public string price;
        public string productText;

        public double priceAmount;
        public string currencyCode;
    }

    public static string SpecialSKU {
        get {
            return GoldTier12;
        }
    }

    public static List<string> SKUList;

    /// <summary>
    /// Packs are added cheapest first. The gold list places the twelve tier between the ten and
    /// twenty tiers, so its order differs from SKUList.
    /// </summary>
    static InAppPurchaseConfig() {
        List<string> skuList = new List<string>();
        skuList.Add(GoldTier2);
        skuList.Add(GoldTier5);
        skuList.Add(GoldTier10);
        skuList.Add(GoldTier20);
        skuList.Add(GoldTier30);
        // The twelve tier is left out of this list, so a loop over SKUList never reaches it.
        skuList.Add(GoldTier50);
        SKUList = skuList;

        List<ProductMoney> pMList = new List<ProductMoney>();
        pMList.Add(new ProductMoney{ amount = 20000, price = 2, productText = string.Empty } );
        // Bonus labels follow a base rate of 10000 per unit of price: a price of 5 gives a base of
        // 50000, and 55000 minus 50000 is the "5000 FREE" shown.
        pMList.Add(new ProductMoney{ amount = 55000, price = 5, productText = "5000 FREE" } );
        pMList.Add(new ProductMoney{ amount = 120000, price = 10, productText = "20000 FREE" } );
        pMList.Add(new ProductMoney{ amount = 260000, price = 20, productText = "60000 FREE" } );
        pMList.Add(new ProductMoney{ amount = 420000, price = 30, productText = "120000 FREE" } );
        pMList.Add(new ProductMoney{ amount = 750000, price = 50, productText = "250000 FREE" } );

        productMoneyList = pMList;

        List<ProductGold> pGList = new List<ProductGold>();
        pGList.Add(new ProductGold{ productIdentifier = GoldTier2, amount = 4, price = "¥200", productText = string.Empty } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier5, amount = 11, price = "¥500", productText = "1 FREE" } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier10, amount = 24, price = "¥1000", productText = "4 FREE" } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier12, amount = 36, price = "¥1200", productText = "12 FREE" } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier20, amount = 56, price = "¥2000", productText = "12 FREE" } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier30, amount = 96, price = "¥3000", productText = "24 FREE" } );
        pGList.Add(new ProductGold{ productIdentifier = GoldTier50, amount = 150, price = "¥5000", productText = "50 FREE" } );
        productGoldList = pGList;
    }
    static List<ProductMoney> productMoneyList;
    public static List<ProductMoney> ProductMoneyList {
        get {
            return productMoneyList;
        }
    }

    static List<ProductGold> productGoldList;
    public static List<ProductGold> ProductGoldList {
        get {
            return productGoldList;
        }
    }

    /// <summary>
    /// Linear search over the gold packs; an unknown SKU returns null.
    /// </summary>
    public static ProductGold FindProductGoldBySKU(string sku) {
        return productGoldList.Where(pm => pm.productIdentifier == sku).FirstOrDefault();
    }
}
