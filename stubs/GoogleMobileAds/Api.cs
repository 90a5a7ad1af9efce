// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the banner and the interstitial
// keep whether they are shown; nothing is fetched.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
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
        public string Message { get; set; }
    }

    public class BannerView
    {
        public bool Shown { get; private set; }
        public bool Loaded { get; private set; }
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        /// <summary>
        /// In this stub, loading always succeeds at once and OnAdFailedToLoad is never raised,
        /// whereas the plug-in loads over the network and raises it on failure.
        /// </summary>
        public void LoadAd(AdRequest request) { Loaded = true; Shown = true; }
        public void Show() { Shown = true; }
        public void Hide() { Shown = false; }
    }

    public class InterstitialAd
    {
        public bool Loaded { get; private set; }
        public int TimesShown { get; private set; }
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Loaded = true; }
        public void Show() { if (Loaded) TimesShown++; }
    }
}
