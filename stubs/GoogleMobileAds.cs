// Stand-in for the Google Mobile Ads plugin, which no registry serves: no ad is fetched or shown;
// Show prints a line in place of the interstitial.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		public class Builder {
			public Builder AddTestDevice (string deviceId) {
				return this;
			}

			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class InterstitialAd {
		private string adUnitId;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
		}

		public void Show () {
			Console.WriteLine ("interstitial ad " + adUnitId + " shows");
		}
	}
}
