/*
 * Stand-in for the rest of the Google Mobile Ads plugin (not the real SDK; an ad service is not
 * rebuilt). The banner and interstitial hand their calls to one client that implements the game's
 * client interfaces: it logs what it shows or hides, loads at once, and closes an interstitial as
 * soon as it is shown, reporting each step through IAdListener.
 */
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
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

    public class BannerView : IAdListener
    {
        private readonly IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = new GoogleMobileAdsClient(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }
        public void Show() { client.ShowBannerView(); }
        public void Hide() { client.HideBannerView(); }

        void IAdListener.FireAdLoaded() { }
        void IAdListener.FireAdFailedToLoad(string message) { }
        void IAdListener.FireAdOpened() { }
        void IAdListener.FireAdClosing() { }
        void IAdListener.FireAdClosed() { }
        void IAdListener.FireAdLeftApplication() { }
    }

    public class InterstitialAd : IAdListener
    {
        private readonly IGoogleMobileAdsInterstitialClient client;
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            client = new GoogleMobileAdsClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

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

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal class GoogleMobileAdsClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        private readonly IAdListener listener;
        private string description;
        private bool loaded, shown;

        public GoogleMobileAdsClient(IAdListener listener) { this.listener = listener; }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            description = "google banner " + position + " " + adUnitId;
        }

        public void CreateInterstitialAd(string adUnitId) { description = "google interstitial " + adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            listener.FireAdLoaded();
        }

        public void ShowBannerView()
        {
            if (!shown) Debug.Log(description + ": shown");
            shown = true;
        }

        public void HideBannerView()
        {
            if (shown) Debug.Log(description + ": hidden");
            shown = false;
        }

        public void DestroyBannerView() { HideBannerView(); }

        public bool IsLoaded() { return loaded; }

        public void ShowInterstitial()
        {
            if (!loaded) return;
            Debug.Log(description + ": shown");
            listener.FireAdOpened();
            loaded = false;
            Debug.Log(description + ": closed");
            listener.FireAdClosed();
        }

        public void DestroyInterstitial() { loaded = false; }
    }
}
