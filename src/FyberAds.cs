using FyberPlugin;
using UnityEngine;
using System;

#if UNITY_ANDROID
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using System;
using System.Text;
#endif
public partial class FyberAds
{
    public bool AutoRequestAds = false;
    private Action<bool> rewardVideoAvailableCallback;
    private Action<bool> offerWallAvailableCallback;
    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        string publisherAppId = string.Empty;
        string securityToken = string.Empty;
#if UNITY_ANDROID && account_1
        // Set your publisher app key and security token
        publisherAppId = "YOUR_PUBLISHER_APP_ID";
        securityToken = "YOUR_SECURITY_TOKEN";
#endif
#if UNITY_ANDROID && account_2
        // Set your publisher app key and security token
        publisherAppId = "YOUR_PUBLISHER_APP_ID";
        securityToken = "YOUR_SECURITY_TOKEN";
#endif
    }

    private Action<AdsManager.AdsVideoEndError> videoCompleteCallback;
    void FyberCallback_AdFinished(AdResult obj)
    {
        var errorInfo = AdsManager.AdsVideoEndError.UserCancel;
        if (obj.Status == AdStatus.OK)
        {
            if (obj.AdFormat == AdFormat.REWARDED_VIDEO && obj.Message == "CLOSE_FINISHED")
            {
                errorInfo = AdsManager.AdsVideoEndError.None;
                if (videoCompleteCallback != null)
                {
                    videoCompleteCallback((AdsManager.AdsVideoEndError)errorInfo);
                    videoCompleteCallback = null;
                }

                RequestVideo();
                return;
            }
            else if (obj.AdFormat == AdFormat.OFFER_WALL)
            {
                RequestVirtualCurrency();
                return;
            }
        }

        // A video closed before its end, or ended with an error, answers its caller as a cancel.
        if (videoCompleteCallback != null)
        {
            videoCompleteCallback(errorInfo);
            videoCompleteCallback = null;
            RequestVideo();
        }
    }

    private void RequestVirtualCurrency()
    {
        VirtualCurrencyRequester.Create().Request();
    }

    void FyberCallback_RequestFail(RequestError obj)
    {
        isOfferWallAvaiable = false;
    }

    void FyberCallback_AdNotAvailable(AdFormat obj)
    {
        switch (obj)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardVideoAd = null;
                break;
            case AdFormat.INTERSTITIAL:
                interstitialAd = null;
                break;
            case AdFormat.OFFER_WALL:
                onlineOfferAd = null;
                break;
        }
    }

    void FyberCallback_AdAvailable(Ad obj)
    {
        switch (obj.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardVideoAd = obj;
                break;
            case AdFormat.INTERSTITIAL:
                interstitialAd = obj;
                break;
            case AdFormat.OFFER_WALL:
                onlineOfferAd = obj;
                break;
        }
    }

    void FyberCallback_AdStarted(Ad obj)
    {
        switch (obj.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardVideoAd = null;
                break;
            case AdFormat.INTERSTITIAL:
                interstitialAd = null;
                break;
            case AdFormat.OFFER_WALL:
                onlineOfferAd = null;
                break;
        }
    }
    void FyberCallback_NativeError(string obj)
    {
    }
    public void OnEnable()
    {
        FyberCallback.AdAvailable += FyberCallback_AdAvailable;
        FyberCallback.AdNotAvailable += FyberCallback_AdNotAvailable;
        FyberCallback.RequestFail += FyberCallback_RequestFail;
        FyberCallback.NativeError += FyberCallback_NativeError;
        FyberCallback.AdStarted += FyberCallback_AdStarted;
        FyberCallback.AdFinished += FyberCallback_AdFinished;
        FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
    }

    public void OnDisable()
    {
        FyberCallback.AdAvailable -= FyberCallback_AdAvailable;
        FyberCallback.AdNotAvailable -= FyberCallback_AdNotAvailable;
        FyberCallback.RequestFail -= FyberCallback_RequestFail;
        FyberCallback.NativeError -= FyberCallback_NativeError;
        FyberCallback.AdStarted -= FyberCallback_AdStarted;
        FyberCallback.AdFinished -= FyberCallback_AdFinished;
        FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
        FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
    }

    private bool isOfferWallAvaiable = false;

    public bool ShowInterstitial()
    {
        if (interstitialAd != null)
        {
            interstitialAd.Start();
            interstitialAd = null;
            return true;
        }
        return false;
    }

    private Ad rewardVideoAd;
    private Ad interstitialAd;
    private Ad onlineOfferAd;

    private Action<int> checkOfferCallBack;
    public bool ShowOfferWall(Action<int> callback)
    {
        if (onlineOfferAd != null)
        {
            onlineOfferAd.Start();
            checkOfferCallBack = callback;
            onlineOfferAd = null;
            return true;
        }
        return false;
    }

    public bool IsOfferWallAvaiable()
    {
        return onlineOfferAd != null;
    }

    public bool IsVideoAvaiable()
    {
        return rewardVideoAd != null;
    }

    public bool IsInterstitialAvaiable()
    {
        return interstitialAd != null;
    }
    public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        if (rewardVideoAd != null)
        {
            videoCompleteCallback = callback;
            rewardVideoAd.Start();
            return true;
        }

        return false;
    }

    public void RequestVideo()
    {
        RequestOfferWall();
        RequestInterstitial();
        RequestRewardedVideo();
    }

    private void RequestOfferWall()
    {
        OfferWallRequester.Create().CloseOnRedirect(true).Request();
    }

    private void RequestInterstitial()
    {
        InterstitialRequester.Create().Request();
    }

    private void RequestRewardedVideo()
    {
        RewardedVideoRequester.Create().Request();
    }

    public void OnCurrencyResponse(VirtualCurrencyResponse response)
    {
        if (PlayerPrefs.GetString("OFFER_WALL_LAST_TRANSACTION_ID", string.Empty) != response.LatestTransactionId)
        {
            PlayerPrefs.SetString("OFFER_WALL_LAST_TRANSACTION_ID", response.LatestTransactionId);
            if (checkOfferCallBack != null)
            {
                checkOfferCallBack((int)response.DeltaOfCoins);
                checkOfferCallBack = null;
            }
        }
    }

    public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
    {
        if (checkOfferCallBack != null)
        {
            checkOfferCallBack(5);
            checkOfferCallBack = null;
        }
    }
}
