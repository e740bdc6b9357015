// Stands in for the ad, store-rating, social and purchase service: each call only logs what it was
// asked. Rewarded videos are ready and watched unless switched off; billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single shared instance answers each call at once: the show methods run their callback before
/// returning, and UploadScore keeps each board's highest score only to print it.
/// </summary>
public class AdsManager
{
	#region Fields

	public static AdsManager Instance { get; private set; } = new AdsManager();

	[Header("Rewarded video answers")]
	public bool videoReady = true;
	public bool videoWatched = true;

	readonly Dictionary<int, int> scores = new Dictionary<int, int>();

	/// <summary>A fresh service, for tests.</summary>
	public static void Reset() { Instance = new AdsManager(); }

	#endregion

	#region Ads

	public virtual bool IsReadyRewardedVideo()
	{
		Debug.Log("AdsManager: IsReadyRewardedVideo " + videoReady);
		return videoReady;
	}

	public virtual void ShowRewardedVideo(Action<bool> callback)
	{
		Debug.Log("AdsManager: ShowRewardedVideo " + videoWatched);
		callback?.Invoke(videoWatched);
	}

	public virtual void ShowInterstitial(Action callback)
	{
		Debug.Log("AdsManager: ShowInterstitial");
		callback?.Invoke();
	}

	#endregion

	#region Store / Social

	public virtual void UploadScore(int board, int score)
	{
		int best;
		scores[board] = scores.TryGetValue(board, out best) ? System.Math.Max(best, score) : score;
		Debug.Log("AdsManager: UploadScore " + board + " " + score + " best " + scores[board]);
	}

	public virtual void Rate() { Debug.Log("AdsManager: Rate"); }

	public virtual void OpenFacebook() { Debug.Log("AdsManager: OpenFacebook"); }

	public virtual void OpenApplication(string id, string bundle) { Debug.Log("AdsManager: OpenApplication " + id + " " + bundle); }

	#endregion

	#region Billing

	public virtual void BuyRemoveAd() { Debug.Log("AdsManager: BuyRemoveAd (not paid, nothing granted)"); }

	public virtual bool HasRemoveAd()
	{
		Debug.Log("AdsManager: HasRemoveAd false (not paid)");
		return false;
	}

	#endregion
}
