// Stand-in for the AdMob ads plugin for Android, which can't be had here. It shows no ad: it
// prints what it does, so that a user sees the ads come and go.
using System;

public enum AdMobAndroidAd
{
    SMART_BANNER
}

public enum AdMobAdPlacement
{
    BOTTOM_CENTER
}

public static class AdMobAndroid
{
    static string publisherId;
    static bool bannerShown;
    static bool interstitialLoaded;

    internal static void Reset()
    {
        publisherId = null;
        bannerShown = false;
        interstitialLoaded = false;
    }

    public static void init(string publisherId)
    {
        AdMobAndroid.publisherId = publisherId;
    }

    public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        bannerShown = true;
        Console.WriteLine("Ad: " + type + " banner at " + placement + " for " + publisherId);
    }

    public static void destroyBanner()
    {
        if (bannerShown)
        {
            Console.WriteLine("Ad: banner removed");
        }
        bannerShown = false;
    }

    public static void requestInterstital(string unitId)
    {
        interstitialLoaded = true;
    }

    public static bool isInterstitalReady()
    {
        return interstitialLoaded;
    }

    public static void displayInterstital()
    {
        if (interstitialLoaded)
        {
            Console.WriteLine("Ad: interstitial shown");
        }
        interstitialLoaded = false;
    }
}
