/*
 * Turns a store SKU chosen in the UI into a purchase request. msgMap maps the SKU to a product
 * code, and code "300" opens the privacy panel instead. Other codes are dropped if already owned,
 * or granted locally in one case. Otherwise an Android call is made, and the product is requested
 * in its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppHandler : MonoBehaviour {

    private static Dictionary<string, string> msgMap = new Dictionary<string, string>() {
                              {"android.barbershop.purchased", "300"}, {"android.barbershop.unlockalllevels","301" }, {"android.barbershop.unlockall", "302"} };

    // Apply products for IAP
    public void MyBuyProduct(string prod)
    {
        Debug.Log("==ProductID:" + prod);
        if (msgMap.ContainsKey(prod) && msgMap[prod] == "300")
        {
            MonoSingleton<CallAndroidHelper>.instance.privacyCanva.OpenPanel();
        }
        else
        {
            // Once "UnlockAll" is stored, every request except "300" returns here without any
            // call.
            if (PlayerPrefs.GetString("UnlockAll") == "Unlocked")
            {
                return;
            }
            if (msgMap.ContainsKey(prod))
            {
                string code = msgMap[prod];
                // A CompletedLevels value of 10, which OnUnlockAllLevel writes, stops "301" from
                // being requested again.
                if (PlayerPrefs.GetInt("CompletedLevels") == 10 && code == "301")
                {
                    return;
                }
                // If ads are removed and levels are at 10, "302" is granted through OnSuccess with
                // amount 0, and no store request is made.
                if (MonoSingleton<CallAndroidHelper>.instance.RemoveAd && PlayerPrefs.GetInt("CompletedLevels") == 10 && code == "302")
                {
                    if (InAppConsoli.Instance)
                    {
                        InAppConsoli.Instance.OnSuccess(string.Empty, prod, 0);
                    }
                    return;
                }


                // GetProDuct runs only inside the CallAndroid "200" callback, so the product
                // request follows that call's reply.
                MonoSingleton<CallAndroidHelper>.instance.CallAndroid("200", (msg) =>
                {
                    MonoSingleton<CallAndroidHelper>.instance.GetProDuct(code);
                });
            }
        }
    }
	
	// Restore InApps
	public void Restore(){		
		IAPPlugin.RestorePurchases();
	}    
}
