using System;
using System.Collections.Generic;
using UnityEngine;
using bradaTia;

/// <summary>
/// Bridge to the app's Java activity. CallAndroid sends a code: "100" and "101" are notices, and
/// "200" asks Java to confirm (a rewarded video, and InAppHandler.MyBuyProduct before every
/// purchase), running the callback when Java answers.
/// GetProDuct asks the store for a product; only a paid answer runs that product's action. Java
/// answers through JavaMessage: "code" for a pending call, "productId:paid" for a purchase. Off
/// Android there is no Java side: a callback runs at once, exit quits, and nothing can be bought.
/// </summary>
public class CallAndroidHelper : MonoSingleton<CallAndroidHelper>
{
    public class Product
    {
        public string ID;
        public Action action;
    }

    public PrivacyPanel privacyCanva;
    public bool RemoveAd;

    readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
    readonly Dictionary<string, Action<string>> pending = new Dictionary<string, Action<string>>();

    static bool OnAndroid
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }

    public void AddProuct(Product product)
    {
        products[product.ID] = product;
    }

    public void CallAndroid(string code, Action<string> callback)
    {
        if (!OnAndroid)
        {
            if (callback != null)
            {
                callback(code);
            }
            return;
        }
        if (callback != null)
        {
            pending[code] = callback;
        }
        gm.gmst_sendMsgToAndroid("u3dToJava_msg", code);
    }

    public void CallAndroidExit()
    {
        if (!OnAndroid)
        {
            Application.Quit();
            return;
        }
        gm.gmst_sendMsgToAndroid("u3dToJava_exit");
    }

    public void GetProDuct(string code)
    {
        if (!OnAndroid)
        {
            Debug.Log("No store off Android: product " + code + " was not bought.");
            return;
        }
        gm.gmst_sendMsgToAndroid("u3dToJava_pay", code);
    }

    /// <summary>
    /// Java's answers, sent to this object by name.
    /// </summary>
    public void JavaMessage(string msg)
    {
        string[] parts = msg.Split(':');
        Action<string> callback;
        if (pending.TryGetValue(parts[0], out callback))
        {
            pending.Remove(parts[0]);
            callback(msg);
            return;
        }
        Product product;
        if (parts.Length > 1 && parts[1] == "paid" && products.TryGetValue(parts[0], out product))
        {
            product.action();
            return;
        }
        Debug.Log("Java answer " + msg + " grants nothing.");
    }
}
