// Stand-in for the Google Mobile Ads (AdMob) SDK: a load ends on the next frame, a shown ad prints
// one line as a player would see it, and the player closes an interstitial on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { TopLeft, TopRight }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    /// <summary>What a banner and a native ad share: a view that remembers loaded and shown.</summary>
    public class AdView
    {
        readonly string kind, adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        public bool loaded { get; private set; }
        /// <summary>
        /// A loaded banner stays hidden here until Show, whereas the Google Mobile Ads plugin
        /// displays a banner as soon as it loads.
        /// </summary>
        public bool shown { get; private set; }

        protected AdView(string kind, string adUnitId, AdSize size, AdPosition position)
        {
            this.kind = kind;
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Engine.Later(() =>
        {
            bool was = loaded;
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (!was) Appear();
        });

        public void Show()
        {
            shown = true;
            Appear();
        }

        public void Hide() => shown = false;

        void Appear()
        {
            if (loaded && shown)
                Console.WriteLine("AdMob " + kind + " " + adUnitId + " " + size.width + "x" + size.height + " at " + position);
        }
    }

    public class BannerView : AdView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base("banner", adUnitId, size, position) { }
    }

    public class NativeExpressAdView : AdView
    {
        public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) : base("native ad", adUnitId, size, position) { }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => Engine.Later(() =>
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("AdMob interstitial " + adUnitId);
            Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId) => Engine.Later(() =>
        {
            this.adUnitId = adUnitId;
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit ID" });
        });

        public bool IsLoaded() => loaded;

        /// <summary>The player watches the whole video: it opens, starts, rewards one and closes.</summary>
        public void Show()
        {
            // Here the whole open, start, reward and close sequence fires at once inside Show,
            // where the real SDK raises these events later as the video plays.
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("AdMob rewarded video " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
