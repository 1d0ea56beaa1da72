// Stand-in for the game's ad service: it prints the ads it would show.
using UnityEngine;

public static class AdsManager
{
    private static bool bannerShown;

    // Called every frame; only a change is printed.
    public static void showBanner()
    {
        if (bannerShown) return;
        bannerShown = true;
        Debug.Log("Banner ad shown");
    }

    public static void hideBanner()
    {
        if (!bannerShown) return;
        bannerShown = false;
        Debug.Log("Banner ad hidden");
    }

    public static void showInterestialAd(string placement)
    {
        Debug.Log("Interstitial ad shown: " + placement);
    }
}
