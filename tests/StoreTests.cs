/*
 * Checks ads, the remove-ads purchase and pref clearing by counting printed console lines and
 * reading saved prefs. The purchase test chains a splash start, a failed buy, a paid buy and a
 * restart after clearing prefs, to show NoAds is restored from the store.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : HostTest
{
    /// <summary>
    /// Matches whole printed lines by prefix, so "Ad: " counts every ad line at once.
    /// </summary>
    int Count(string line) => this.Output.ToString().Split('\n').Count(printed => printed.StartsWith(line));

    [Fact]
    public void TheMenuShowsABannerAndOneInterstitialUnlessNoAds()
    {
        Run("load Main Menu", "wait 1");
        Assert.Equal(1, this.Count("Ad: SMART_BANNER banner at BOTTOM_CENTER for YOUR_ADMOB_PUBLISHER_ID"));
        Assert.Equal(1, this.Count("Ad: interstitial shown"));
        PlayerPrefs.SetInt("NoAds", 1);
        Run("load Main Menu", "wait 1");
        // The count of 2 is the banner and interstitial from the first load; the second load, with
        // NoAds set, prints no ad line.
        Assert.Equal(2, this.Count("Ad: "));
    }

    [Fact]
    public void RemoveAdsFailsUnpaidAndWhenPaidRemovesTheAdsAgainAtEachStart()
    {
        Run("load Splash", "wait 0.1");
        // Carriage returns are removed so the two lines match whatever the line ending.
        Assert.Contains("Billing Live\nQuery succeeded - 1", this.Output.ToString().Replace("\r", ""));
        Run("load Main Menu", "removeads");
        Assert.Contains("purchaseFailedEvent: ", GameObject.Find("Debug Label").GetComponent<Text>().text);
        Assert.Equal(1, this.Count("purchaseFailedEvent: "));
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        // Marks the item as paid, so the next purchase succeeds, sets NoAds and removes the banner
        // once.
        GoogleIAB.Pay(StoreManager.RemoveAdsSKU);
        Run("removeads");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.Equal(1, this.Count("Ad: banner removed"));
        // Clearing prefs resets NoAds, and the splash start queries purchases again, which must
        // set it back to 1.
        Run("load Clear Prefs", "load Splash", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void ClearPrefsDeletesEverySavedPref()
    {
        string[] keys = { "HighScore", "AltGems", "MuteAudio", "NoAds" };
        foreach (string key in keys)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        Run("load Clear Prefs");
        // GetInt gives 0 for a deleted key, so each value of 1 must be gone.
        Assert.All(keys, key => Assert.Equal(0, PlayerPrefs.GetInt(key)));
    }
}
