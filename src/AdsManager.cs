/*
 * Keeps one ad controller alive across scene loads and wraps three ad networks behind simple show
 * calls: AdMob (banner, interstitial, rewarded video and native express views), Unity Ads and
 * Heyzap. Callers must call each network's init method with its IDs before the matching show
 * methods, because those read the ad objects and IDs that init stores in fields. An AdMob
 * interstitial requested before it has loaded is shown later through a pending flag read by its
 * loaded handler. The combined show methods try one network and fall back to another. A finished
 * Unity rewarded video adds 50 to the saved "Cash" and updates MenuManager, while an AdMob reward
 * stores a "GetReward" flag.
 */
using System;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Set by RequestRewardBasedVideo, so ShowRewardBasedVideo needs that request to have run at
	/// least once before it can use this reference.
	/// </summary>
	RewardBasedVideoAd rewardBasedVideo;
	#region SINGLETON PATTERN
	static AdsManager _instance;
	
		/// <summary>
		/// Finds the scene's AdsManager lazily when Awake has not yet registered one, and marks it
		/// to survive scene loads.
		/// </summary>
		public static AdsManager Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<AdsManager>();
 
					//Tell unity not to destroy this object when loading a new scene!
					DontDestroyOnLoad(_instance.gameObject);
				}
 
				return _instance;
			}
		}
	
	/// <summary>
	/// The first instance keeps itself across scene loads, and any later copy destroys its own
	/// GameObject, so only one manager handles ads after a scene is loaded again.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			//If I am the first instance, make me the Singleton
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			if(this != _instance)
			Destroy(this.gameObject);
		}
	}

	#endregion
	
	InterstitialAd interstitial;
    BannerView bannerView;
    /// <summary>
    /// Read only when initAdmobBanner builds the banner, so it must be set before that call;
    /// changing it afterwards does not move an existing banner.
    /// </summary>
    public static bool BannerAtLeft;

    NativeExpressAdView nativeExpressAdView;
    NativeExpressAdView nativeExpressAdViewMedium;
    NativeExpressAdView nativeExpressAdViewLarge;

    /// <summary>
    /// Pending-show flag: ShowInterstitail sets it when no interstitial is loaded yet, and the
    /// OnAdLoaded handler from initAdmobInterstitial consumes it to show the ad once loading
    /// completes.
    /// </summary>
    bool showAdmobInsterstitial = false;
    //Admob
    string rewardedVideoID;
    string nativeAdID;
    string MediumNativeAdID;
    string largeNativeAdID;

    int Nativeheight;
    int Nativewidth;

    int mediumNativeheight;
    int mediumNativewidth;

    int largeNativeheight;
    int largeNativewidth;
    AdPosition smallADPos;
    AdPosition mediumAdPos;
    AdPosition largeAdPos;

    /// <summary>
    /// Each flag stays true until loadNativeAd first creates its view, so later loads reuse that
    /// view, and the size and position from the first init call stay in effect.
    /// </summary>
    bool smallAdOnce = true;
    bool mediumAdOnce = true;
    bool largeAdOnce = true;

    public void initAdmobBanner(string admobID)
    {
        // TopLeft when BannerAtLeft is true, otherwise TopRight.
        bannerView = new BannerView(admobID, AdSize.Banner, BannerAtLeft?AdPosition.TopLeft: AdPosition.TopRight);
        // Create an empty ad request.
        AdRequest request = (new AdRequest.Builder()).Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
        // The banner is loaded hidden and appears only when showBanner is called.
        hideBanner();
    }

    public void showBanner()
    {
        bannerView.Show();
    }

    public void hideBanner()
    {
        bannerView.Hide();
    }

    public void HideAdmobInterstitial()
    {
        // Cancels a pending show, so the next interstitial load is not displayed automatically; an
        // ad already on screen is not affected.
        showAdmobInsterstitial = false;
    }

    public void RequestRewardBasedVideo(string rewardedID)
    {
        // Stored so ShowRewardBasedVideo and HandleRewardBasedVideoClosed can request again with
        // the same ID.
        rewardedVideoID = rewardedID;
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        // Each handler was removed just above, so these additions leave one subscription per
        // handler even though this method runs again after every close and every failed show.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

       rewardBasedVideo.LoadAd(createAdRequest(), rewardedID);
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

   public void ShowRewardBasedVideo()
    {
        // When nothing is loaded, this starts a new request and returns without showing anything,
        // so the caller has to call again later.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo(rewardedVideoID);
            MonoBehaviour.print("Reward based video ad is not ready yet.");
        }
    }

    public void initSmallNativeAd(string nativeID, int width, int height, AdPosition smallNativePos)
    {
        // A null or empty ID keeps the previous settings and loads nothing.
        if (nativeID != string.Empty && nativeID != null)
        {
            nativeAdID = nativeID;
            Nativeheight = height;
            Nativewidth = width;
            smallADPos = smallNativePos;
            // loadNativeAd applies the stored size and position only when it creates the view for
            // the first time.
            loadNativeAd("small");
        }
    }

    public void initMediumNativeAd(string nativeID, int width, int height, AdPosition NativeAdPosition)
    {
        if (nativeID != string.Empty && nativeID != null)
        {
            MediumNativeAdID = nativeID;
            mediumNativeheight = height;
            mediumNativewidth = width;
            mediumAdPos = NativeAdPosition;
            loadNativeAd("medium");
        }
    }

    public void initLargeNativeAd(string nativeID, int width, int height, AdPosition largeNativePos)
    {
        if (nativeID != string.Empty && nativeID != null)
        {
            largeNativeAdID = nativeID;
            largeNativeheight = height;
            largeNativewidth = width;
            largeAdPos = largeNativePos;
            loadNativeAd("large");
        }
    }

    /// <summary>
    /// The name is matched by substring and checked in the order small, medium, large, so
    /// "smallmedium" goes to small and a name with none of them does nothing. Each call sends a
    /// fresh request and then hides the view, which stays hidden until showNativeAds. The matching
    /// init must have run first.
    /// </summary>
    public void loadNativeAd(string name)
    {
        if (name.Contains("small"))
        {
            if (smallAdOnce)
            {
                // For example, width 320 and height 150 from initSmallNativeAd give AdSize(320,
                // 150).
                nativeExpressAdView = new NativeExpressAdView(nativeAdID, new AdSize(Nativewidth, Nativeheight), smallADPos);
            }
            smallAdOnce = false;
            AdRequest request = new AdRequest.Builder().Build();
            nativeExpressAdView.LoadAd(request);
            nativeExpressAdView.Hide();
        }
        else if (name.Contains("medium"))
        {
            if (mediumAdOnce)
                nativeExpressAdViewMedium = new NativeExpressAdView(MediumNativeAdID, new AdSize(mediumNativewidth, mediumNativeheight), mediumAdPos);
            mediumAdOnce = false;
            AdRequest request = new AdRequest.Builder().Build();
            nativeExpressAdViewMedium.LoadAd(request);
            nativeExpressAdViewMedium.Hide();
        }
        else if (name.Contains("large"))
        {
            if (largeAdOnce)
                nativeExpressAdViewLarge = new NativeExpressAdView(largeNativeAdID, new AdSize(largeNativewidth, largeNativeheight), largeAdPos);
            largeAdOnce = false;
            AdRequest request = new AdRequest.Builder().Build();
            nativeExpressAdViewLarge.LoadAd(request);
            nativeExpressAdViewLarge.Hide();
        }
    }

    public void showNativeAds(string name)
    {
        // Reloading first means each show fetches a fresh ad; loadNativeAd hides the view, and the
        // Show call below makes it visible again.
        loadNativeAd(name);
        if (name.Contains("small"))
        {
            nativeExpressAdView.Show();
        }
        else if (name.Contains("medium"))
        {
            nativeExpressAdViewMedium.Show();
        }
        else if (name.Contains("large"))
        {
            nativeExpressAdViewLarge.Show();
        }
    }

    public void hideSmallNativeAd()
    {
        // The null check lets a hide call made before any init return without effect.
        if (nativeExpressAdView != null)
        {
            nativeExpressAdView.Hide();
        }
    }

    public void hideMediumNativeAd()
    {
        if (nativeExpressAdViewMedium != null)
        {
            nativeExpressAdViewMedium.Hide();
        }
    }

    public void hideLargeNativeAd()
    {
        if (nativeExpressAdViewLarge != null)
        {
            nativeExpressAdViewLarge.Hide();
        }
    }

    public void initAdmobInterstitial(string interstitialID)
    {
        interstitial = new InterstitialAd(interstitialID);
        // Create an empty ad request.
        AdRequest request = (new AdRequest.Builder()).Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        // Reloads after each close, so the next show usually finds an ad ready.
        interstitial.OnAdClosed += admobClosed;
        interstitial.OnAdLoaded += delegate (object sender, EventArgs args)
        {
            // Shows right away only when ShowInterstitail asked while nothing was loaded; the flag
            // is cleared first, so later reloads, such as the one after a close, stay hidden.
            if (showAdmobInsterstitial)
            {
                showAdmobInsterstitial = false;
                interstitial.Show();
            }
        };
    }

    void admobClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("interstitial closed.");
        requestInterstitial();
    }

    void requestInterstitial()
    {
        AdRequest request = (new AdRequest.Builder()).Build();
        interstitial.LoadAd(request);
    }

    public void ShowInterstitail()
    {
        // When no ad is loaded, the ad appears only later, once the OnAdLoaded handler sees the
        // pending flag.
        if (!interstitial.IsLoaded())
        {
            showAdmobInsterstitial = true;
            requestInterstitial();
        }
        else
        {
            interstitial.Show();
        }
    }

    public void InitUnityadd(string _unityid)
    {
        // The guard keeps Unity Ads from being initialized twice.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(_unityid);
        }
    }

    public void ShowUnityADS()
    {
        // Does nothing when no ad is ready.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    //Heyzap
    public void InitHeyzap(string heyzapAD)
    {
        HeyzapAds.Start(heyzapAD, HeyzapAds.FLAG_NO_OPTIONS);
        // Prefetches the first interstitial so a later show has one available.
        HZInterstitialAd.Fetch();
    }

    public void heyzapShow()
    {
        HZInterstitialAd.Show();
        // Fetches the next interstitial right after showing, so the following call has one queued.
        HZInterstitialAd.Fetch();
    }

    public void showTestSuite()
    {
        HeyzapAds.ShowMediationTestSuite();
    }


    /// <summary>
    /// Tries Heyzap first; the Unity fallback is called without a readiness check.
    /// </summary>
    public void showHeyzapUnity()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            heyzapShow();
        }
        else
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// Tries Unity first; heyzapShow is the fallback and does not check availability.
    /// </summary>
    public void showUnityHeyzap()
    {
        if(Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            heyzapShow();
        }
    }

    /// <summary>
    /// Falls back to the AdMob interstitial, which may show later if it is still loading.
    /// </summary>
    public void showUnityAdmob()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            ShowInterstitail();
        }
    }

    public void showUnity()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void showHeyzap()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            heyzapShow();
        }
    }

    /// <summary>
    /// Tries AdMob first and falls back to Heyzap, and reloads the interstitial in both cases;
    /// initAdmobInterstitial must have run first.
    /// </summary>
    public void ShowAdmobHeyzap()
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            heyzapShow();
        }
        requestInterstitial();
    }

    public void showRewardedUnity()
    {
        // ShowRewardedUnityADS checks readiness again, so its "not available" message is never
        // reached through this method.
        if(Advertisement.IsReady())
        {
            ShowRewardedUnityADS();
        }
    }

    public void ShowRewardedUnityADS()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result => {
                    Debug.Log(result.ToString());
                    // Only Finished grants cash; Skipped and Failed results take the else branch.
                    // For example, a saved Cash of 120 becomes 170.
                    if (result == ShowResult.Finished)
                    {
                        Debug.Log("Watched full Video . Result was :: " + result);
                        MenuManager.instance.loading_text.text = "Congratulations You Got 50$";
                        int cash = PlayerPrefs.GetInt("Cash");
                        cash += 50;
                        PlayerPrefs.SetInt("Cash", cash);
                        MenuManager.instance.updateCash();
                    }
                    else
                    {
                        Debug.Log("No award given. Result was :: " + result);
                        MenuManager.instance.loading_text.text = "No Rewared Given";
                    }
                }
            });
        }
        else
        {
            MenuManager.instance.loading_text.text = "Video Not Available this time";
            Debug.Log("UnityAD Failed to Fetch");
        }
    }

    static Action<ShowResult> aj;
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // Requests the next video as soon as one closes, so a later ShowRewardBasedVideo finds one
        // loaded.
        RequestRewardBasedVideo(rewardedVideoID);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        // Only a "true" flag is stored, and the reward amount is just logged.
        PlayerPrefs.SetString("GetReward", "true");
        PlayerPrefs.Save();
    }
}
