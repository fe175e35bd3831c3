// Stand-in for the Google Mobile Ads (AdMob) SDK: no ads are served; each load, show and hide is
// printed, and an interstitial reports itself loaded on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdPosition { Top, Bottom }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();

		AdSize() {
		}
	}

	public class AdRequest {
		AdRequest() {
		}

		public class Builder {
			public Builder AddTestDevice(string deviceId) {
				return this;
			}

			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class BannerView {
		public BannerView(string unitId, AdSize size, AdPosition position) {
		}

		public void LoadAd(AdRequest request) {
			Console.WriteLine("[ads] banner load");
		}

		public void Show() {
			Console.WriteLine("[ads] banner show");
		}

		public void Hide() {
			Console.WriteLine("[ads] banner hide");
		}
	}

	public class InterstitialAd {
		public event EventHandler<EventArgs> AdLoaded;

		public InterstitialAd(string unitId) {
		}

		public void LoadAd(AdRequest request) {
			Console.WriteLine("[ads] interstitial load");
			Player.NextFrame(() => {
				if (AdLoaded != null)
					AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show() {
			Console.WriteLine("[ads] interstitial show");
		}
	}
}
