/*
 * Manages Fyber rewarded videos, interstitials and the offer wall for the game's AdsManager, and
 * caches one ready ad per format. Init starts the SDK and launches three polling coroutines, and
 * these request ads only while a single shared isRequesting flag is clear. The static
 * FyberCallback events feed results back into the three ad fields. The Show and Play methods start
 * a cached ad and store a one-shot callback. OnAdFinished or the virtual currency handlers later
 * answer that callback once and clear it.
 */
using System;
using System.Collections;
using System.Text;
using FyberPlugin;
using UnityEngine;

public class AdsFyber : Singleton<AdsFyber>  
{
    
    
    
    
    /// <summary>
    /// Set by PlayRewardVideo. OnAdFinished invokes it once and then sets it to null, so a later
    /// finish event cannot report twice.
    /// </summary>
    private Action<AdsManager.AdsVideoEndError> videoEndCallback;
    
    
    
    
    /// <summary>
    /// One gate for all three formats, so at most one request of any kind is in flight. It is
    /// cleared by OnAdAvailable, OnAdNotAvailable or OnRequestFail.
    /// </summary>
    private bool isRequesting;

    
    
    
    
    /// <summary>
    /// Non-null means a video is ready. OnAdAvailable fills it, and OnAdNotAvailable or OnAdStarted
    /// empties it, which lets RewardVideoLoop request again.
    /// </summary>
    private FyberPlugin.Ad rewardVideoAd;

    
    
    
    private FyberPlugin.Ad interstitialAd;

    
    
    
    
    /// <summary>
    /// Invoked with whether an offer wall is cached each time an availability or not-available
    /// result arrives, whatever the format.
    /// </summary>
    private Action<bool> onOfferWallAvailable;

    
    
    
    
    /// <summary>
    /// Receives the coin amount once the offer wall closes and currency is queried. Both currency
    /// handlers clear it after use.
    /// </summary>
    private Action<int> offerWallCallback;

    
    
    
    
    private Action<bool> onRewardVideoAvailable;

    
    
    
    
    /// <summary>
    /// Read only inside Init, so it must be set before Init to have any effect.
    /// </summary>
    public bool AutoRequestAds = true;

    
    
    
    
    private FyberPlugin.Ad offerWallAd;
    
    /// <summary>
    /// If the app ID is empty, it returns before registering callbacks or starting the SDK. Calling
    /// it again adds the callbacks a second time and starts another set of loops.
    /// </summary>
    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        string appID = "YOUR_FYBER_APP_ID";
        string securityToken = "YOUR_FYBER_SECURITY_TOKEN";
        
        if (appID == string.Empty)
        {
            return;
        }
        this.onRewardVideoAvailable += rewardVideoAvailableCallback;
        this.onOfferWallAvailable += offerWallAvailableCallback;
        FyberPlugin.Settings settings = Fyber.With(appID).WithSecurityToken(securityToken).Start();
        if (this.AutoRequestAds)
        {
            // The loops run on the AdsManager MonoBehaviour, since coroutines need one to host
            // them.
            SingletonMono<AdsManager>.I.StartCoroutine(this.RewardVideoLoop());
            SingletonMono<AdsManager>.I.StartCoroutine(this.InterstitialLoop());
            SingletonMono<AdsManager>.I.StartCoroutine(this.OfferWallLoop());
        }
    }

    
    
    
    
    
    /// <summary>
    /// Subscribes to static SDK events. It must be paired with OnDisable, because subscribing twice
    /// would run each handler twice per event.
    /// </summary>
    public void OnEnable()
    {
        FyberCallback.AdAvailable += this.OnAdAvailable;
        FyberCallback.AdNotAvailable += this.OnAdNotAvailable;
        FyberCallback.RequestFail += this.OnRequestFail;
		FyberCallback.NativeError += this.OnNativeError;
        FyberCallback.AdStarted += this.OnAdStarted;
        FyberCallback.AdFinished += this.OnAdFinished;
		FyberCallback.VirtualCurrencySuccess += this.OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError += this.OnCurrencyErrorResponse;
    }
	private void OnNativeError( string s )
	{

	}

    
    
    
    
    
    public void OnDisable()
    {
        FyberCallback.AdAvailable -= this.OnAdAvailable;
        FyberCallback.AdNotAvailable -= this.OnAdNotAvailable;
        FyberCallback.RequestFail -= this.OnRequestFail;
		FyberCallback.NativeError -= this.OnNativeError;
        FyberCallback.AdStarted -= this.OnAdStarted;
        FyberCallback.AdFinished -= this.OnAdFinished;
		FyberCallback.VirtualCurrencySuccess -= this.OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError -= this.OnCurrencyErrorResponse;
    }

    
    
    
    
    
    /// <summary>
    /// Skips a response whose latest transaction ID matches the one stored in PlayerPrefs, so the
    /// same grant is not paid twice, even across sessions.
    /// </summary>
    public void OnCurrencyResponse(FyberPlugin.VirtualCurrencyResponse response)
    {
        string transactionID = response.LatestTransactionId;
        if (PlayerPrefs.GetString("OFFER_WALL_LAST_TRANSACTION_ID", string.Empty) == transactionID)
        {
            return;
        }
        PlayerPrefs.SetString("OFFER_WALL_LAST_TRANSACTION_ID", transactionID);
        if (this.offerWallCallback != null)
        {
            // DeltaOfCoins is cast to int before it reaches the stored offer wall callback.
            this.offerWallCallback((int)response.DeltaOfCoins);
            this.offerWallCallback = null;
        }
    }

    
    
    
    
    
    /// <summary>
    /// A waiting offer wall callback receives the fixed value 5 on a currency error.
    /// </summary>
    public void OnCurrencyErrorResponse(FyberPlugin.VirtualCurrencyErrorResponse vcsError)
    {
        if (this.offerWallCallback != null)
        {
            this.offerWallCallback(5);
            this.offerWallCallback = null;
        }
    }

    
    
    
    
    
    /// <summary>
    /// Clears the cache for the reported format and releases the request gate. It then reports
    /// current availability to both Init callbacks.
    /// </summary>
    private void OnAdNotAvailable(FyberPlugin.AdFormat format)
    {
        switch (format)
        {
            case FyberPlugin.AdFormat.OFFER_WALL:
                this.offerWallAd = null;
                break;
            case FyberPlugin.AdFormat.INTERSTITIAL:
                this.interstitialAd = null;
                break;
            case FyberPlugin.AdFormat.REWARDED_VIDEO:
                this.rewardVideoAd = null;
                break;
        }
        this.isRequesting = false;
        this.onRewardVideoAvailable(this.rewardVideoAd != null);
        this.onOfferWallAvailable(this.offerWallAd != null);
    }

    
    
    
    
    /// <summary>
    /// Only the gate is released. The ad fields stay unchanged, so the polling loops retry on their
    /// next check.
    /// </summary>
    private void OnRequestFail(FyberPlugin.RequestError error)
    {
        this.isRequesting = false;
    }

    
    
    
    
    /// <summary>
    /// Clears the cached ad once playback begins, so IsVideoAvaiable turns false during play and
    /// the loop can fetch the next one.
    /// </summary>
    private void OnAdStarted(FyberPlugin.Ad ad)
    {
        switch (ad.AdFormat)
        {
            case FyberPlugin.AdFormat.OFFER_WALL:
                this.offerWallAd = null;
                break;
            case FyberPlugin.AdFormat.INTERSTITIAL:
                this.interstitialAd = null;
                break;
            case FyberPlugin.AdFormat.REWARDED_VIDEO:
                this.rewardVideoAd = null;
                break;
        }
    }

    
    
    
    
    private bool CanRequestInterstitial()
    {
        // False when there is no network, when any format is mid-request, or when an interstitial
        // is already cached.
        return !(Application.internetReachability == NetworkReachability.NotReachable || this.isRequesting || this.interstitialAd != null);
    }

    
    
    
    
    private void RequestRewardVideo()
    {
        if (!this.CanRequestRewardVideo())
        {
            return;
        }
        this.isRequesting = true;
        RewardedVideoRequester.Create().Request();
    }

    
    
    
    
    private bool CanRequestRewardVideo()
    {
        return !(Application.internetReachability == NetworkReachability.NotReachable || this.isRequesting || this.rewardVideoAd != null);
    }

    
    
    
    
    
    /// <summary>
    /// Waits 10 s, then checks every 25 s until a request is allowed, requests, and pauses 10 s.
    /// For example, if an interstitial request holds the gate at startup, the first video request
    /// comes at 35 s or later.
    /// </summary>
    private IEnumerator RewardVideoLoop()
    {
        yield return new WaitForSecondsRealtime(10f);
        while (true)
        {
            while (!this.CanRequestRewardVideo())
            {
                yield return new WaitForSecondsRealtime(25f);
            }
            this.RequestRewardVideo();
            yield return new WaitForSecondsRealtime(10f);
        }
    }

    
    
    
    
    private bool CanRequestOfferWall()
    {
        return !(Application.internetReachability == NetworkReachability.NotReachable || this.isRequesting || this.offerWallAd != null);
    }

    
    
    
    
    public bool IsVideoAvaiable()
    {
        return this.rewardVideoAd != null;
    }

    
    
    
    
    public void RequestVideo()
    {
        this.RequestRewardVideo();
    }

    
    
    
    
    private void OnAdFinished(FyberPlugin.AdResult adResult)
    {
        // Starts as UserCancel and becomes None only for a rewarded video closed with the message
        // "CLOSE_FINISHED".
        AdsManager.AdsVideoEndError obj = AdsManager.AdsVideoEndError.UserCancel;
        // Any other status is an error: a waiting video callback is answered with UserCancel.
        if (adResult.Status == FyberPlugin.AdStatus.OK)
        {
            switch (adResult.AdFormat)
            {
                case FyberPlugin.AdFormat.OFFER_WALL:
                    // The coin result arrives later through OnCurrencyResponse or
                    // OnCurrencyErrorResponse, which answer the stored offer wall callback.
                    this.RequestVirtualCurrency();
                    break;
                case FyberPlugin.AdFormat.INTERSTITIAL:
                    break;
                case FyberPlugin.AdFormat.REWARDED_VIDEO:
                    if (adResult.Message == "CLOSE_FINISHED")
                    {
                        obj = AdsManager.AdsVideoEndError.None;
                    }
                    if (this.videoEndCallback != null)
                    {
                        this.videoEndCallback(obj);
                        this.videoEndCallback = null;
                    }
                    // Asks for the next video right away instead of waiting for the loop. The gate
                    // check still applies.
                    this.RequestRewardVideo();
                    break;
            }
        }
        else if (this.videoEndCallback != null)
        {
            this.videoEndCallback(obj);
            this.videoEndCallback = null;
        }
    }

    
    
    
    
    private void RequestInterstitial()
    {
        if (!this.CanRequestInterstitial())
        {
            return;
        }
        this.isRequesting = true;
        InterstitialRequester.Create().Request();
    }

    
    
    
    
    
    /// <summary>
    /// Uses the same pattern as RewardVideoLoop but with slower timings: 45 s between checks and 20
    /// s after a request.
    /// </summary>
    private IEnumerator InterstitialLoop()
    {
        yield return new WaitForSecondsRealtime(10f);
        while (true)
        {
            while (!this.CanRequestInterstitial())
            {
                yield return new WaitForSecondsRealtime(45f);
            }
            this.RequestInterstitial();
            yield return new WaitForSecondsRealtime(20f);
        }
    }

    
    
    
    
    public bool IsInterstitialAvaiable()
    {
        return this.interstitialAd != null;
    }

    
    
    
    
    /// <summary>
    /// Clears the cache immediately, so a second call returns false until OnAdAvailable supplies a
    /// new interstitial.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Start();
            this.interstitialAd = null;
            return true;
        }
        return false;
    }

    
    
    
    
    
    private IEnumerator OfferWallLoop()
    {
        yield return new WaitForSecondsRealtime(10f);
        while (true)
        {
            while (!this.CanRequestOfferWall())
            {
                yield return new WaitForSecondsRealtime(25f);
            }
            this.RequestOfferWall();
            yield return new WaitForSecondsRealtime(10f);
        }
    }

    
    
    
    
    private void RequestOfferWall()
    {
        if (!this.CanRequestOfferWall())
        {
            return;
        }
        this.isRequesting = true;
        // Asks the SDK to close the offer wall on redirect.
        OfferWallRequester.Create().CloseOnRedirect(true).Request();
    }

    
    
    
    
    
    /// <summary>
    /// If no video is cached, it triggers a request and calls the callback at once with UserCancel,
    /// so the caller always hears back. A true return means the result comes later through
    /// OnAdFinished.
    /// </summary>
    public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        if (this.rewardVideoAd != null)
        {
            this.videoEndCallback = callback;
            this.rewardVideoAd.Start();
            return true;
        }
        this.RequestVideo();
        if (callback != null)
        {
            callback(AdsManager.AdsVideoEndError.UserCancel);
        }
        return false;
    }

    
    
    
    
    
    /// <summary>
    /// The callback is stored only when a wall is actually shown. When none is cached it just
    /// triggers a request and returns false.
    /// </summary>
    public bool ShowOfferWall(Action<int> callback)
    {
        if (this.offerWallAd != null)
        {
            this.offerWallAd.Start();
            this.offerWallCallback = callback;
            this.offerWallAd = null;
            return true;
        }
        this.RequestOfferWall();
        return false;
    }

    
    
    
    
    private void RequestVirtualCurrency()
    {
        VirtualCurrencyRequester.Create().Request();
    }

    
    
    
    
    public bool IsOfferWallAvaiable()
    {
        return this.offerWallAd != null;
    }

    
    
    
    
    
    /// <summary>
    /// Stores the ad in the field for its format and releases the gate, which lets the next loop
    /// proceed. It then reports both availabilities.
    /// </summary>
    private void OnAdAvailable(FyberPlugin.Ad ad)
    {
        switch (ad.AdFormat)
        {
            case FyberPlugin.AdFormat.OFFER_WALL:
                this.offerWallAd = ad;
                break;
            case FyberPlugin.AdFormat.INTERSTITIAL:
                this.interstitialAd = ad;
                break;
            case FyberPlugin.AdFormat.REWARDED_VIDEO:
                this.rewardVideoAd = ad;
                break;
        }
        this.isRequesting = false;
        this.onRewardVideoAvailable(this.rewardVideoAd != null);
        this.onOfferWallAvailable(this.offerWallAd != null);
    }
}
