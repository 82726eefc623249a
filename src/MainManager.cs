/*
 * Startup object: it sets up the AppLovin SDK, preloads an interstitial, initializes the other
 * managers in a fixed order, then loads the menu scene. SaveScore is initialized before
 * CustomizationManager, because a first run's save reset writes the customization defaults that
 * CustomizationManager.Initialize then reads. Ads are skipped while SaveScore.DisableAds is set. A
 * preloaded AppLovin ad is shown first, with AdMob as the fallback, which is also used when
 * AppLovin reports a failed load.
 */
using UnityEngine;

public class MainManager : Singleton<MainManager> {
    #region variables
    [SerializeField]
    public SuperSonicBehaviour TheSuperSonicBehaviour;
    #endregion

    #region Setters and Getters
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void Start() {
        AppLovin.InitializeSdk();
        // Names this object as the receiver of AppLovin events, which are handled in
        // onAppLovinEventReceived.
        AppLovin.SetUnityAdListener("MainManager");
        AppLovin.PreloadInterstitial();

        SaveScore.Instance.Initialize();
        GameManager.Instance.Initialize();
        CustomizationManager.Instance.Initialize();
        AudioManager.Instance.Initialize();

        if (TheSuperSonicBehaviour != null) {
            TheSuperSonicBehaviour.Initialize();
        }
        else {
            Debug.LogError("!!!!!!!!!!!!!!!!!!!!!! You have not assigned the super sonic behaviour");
        }

        Application.LoadLevel(Constants.MENU_SCREEN_SCENE_NUMBER);
    }
    #endregion
    #region public methods
    public void ShowAd() {
        if (!SaveScore.Instance.DisableAds) {
            if (AppLovin.HasPreloadedInterstitial()) {
                AppLovin.ShowInterstitial();
            }
            else {
                this.ShowAdMobAd();
            }
        }
    }

    public void ShowAdMobAd() {
        if (!SaveScore.Instance.DisableAds) {
            AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
            AdmobAd.Instance().LoadInterstitialAd();
        }
    }
    #endregion
    #region Pseudo Core Methods {use only when no Awake() or Start() needed}

    /// <summary>
    /// Events are matched by substring, except the load failure, which must match exactly; when an
    /// ad is hidden, the next one is preloaded.
    /// </summary>
    private void onAppLovinEventReceived(string ev) {
        if (ev.Contains("DISPLAYEDINTER")) {
            
        }
        else if (ev.Contains("HIDDENINTER")) {
            // An ad was shown.  Pre-load the next ad
            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("LOADEDINTER")) {
            Debug.Log("loaded!");
        }
        else if (string.Equals(ev, "LOADINTERFAILED")) {
            Debug.Log("failed!");

            ShowAdMobAd();
        }
    }
    #endregion
    #region Coroutines

    #endregion
}
