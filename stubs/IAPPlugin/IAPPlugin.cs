// Stand-in for the store's billing plugin: a billing service, not rebuilt. There is no store here,
// so every purchase answers unpaid and nothing is granted or restored.
using UnityEngine;

public static class IAPPlugin
{
    public static void BuyProduct(string sku) => Debug.Log("IAPPlugin: no store here; " + sku + " was not bought.");
    public static void RestorePurchases() => Debug.Log("IAPPlugin: no store here; nothing was restored.");
}
