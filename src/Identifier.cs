/*
 * Returns the Android secure-settings ANDROID_ID string, read over JNI through the current Unity
 * activity's ContentResolver. Each read creates new Java proxies, and it works only in the Android
 * player.
 */
using UnityEngine;

public static class Identifier
{
    public static string unique
    {
        get
        {
            AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");

            AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
            return clsSecure.CallStatic<string>("getString", objResolver, "android_id");
        }
    }
}
