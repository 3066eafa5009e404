// Stand-in for the ad network: an interstitial is only logged; a rewarded video is never watched here, so
// ShowRewAds answers false unless a test sets rewarded_watched itself.
using UnityEngine;

public class Ads
{
    public static Ads instance = new Ads();

    public bool rewarded_watched;

    public void ShowAds(float delay = 0f)
    {
        Debug.Log("Ad: interstitial shown");
    }

    public bool ShowRewAds()
    {
        Debug.Log("Ad: rewarded video " + (rewarded_watched ? "watched" : "not watched"));
        return rewarded_watched;
    }
}
