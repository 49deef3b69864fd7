/*
 * Shows one preloaded interstitial per component lifetime, once it is ready and ads are not
 * removed, then requests the next one.
 */
using UnityEngine;

public class CallInterstitial : MonoBehaviour
{
    private bool interstitialDisplayed;

	void Update()
    {
        if (AdMobAndroid.isInterstitalReady() && !this.interstitialDisplayed && PlayerPrefs.GetInt("NoAds") != 1)
        {
            this.interstitialDisplayed = true;
            AdMobAndroid.displayInterstital();
            AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        }
	}
}
