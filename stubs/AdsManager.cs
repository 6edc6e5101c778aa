// Stand-in for the interstitial and banner ad service, which can't be had here: it shows no ad and
// prints one line naming what was asked.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    void Awake()
    {
        instance = this;
    }

    public void RequestInterstitial()
    {
        Debug.Log("AdsManager: RequestInterstitial");
    }

    public void RequestBanner()
    {
        Debug.Log("AdsManager: RequestBanner");
    }

    public void ShowBanner()
    {
        Debug.Log("AdsManager: ShowBanner");
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdsManager: ShowInterstitial");
    }
}
