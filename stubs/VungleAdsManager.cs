// Stand-in for the Vungle ad service, which can't be had here: it shows no ad and prints one line
// naming what was asked.
using UnityEngine;

public class VungleAdsManager : MonoBehaviour
{
    public static VungleAdsManager instance;

    void Awake()
    {
        instance = this;
    }

    public void onPlayAd()
    {
        Debug.Log("VungleAdsManager: onPlayAd");
    }
}
