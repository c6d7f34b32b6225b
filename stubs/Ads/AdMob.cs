// Stand-in for Google's AdMob SDK (GoogleMobileAds.Api). Nothing is fetched or shown: each ad
// keeps its state (loaded, shown, visible, position) and prints what it does.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopRight }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        AdPosition position;
        bool loaded, visible;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// Loads synchronously in this stub and makes the banner visible at once; the real SDK
        /// loads asynchronously over the network and reports the result through events.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = visible = true;
            Console.WriteLine("AdMob banner " + adUnitId + " loaded at " + position);
        }

        public void Show()
        {
            visible = loaded;
            Console.WriteLine(visible ? "AdMob banner shown at " + position : "AdMob banner not loaded");
        }

        public void Hide()
        {
            visible = false;
            Console.WriteLine("AdMob banner hidden");
        }

        public void SetPosition(AdPosition adPosition)
        {
            position = adPosition;
            Console.WriteLine("AdMob banner moved to " + position + (visible ? "" : " (hidden)"));
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("AdMob interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Console.WriteLine(loaded ? "AdMob interstitial " + adUnitId + " shown" : "AdMob interstitial not loaded");
            loaded = false;
        }
    }
}
