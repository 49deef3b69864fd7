/*
 * Unless the stored NoAds flag is 1, starts the ad plugin, shows a banner at the bottom centre and
 * preloads an interstitial.
 */
using UnityEngine;

public class CallAds : MonoBehaviour 
{
	void Start() 
    {
        if(PlayerPrefs.GetInt("NoAds") == 1)
        {
            return;
        }

		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
        AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.SMART_BANNER, AdMobAdPlacement.BOTTOM_CENTER);

        AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
	}
}
