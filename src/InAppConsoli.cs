/*
 * Registers three purchase callbacks with the Android helper on Awake and exposes itself through a
 * static Instance. OnSuccess maps store SKU strings onto the same unlock routines. Each routine
 * writes PlayerPrefs and Global flags and then plays a sound if an AdsManager exists.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
	
public class InAppConsoli : MonoBehaviour {

	public static InAppConsoli Instance;

	public Action<int> InAppFired;

	void Awake()
	{
		// Instance is set before any products are registered; InAppHandler checks it for null and
		// calls OnSuccess through it.
		Instance = this;
		Debug.Log("==MARK:InitProduct");
		MonoSingleton<CallAndroidHelper>.instance.AddProuct(new CallAndroidHelper.Product()
		{
			ID = "300",
			action = () =>
			{
				OnRemoveAds();
				PlaySound();
				// RemoveAd on the helper is what InAppHandler reads when deciding whether product
				// "302" can be granted without a store call.
				MonoSingleton<CallAndroidHelper>.instance.RemoveAd = true;
			}
		});

		MonoSingleton<CallAndroidHelper>.instance.AddProuct(new CallAndroidHelper.Product()
		{
			ID = "301",
			action = () =>
			{
				OnUnlockAllLevel();
				PlaySound();
			}
		});

		MonoSingleton<CallAndroidHelper>.instance.AddProuct(new CallAndroidHelper.Product()
		{
			ID = "302",
			action = () =>
			{
				OnUnlockAll();
				PlaySound();
				MonoSingleton<CallAndroidHelper>.instance.RemoveAd = true;
			}
		});

	}
	
	// Made Success apply
	public void OnSuccess(string prod_name, string sku, float amount){

        Debug.Log("On Success Call");
		// These SKUs are the same keys as InAppHandler's msgMap; an unknown SKU matches no case,
		// so only the log line runs.
		switch (sku) {

		case "android.barbershop.purchased":
			OnRemoveAds();
			PlaySound();
			break;			
			
		case "android.barbershop.unlockalllevels":
			OnUnlockAllLevel();
			PlaySound();
			break;			

		case "android.barbershop.unlockall":
			OnUnlockAll();
			PlaySound();
			break;			
		}

	}
	
	// Unlock all IAP made
	static void OnUnlockAll(){	
		// Writes "UnlockPremium" and "UnlockAll", the key that InAppHandler, LcokedPickable,
		// EnvoirnmentSelection and Main_Menu read.
		PlayerPrefs.SetString ("UnlockPremium", "Unlocked");				
		Global.hasPremium = true;
		PlayerPrefs.SetString ("UnlockAll", "Unlocked");
		
	}
	
	// Unlock all levels IAP made
	static void OnUnlockAllLevel(){

		// InAppHandler compares this stored 10 to skip requesting "301" again.
		PlayerPrefs.SetInt ("CompletedLevels", 10);

		// The EnvoirnmentSelection object is refreshed only when the scene at build index 2 is
		// active.
		if(SceneManager.GetActiveScene().buildIndex==2){
			GameObject.Find("EnvoirnmentSelection").GetComponent<EnvoirnmentSelection>().InAppAllLevels();
		}
	}
	
	// Remove Ads IAP made
	static void OnRemoveAds(){

		Global.hasRemoveAds = true;
		// The flag is set before BroadcastCheckShop so that listeners see hasRemoveAds already
		// true.
		Global.BroadcastCheckShop();
		PlayerPrefs.SetInt("RemoveAds",1);
		PlayerPrefs.Save();
		Debug.Log ("Remove Ads InApp Purchased");
	}
	
	static void PlaySound()
	{
		// If no AdsManager instance exists, PlaySound does nothing.
		if(AdsManager.Instance)
		{
			AdsManager.Instance.PlayAchievementSound();
		}
	}
}
