using System.Collections.Generic;
using UnityEngine;

public static class EnumHelper {
    public static bool IsSet<T>(T flags, T flag) where T : struct {
        int flagsValue = (int)(object)flags;
        int flagValue = (int)(object)flag;
        
        return (flagsValue & flagValue) != 0;
    }
    
    public static void Set<T>(ref T flags, T flag) where T : struct {
        int flagsValue = (int)(object)flags;
        int flagValue = (int)(object)flag;
        
        flags = (T)(object)(flagsValue | flagValue);
    }
    
    public static void Unset<T>(ref T flags, T flag) where T : struct
    {
        int flagsValue = (int)(object)flags;
        int flagValue = (int)(object)flag;
        
        flags = (T)(object)(flagsValue & (~flagValue));
    }		
    
    public static List<T> ToList<T>(T flags) where T : struct
    {
        System.Array enumValues = System.Enum.GetValues(flags.GetType());
        List<T> retVal = new List<T>();
        
        for (int i = 0; i < enumValues.Length; ++i)
        {
            if (IsSet<T>(flags, (T)enumValues.GetValue(i)))
            {
                retVal.Add((T)enumValues.GetValue(i));
            }
        }
        
        return retVal;
    }
    
    public static List<string> ToStringList<T>(T flags) where T : struct
    {
        System.Array enumValues = System.Enum.GetValues(flags.GetType());
        List<string> retVal = new List<string>();
        
        for (int i = 0; i < enumValues.Length; ++i)
        {
            if (IsSet<T>(flags, (T)enumValues.GetValue(i)))
            {
                retVal.Add(enumValues.GetValue(i).ToString());
            }
        }
        
        return retVal;
    }
}

public static class ExtMethods {
	public static int GetSDKLevel() {
		AndroidJavaClass clazz = new AndroidJavaClass("android.os.Build$VERSION");
		int sdkLevel = clazz.GetStatic<int>("SDK_INT");

		return sdkLevel;
	}
	
	public static string GetIDFA() {
		string deviceID = string.Empty;
		bool isEnabled = false;
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

		#if UNITY_ANDROID
		AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
		AndroidJavaObject infoObject = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", activity);

		var str = infoObject.Call<string>("getId");

		deviceID = str.ToString();
		#endif

		return deviceID;
	}

	public static string GetPlatformVersion() {
		string platformVersion = string.Empty;

		#if UNITY_ANDROID 
		platformVersion = GetSDKLevel().ToString();
		#endif
		
		return platformVersion;
	}

	public static bool IsAppInstalled(string bundleID) {
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		
		AndroidJavaObject LaunchIntent = null;
		
		try { 
			LaunchIntent =  pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID); 
		} catch (System.Exception e) { 
			 Debug.Log("exception looking for " + bundleID + ": " + e.Message ); 
		}
		
		if (LaunchIntent == null) {
			return false;	
		} else {
			return true;	
		}
	}

	public static void OpenURL(string url) {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);
		
		intentObject.Call<AndroidJavaObject>("setData", uriObject);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}

	public static void ShareText() {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
