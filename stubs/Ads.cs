// Stand-in for the ad service (AdsMainManagerController, AdCalling, AdCallingHelper), outside code
// that is not here. No ad network is here: each call logs what was asked, and no ad is available.
using UnityEngine;

public class AdsMainManagerController
{
    public enum AdType
    {
        EXIT
    }

    public static AdsMainManagerController instance = new AdsMainManagerController();

    public void Load_Banner_Ad()
    {
        Debug.Log("Ads: banner asked for; no ad network here");
    }
}

public static class AdCalling
{
    // With no ad to show, the loading overlay is taken down at once.
    public static void showAd(AdsMainManagerController.AdType type)
    {
        Debug.Log("Ads: " + type + " ad asked for; no ad is available");
        AdLoadWarning.Instance.LoadIT();
    }
}

public class AdCallingHelper
{
    public static AdCallingHelper AdCallingHelper_ins = new AdCallingHelper();

    public void HideBigBanner()
    {
        Debug.Log("Ads: big banner hidden");
    }
}
