/*
 * Keeps one persistent ad manager across scenes, loading an AdMob banner and interstitial,
 * initializing Unity Ads for rewarded video and starting AppLovin with one of two SDK keys. Start
 * must run before the banner or interstitial methods are called, because it creates bannerView and
 * interstitial. The AppLovin key alternates each time its interstitial is shown, and the choice is
 * saved under "ApplovinID" so the next session starts with it. Rewarded video results return
 * through a callback that calls Gameover.SetReward only when the view finished.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
/// <summary>
/// This script handles all ads: banner, full screen (interstitial) and rewarded video.
/// </summary>
public class AdsMobMangr : MonoBehaviour
{

    //=========================================
    //Ads  Variables
    //=========================================

    [Header("AdMob Settings")]
    [HideInInspector]
    public static AdsMobMangr Instance;

    BannerView bannerView; // the banner obj
    InterstitialAd interstitial; // the interstitial obj

    public string InterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public string BannerId = "YOUR_ADMOB_BANNER_ID";

    bool isInterstitalLoaded = false;

    [Header("Unity Ads Settings")]
    public string GameID = "YOUR_UNITY_ADS_GAME_ID";
    public string RewardedVideo = "rewardedVideo";

    //=========================================
    //AppLovin Variables
    //=========================================

    [Header("Applovin Settings")]
    string renrivo_applovinkey = "YOUR_APPLOVIN_SDK_KEY_1";
    string norsaza_applovinkey = "YOUR_APPLOVIN_SDK_KEY_2";
    string applovinKey;
    bool triggerApplovin = false;

    void Start()
    {
        // A later copy, for example from reloading the scene that holds this object, destroys
        // itself so the first instance stays the only one.
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
        // The first session is stored as 0 and each later start adds one, so a stored 3 becomes 4.
        PlayerPrefs.SetInt("sessionNo", PlayerPrefs.HasKey("sessionNo") ? PlayerPrefs.GetInt("sessionNo") + 1 : 0);

        RequestInterstitial();
        RequestBanner();
        if (Advertisement.isSupported)
            Advertisement.Initialize(GameID, false);

        // GetInt returns 0 for a missing key, so a first launch starts with the second key and
        // triggerApplovin false.
        if (PlayerPrefs.GetInt("ApplovinID") == 1)
        {
            triggerApplovin = true;
            initilizeapplovin(true);
        }
        else  if (PlayerPrefs.GetInt("ApplovinID") != 1)
        {
            initilizeapplovin(false);
        }
    }
    public void  initilizeapplovin(bool isRenrivo)
    {
        if (isRenrivo)
        {

            AppLovin.SetSdkKey(renrivo_applovinkey);
            applovinKey = renrivo_applovinkey;
        }
        else
        {
            AppLovin.SetSdkKey(norsaza_applovinkey);
            applovinKey = norsaza_applovinkey;
        }
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial(null);
    }
    public void showApplovininterstitial()
    { 
        AppLovin.ShowInterstitial();
        // The key flips after every show: with triggerApplovin false, it becomes true, the first
        // key is initialized and 1 is saved.
        triggerApplovin = !triggerApplovin;
        initilizeapplovin(triggerApplovin);
        if (triggerApplovin)
            PlayerPrefs.SetInt("ApplovinID", 1);
        else
            PlayerPrefs.SetInt("ApplovinID", 0);
    }

    public void HandleRewardBasedVideoRewarded(ShowResult result)
    {
        print("HandleRewardBasedVideoLoaded event received");
        // Only a finished view grants the reward; skipped or failed views just log.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            Gameover.SetReward();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    public bool isrewardedVideoAvailable()
    {
        // Reports readiness of the Unity Ads placement only, not of any AdMob ad.
        return Advertisement.IsReady(RewardedVideo);
    }

    void RequestBanner()
    {
        bannerView = new BannerView(BannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // The banner loads hidden at the bottom and appears only when ShowBanner is called.
        bannerView.Hide();
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void showVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardBasedVideoRewarded;
        Advertisement.Show(RewardedVideo, options);
    }

    public void ShowInterstitial()
    {
        // Both branches replace interstitial with a freshly loaded ad, so the next call has a new
        // ad to show.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
        else
        {
            RequestInterstitial();
        }
    }

    public void SetBannerPosition(MyBannerScreen myScreen)
    {
        switch (myScreen)
        {
            case MyBannerScreen.OnTop:
                bannerView.SetPosition(AdPosition.Top);
                break;
            case MyBannerScreen.TopRight:
                bannerView.SetPosition(AdPosition.TopRight);
                break;
            case MyBannerScreen.Botom:
                bannerView.SetPosition(AdPosition.Bottom);
                break;
            // Any other screen value leaves the banner where it is.
            default:
                break;
        }
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }
}
