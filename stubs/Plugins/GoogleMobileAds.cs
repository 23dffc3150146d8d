// Stand-in for the Google Mobile Ads (AdMob) plug-in: an interstitial that loads at once, is "shown" in
// the log and closes on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView { }

	public class InterstitialAd {
		readonly string unitId;
		bool loaded;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string unitId) { this.unitId = unitId; }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show() {
			Engine.Log("AdMob interstitial shown: " + unitId);
			Engine.NextFrame(() => { if (AdClosed != null) AdClosed(this, EventArgs.Empty); });
		}

		public void Destroy() { loaded = false; }
	}
}
