// Stand-in for the ad SDK's native clients (a service, not rebuilt): no ad network is reached.
// A banner prints when it is shown or hidden; an interstitial loads at once and closes when shown.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class StandInBannerClient : IGoogleMobileAdsBannerClient
    {
        private IAdListener listener;
        private AdPosition position;
        private bool showing;

        public StandInBannerClient(IAdListener listener, AdPosition position)
        {
            this.listener = listener;
            this.position = position;
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            // The load is reported inside LoadAd, before it returns; the SDK reports it later,
            // once the ad network answers.
            listener.FireAdLoaded();
        }

        public void ShowBannerView()
        {
            SetShowing(true);
        }

        public void HideBannerView()
        {
            SetShowing(false);
        }

        public void DestroyBannerView()
        {
        }

        private void SetShowing(bool show)
        {
            if (showing != show)
            {
                showing = show;
                EngineHost.Print("banner " + (show ? "shown" : "hidden") + ": " + position.ToString().ToLower());
            }
        }
    }

    internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private IAdListener listener;
        private bool loaded;

        public StandInInterstitialClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            listener.FireAdLoaded();
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowInterstitial()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            EngineHost.Print("interstitial shown");
            listener.FireAdOpened();
            listener.FireAdClosing();
            listener.FireAdClosed();
        }

        public void DestroyInterstitial()
        {
            loaded = false;
        }
    }
}
