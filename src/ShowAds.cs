/*
 * Ten frames after Start, initialises and loads an AdMob interstitial once, unless the DisableAds
 * preference is 1; Start also stores 2 under ShowAdsBool.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour {


    int framesWaited = 0;
    bool StartAds = false;
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("ShowAdsBool", 2);
        StartAds = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (StartAds)
        {
            framesWaited++;
            // framesWaited reaches 10 on the tenth Update after Start. StartAds is then cleared,
            // so the load happens only once.
            if (framesWaited == 10)
            {
                framesWaited = 0;
                StartAds = false;
                if (PlayerPrefs.GetInt("DisableAds") != 1)
                {
                    AdmobAd.Instance().Init("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
                    AdmobAd.Instance().LoadInterstitialAd();
                }
            }
        }

    }
}
