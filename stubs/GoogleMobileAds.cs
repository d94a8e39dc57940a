// Stand-in for the mobile ad service (GoogleMobileAds.Api): no network and no real ads. A
// requested rewarded video is ready one second of game time later and never fails to load; Show
// plays it through at once and prints a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd ();

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		float lista = float.MaxValue;
		bool cargado;

		public void LoadAd (AdRequest request, string adUnitId)
		{
			lista = Time.time + 1;
			cargado = false;
		}

		public bool IsLoaded ()
		{
			if (!cargado && Time.time >= lista) {
				cargado = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			}
			return cargado;
		}

		public void Show ()
		{
			if (!IsLoaded ())
				return;
			cargado = false;
			lista = float.MaxValue;
			Debug.Log ("[ad] rewarded video shown");
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			OnAdRewarded?.Invoke (this, new Reward { Type = "coins", Amount = 100 });
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}

	public class InterstitialAd
	{
		bool cargado;

		public InterstitialAd (string adUnitId) { }

		public void LoadAd (AdRequest request) => cargado = true;

		public void Show ()
		{
			if (cargado)
				Debug.Log ("[ad] interstitial shown");
		}
	}
}
