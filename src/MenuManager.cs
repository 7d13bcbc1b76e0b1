/*
 * Runs the Menu scene's start-up. Awake stores the component in the static instance, and Start
 * passes the five ad unit IDs to AdsManager.Instance to set up or load each network, then shows
 * the saved cash.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene's manager: the menu's status line and cash, and the start of the ads.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;
    [Header("Text")]
    [Tooltip("Menu status line")]
    public Text loading_text;
    public Text cashText;

    [Header("Ad unit IDs")]
    public string admobBannerID;
    public string admobInterstitialID;
    public string admobRewardedVideoID;
    public string unityAdsID;
    public string heyzapID;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        AdsManager.Instance.initAdmobBanner(admobBannerID);
        AdsManager.Instance.initAdmobInterstitial(admobInterstitialID);
        AdsManager.Instance.RequestRewardBasedVideo(admobRewardedVideoID);
        AdsManager.Instance.InitUnityadd(unityAdsID);
        AdsManager.Instance.InitHeyzap(heyzapID);
        updateCash();
    }

    public void updateCash()
    {
        // A missing Cash key reads 0, giving "Cash : 0$".
        cashText.text = "Cash : " + PlayerPrefs.GetInt("Cash") + "$";
    }
}
