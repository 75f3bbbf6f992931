// Stand-in for the phone ad service (GoogleMobileAds.Api): no ads are fetched. LoadAd makes the ad
// loaded; Show writes a line and raises OnAdClosed, as a user closing the ad would.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		private string _adUnitId;
		private bool _loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			Console.Error.WriteLine("ad: interstitial " + _adUnitId + " shown and closed");
			_loaded = false;
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			_loaded = false;
		}
	}
}
