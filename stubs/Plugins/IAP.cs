// Stand-in for the in-app billing plug-in (IAP, GooglePurchase, IAPProduct, GoogleIABEventListener).
// 課金しない: 購入は失敗、未消費アイテムなし。テストが IAP.testPurchaseSucceeds を立てた時だけ購入成功。
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class IAPProduct {
    public string productId;
}

public class GooglePurchase {
    public string productId;
    public string signature;
    public string originalJson;
}

public class GoogleIABEventListener : MonoBehaviour {
}

public static class IAP {
    // テスト専用: trueなら purchaseConsumableProduct_Android が成功する (ゲームもホストも触らない)
    public static bool testPurchaseSucceeds = false;

    // 未消費の購入アイテム (常に空)
    public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

    public static void init(string androidPublicKey) {
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) {
        var productList = new List<IAPProduct>();
        foreach (string sku in androidSkus) productList.Add(new IAPProduct { productId = sku });
        completionHandler(productList);
    }

    public static void purchaseConsumableProduct_Android(string productId, Action<bool, string, GooglePurchase> completionHandler) {
        if (!testPurchaseSucceeds) {
            Console.WriteLine("[Billing] purchase " + productId + ": failed (billing unavailable)");
            completionHandler(false, "billing unavailable", null);
            return;
        }
        long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var json = new Dictionary<string, object>() {
            {"orderId", "TEST." + productId + "." + time},
            {"productId", productId},
            {"purchaseTime", time},
            {"purchaseState", 0},
            {"purchaseToken", Guid.NewGuid().ToString("N")},
        };
        var purchase = new GooglePurchase { productId = productId, originalJson = MiniJSON.Json.Serialize(json) };
        purchase.signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchase.originalJson)));
        Console.WriteLine("[Billing] purchase " + productId + ": succeeded (test)");
        completionHandler(true, null, purchase);
    }

    public static void consumeOnly_Android(string productId, Action<bool, string, GooglePurchase> completionHandler) {
        Console.WriteLine("[Billing] consume " + productId + ": failed (not owned)");
        completionHandler(false, "item not owned", null);
    }
}
