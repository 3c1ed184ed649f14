/*
 * Loads and shows rewarded video ads through the Google Mobile Ads RewardBasedVideoAd instance and
 * turns a finished view into shop rewards. The first instance initializes the SDK and consent in
 * Awake and requests an ad, and OnEnable then hooks the ad events. The rewarded event only sets
 * getReward. The closed event schedules RewardSequence after rewardDelay and requests the next ad.
 * RewardSequence grants the reward for the ad type selected in ShopUIController, then clears the
 * flag. In the editor, WatchAd skips the ad and grants directly.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance removes its own component.
    /// </summary>
    public static GoogleAdsManager instance = null;

    [Header("Ad App Ids")]
    public string appIdAOS = "YOUR_ADMOB_ANDROID_APP_ID";
    public string appIdAOSSE = "YOUR_ADMOB_ANDROID_SE_APP_ID";
    public string appIdIOS = "YOUR_ADMOB_IOS_APP_ID";

    [Header("Reward Unit Ids")]
    public string rewardAdUnitId = "YOUR_REWARD_AD_UNIT_ID";
    public string rewardAdUnitIdForSE = "YOUR_REWARD_AD_UNIT_ID_SE";
    public string rewardAdUnitIdForIOS = "YOUR_REWARD_AD_UNIT_ID_IOS";
    public string rewardAdUnitIdForAOSTest = "ca-app-pub-3940256099942544/5224354917";

    [Header("Test")]
    public bool useTestDevice;
    public string[] testDeviceIds = new string[] { "YOUR_TEST_DEVICE_ID_1", "YOUR_TEST_DEVICE_ID_2", "YOUR_TEST_DEVICE_ID_3" };

    public int debugState;

    public bool useCOPPA;
    public bool useGDPR;

    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set when the ad reports a reward, read and cleared by RewardSequence, and exposed through
    /// HasReward.
    /// </summary>
    private bool getReward;

    /// <summary>
    /// Seconds between the ad closing and RewardSequence running. If getReward is still false at
    /// that point, nothing is granted.
    /// </summary>
    public float rewardDelay = 0.6f;

    public string AppId
    {
        get
        {
            string appId = appIdAOS;

            if (GameManager.instance.gameEdition == GameEdition.StartEdition)
                appId = appIdAOSSE;

            return appId;
        }

    }

    public string RewardAdUnitId
    {
        get
        {
            // Test mode takes precedence over the edition, so test devices always load the test
            // unit.
            if (useTestDevice == true)
                return rewardAdUnitIdForAOSTest;
            string rewardAdUnitId = this.rewardAdUnitId;

            if (GameManager.instance.gameEdition == GameEdition.StartEdition)
                rewardAdUnitId = this.rewardAdUnitIdForSE;

            return rewardAdUnitId;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Initialization, consent setup and the first load happen only in the instance that
            // becomes the singleton.
            MobileAds.Initialize(AppId);

            ADXGDPRManager.InitializeWithShowADXConsent(RewardAdUnitId, debugState);

            Debug.Log("MobileAds.Initialized. AppId: " + AppId);
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            RequestRewardBasedVideo();
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            if (instance != this)
                Destroy(this);
        }

        Debug.Log("GoogleAdsManager Awake");
    }

    /// <summary>
    /// OnEnable runs after Awake, so rewardBasedVideo is already set here on the first instance; a
    /// duplicate has none and subscribes nothing. Handlers are removed in OnDisable so they are
    /// never subscribed twice.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("GoogleAdsManager OnEnable");
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        rewardBasedVideo.OnAdCompleted += HandleRewardBasedVideoCompleted;

    }

    private void OnDisable()
    {
        Debug.Log("GoogleAdsManager OnDisable");
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        rewardBasedVideo.OnAdCompleted -= HandleRewardBasedVideoCompleted;
    }

    private void RequestRewardBasedVideo()
    {
        string rewardAdUnitId = RewardAdUnitId;

        AdRequest request = CreateRequest();

        Debug.Log("RequestRewardBasedVideo() adUnitId: " + rewardAdUnitId);
        // Load the rewarded video ad with our request.
        rewardBasedVideo.LoadAd(request, rewardAdUnitId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
        // Invoke defers the grant by name. The editor path in WatchAd uses a fixed 0.6 seconds
        // instead of rewardDelay.
        Invoke("RewardSequence", rewardDelay);

        // Requests the next ad right away so it can be loaded before the next WatchAd.
        if (!rewardBasedVideo.IsLoaded())
            RequestRewardBasedVideo();
    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        // Only records the reward; granting happens in RewardSequence, which the closed event
        // schedules.
        getReward = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleRewardBasedVideoCompleted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoCompleted event received");
    }


    public void WatchAd()
    {
        Debug.Log("WatchAd()");

        if (Application.isEditor)
        {
            getReward = true;
            Invoke("RewardSequence", 0.6f);
            return;
        }

        // If no ad is loaded, the player sees a not-ready message, a new load starts and getReward
        // is left as it was.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("AdvertisementIsNotReady"));

            RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Grants at once, with no ad and no delay.
    /// </summary>
    public void GetRewardTest()
    {
        getReward = true;
        RewardSequence();
    }

    public bool HasReward()
    {
        return getReward;
    }

    private void RewardSequence()
    {
        Debug.Log("RewardSequence() getReward: " + getReward);

        if (getReward)
        {
            // The ticket entry is keyed by the selected ad type's name and is used before the
            // reward is granted. A type with no entry makes the dictionary lookup throw.
            TicketManager.instance.adsTicketData[ShopUIController.instance.currentSelectedAds.ToString()].UseTicket();
            Debug.Log("currentSelectedAds: " + ShopUIController.instance.currentSelectedAds.ToString());

            // Each ad type maps to one reward box plus one ticket grant. The four contest types
            // share the add_contestTicket box and differ only in the ContestType passed. Food
            // builds its box through ShopManager and grants no ticket.
            if (ShopUIController.instance.currentSelectedAds == RewardedAdType.add_exploreTicket)
            {//탐사권.
                Debug.Log("Add_ExploreTickets Start");
                RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["add_exploreTicket"], null);
                TicketManager.instance.Add_ExploreTickets(1);
                Debug.Log("Add_ExploreTickets End");
            }
            else if (ShopUIController.instance.currentSelectedAds == RewardedAdType.food)
            {
                RewardBoxRenderUIController.instance.StartRenderReward(ShopManager.instance.MakeAds_SnackRewardBox(), null);
            }
            else if (ShopUIController.instance.currentSelectedAds == RewardedAdType.invent)
            {//발명대회 참가권.
                RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["add_contestTicket"], null);
                TicketManager.instance.Add_ContestTickets(ContestType.invent, 1);
            }
            else if (ShopUIController.instance.currentSelectedAds == RewardedAdType.gag)
            {//유머대회 참가권.
                RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["add_contestTicket"], null);
                TicketManager.instance.Add_ContestTickets(ContestType.gag, 1);
            }
            else if (ShopUIController.instance.currentSelectedAds == RewardedAdType.weight)
            {//뚱뚱대회 참가권.
                RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["add_contestTicket"], null);
                TicketManager.instance.Add_ContestTickets(ContestType.weight, 1);
            }
            else if (ShopUIController.instance.currentSelectedAds == RewardedAdType.love)
            {//애정대회 참가권.
                RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["add_contestTicket"], null);
                TicketManager.instance.Add_ContestTickets(ContestType.love, 1);
            }

            // Runs for every granted type: it clears the shop's click-prevent timer and refreshes
            // its ticket display.
            ShopUIController.instance.clickPreventTimeWhenWatchAds = 0;
            ShopUIController.instance.UpdateTicketUIs();
        }
        // Cleared even when nothing was granted, so a reward never carries over to the next ad.
        getReward = false;

        Debug.Log("Reward Finish ");
    }

    private AdRequest CreateRequest()
    {
        AdRequest.Builder builder = new AdRequest.Builder();

        // Test device ids are added, one per entry, only in test mode.
        if (useTestDevice)
        {
            for (int i = 0; i < testDeviceIds.Length; ++i)
            {
                builder = builder.AddTestDevice(testDeviceIds[i]);
                Debug.Log("AddTestDevice ... " + testDeviceIds[i]);
            }
        }

        if (useCOPPA)
        {
            builder = builder.TagForChildDirectedTreatment(true);
        }

        if (useGDPR)
        {
            // With GDPR on, the npa extra set to 1 is added only when the stored consent state is
            // NonPersonalized; other states add nothing.
            if (ADXGDPRManager.GetConsentState() == GoogleMobileAds.Api.PersonalizationState.NonPersonalized)
            {
                builder = builder.AddExtra("npa", "1");
            }
        }

        return builder.Build();
    }
}
