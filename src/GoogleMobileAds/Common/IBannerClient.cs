using System;

using UnityEngine;

namespace GoogleMobileAds.Common
{
    // The platform specific client to serve a BannerView.
    internal interface IBannerClient
    {
        /// <summary>
        /// These events are raised by the platform client as a banner loads, fails to load, opens,
        /// closes, or leaves the application.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view.
        void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position);

        // Loads an ad.
        void LoadAd(Api.AdRequest request);

        // Displays the banner view on the screen.
        void ShowBannerView();

        // Removes the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
