// Stand-in for the ad service, not rebuilt here: it shows no ad, only logs.
using UnityEngine;

public class AdsCotroller
{
    public static void ShowAds()
    {
        Debug.Log("AdsCotroller: an ad would show");
    }
}
