/*
 * Connects the Supersonic rewarded video and offer wall to the SaveScore money balance. Initialize
 * sets up the SDK and the offer wall parameters. While the component is enabled, each credited
 * event adds the matching amount set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperSonicBehaviour : MonoBehaviour
{
    public int GoldToGiveForOfferWall;
    public int GoldToGiveForFreeVideo;
    private Dictionary<string, object> additionalParameters = new Dictionary<string, object>();

    public void Initialize()
    {
        Supersonic.init();
        Supersonic.initRewardedVideo("YOUR_SUPERSONIC_APP_KEY", SystemInfo.deviceUniqueIdentifier);
        // Dictionary.Add throws on a duplicate key, so Initialize can run only once per component.
        additionalParameters.Add("useClientSideCallbacks", "true");
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means credits are paid only while the
        // component is enabled.
        SupersonicEvents.onOWAdCreditedEvent += onOWAdCreditedEvent;
        SupersonicEvents.onRVAdCreditedEvent += onRVAdCreditedEvent;
    }

    void OnDisable()
    {
        SupersonicEvents.onOWAdCreditedEvent -= onOWAdCreditedEvent;
        SupersonicEvents.onRVAdCreditedEvent -= onRVAdCreditedEvent;
    }

    /// <summary>
    /// The event payload is ignored; each credit adds the fixed GoldToGiveForFreeVideo.
    /// </summary>
    private void onRVAdCreditedEvent(int obj)
    {
        Singleton<SaveScore>.Instance.AddMoney(GoldToGiveForFreeVideo);
    }

    private void onOWAdCreditedEvent(Dictionary<string, object> obj)
    {
        Singleton<SaveScore>.Instance.AddMoney(GoldToGiveForOfferWall);
    }

    public void ShowRewardedVideo()
    {
        Supersonic.showRewardedVideo();
    }

    public void ShowOfferWall()
    {
        Supersonic.showOfferWall("YOUR_SUPERSONIC_APP_KEY", SystemInfo.deviceUniqueIdentifier, additionalParameters);
    }
}
