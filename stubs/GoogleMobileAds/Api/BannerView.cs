// Stand-in for the ad SDK (a service, not rebuilt): banner and interstitial views working through
// stand-in clients that implement the game's own client interfaces and report back through IAdListener.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class BannerView : IAdListener
    {
        private IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = new StandInBannerClient(this, position);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }
        public void Show() { client.ShowBannerView(); }
        public void Hide() { client.HideBannerView(); }

        /// <summary>
        /// This stub drops every listener call for a banner and has no events, while the SDK's
        /// BannerView raises its load, open and close events to the game.
        /// </summary>
        void IAdListener.FireAdLoaded() { }
        void IAdListener.FireAdFailedToLoad(string message) { }
        void IAdListener.FireAdOpened() { }
        void IAdListener.FireAdClosing() { }
        void IAdListener.FireAdClosed() { }
        void IAdListener.FireAdLeftApplication() { }
    }

    public class InterstitialAd : IAdListener
    {
        private IGoogleMobileAdsInterstitialClient client;

        public InterstitialAd(string adUnitId)
        {
            client = new StandInInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdClosed;

        public void LoadAd(AdRequest request) { client.LoadAd(request); }
        public bool IsLoaded() { return client.IsLoaded(); }
        public void Show() { client.ShowInterstitial(); }
        public void Destroy() { client.DestroyInterstitial(); }

        void IAdListener.FireAdLoaded() { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); }
        void IAdListener.FireAdFailedToLoad(string message) { }
        void IAdListener.FireAdOpened() { }
        void IAdListener.FireAdClosing() { }
        void IAdListener.FireAdClosed() { if (AdClosed != null) AdClosed(this, EventArgs.Empty); }
        void IAdListener.FireAdLeftApplication() { }
    }
}
