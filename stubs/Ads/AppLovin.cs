// Stand-in for the AppLovin SDK. It keeps the current SDK key, whether it is initialised and
// whether an interstitial is preloaded, and prints what it does.
using System;

public static class AppLovin
{
    internal static string key;
    internal static bool initialized, preloaded;

    public static void SetSdkKey(string sdkKey) { key = sdkKey; }

    public static void InitializeSdk()
    {
        initialized = key != null;
        Console.WriteLine("AppLovin initialised with key " + key);
    }

    public static void PreloadInterstitial(string zoneId)
    {
        preloaded = initialized;
        Console.WriteLine(preloaded ? "AppLovin interstitial preloaded" : "AppLovin not initialised");
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine(preloaded ? "AppLovin interstitial shown with key " + key : "AppLovin interstitial not ready");
        preloaded = false;
    }
}
