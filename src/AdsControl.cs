/*
 * Keeps one object alive across scene loads that loads and shows Google Mobile Ads interstitial
 * and rewarded video ads. Awake keeps a single instance. Start initializes the SDK, then loads one
 * interstitial and one rewarded video. Closing either ad starts loading the next one, so showAds
 * and showRewardedAd usually find an ad waiting. The ad unit is chosen from
 * MenuControl.Instance.testMode, so MenuControl must exist before Start runs, and a granted reward
 * goes to the game-complete menu's double-coins routine.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;

public class AdsControl : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance, assigned in Awake by the copy that is not destroyed.
    /// </summary>
    static AdsControl _instance;

    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;



    protected AdsControl() { }

    public static AdsControl Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // FindObjectsOfType also counts this object, so more than one means another copy is
        // present; this copy then destroys its own GameObject and returns without claiming
        // _instance.
        if (FindObjectsOfType(typeof(AdsControl)).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        // Survives scene loads, so the loaded ads and their event subscriptions persist.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");

        MakeNewAdmobAd();
        RequestRewardBasedVideo();

    }

    /// <summary>
    /// After an interstitial closes, the old ad object is destroyed and a new one is created and
    /// loaded, so the next showAds has one ready.
    /// </summary>
    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        MakeNewAdmobAd();
    }

    void MakeNewAdmobAd()
    {
        if (MenuControl.Instance.testMode)
        {
            this.interstitial = new InterstitialAd("ca-app-pub-3940256099942544/1033173712");
        }
        else
        {
            this.interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }


        // Each new interstitial is subscribed here, which keeps the close-then-reload cycle going.
        interstitial.OnAdClosed += HandleAdClosed;
        this.interstitial.LoadAd(new AdRequest.Builder().Build());

    }

    public void showAds()
    {
        Debug.Log("showAds");
        this.interstitial.Show();
    }



    /// <summary>
    /// Reuses the SDK's single rewarded video object and loads it with the test or production unit,
    /// depending on testMode.
    /// </summary>
    private void RequestRewardBasedVideo()
    {

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        if (MenuControl.Instance.testMode)
        {
            this.rewardBasedVideo.LoadAd(request, "ca-app-pub-3940256099942544/5224354917");
        }
        else
        {
            this.rewardBasedVideo.LoadAd(request, "YOUR_REWARDED_AD_UNIT_ID");
        }


    }

    public bool isRewardedAdLoaded()
    {
        return this.rewardBasedVideo.IsLoaded();
    }

    public void showRewardedAd()
    {
        // When the ad is loaded, removing each handler before adding it leaves exactly one
        // subscription on the shared object across repeated calls. When it is not loaded, nothing
        // is shown and only a new load is requested, so callers check isRewardedAdLoaded first.
        if (this.rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is granted only through this event, not when the ad closes.
        MenuControl.Instance.mainMenu.gameCompleteMenu.GiveDoubleCoins();
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Reloads after every close, whether or not a reward was earned.
        RequestRewardBasedVideo();
    }
}
