// Stand-in for the Fyber ads SDK (FyberPlugin): no ad network is reached. A request answers on the
// next frame (Engine.Later) with a blank ad of its format; a started ad, on the next frame, is
// shown and closed as watched to the end, unless a test called Ad.SkipNextVideo(), which makes only
// the next rewarded video close before its end; the virtual currency server cannot be reached, so
// its request answers with an error. Written for this project from the game's calls.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat
    {
        OFFER_WALL,
        INTERSTITIAL,
        REWARDED_VIDEO
    }

    public enum AdStatus
    {
        OK
    }

    public class Settings
    {
    }

    public class RequestError
    {
    }

    public class VirtualCurrencyResponse
    {
        public string LatestTransactionId { get; internal set; }

        public double DeltaOfCoins { get; internal set; }
    }

    public class VirtualCurrencyErrorResponse
    {
    }

    public class AdResult
    {
        public AdStatus Status { get; internal set; }

        public AdFormat AdFormat { get; internal set; }

        public string Message { get; internal set; }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        private static bool skipNext;

        // Stand-in only: the next rewarded video (and only that one) is closed before its end.
        public static void SkipNextVideo()
        {
            skipNext = true;
        }

        // On the next frame the blank ad is shown and closed after being watched to the end.
        public void Start()
        {
            bool skipped = skipNext && AdFormat == AdFormat.REWARDED_VIDEO;
            skipNext &= !skipped;
            Engine.Later(() =>
            {
                FyberCallback.RaiseAdStarted(this);
                FyberCallback.RaiseAdFinished(new AdResult { Status = AdStatus.OK, AdFormat = AdFormat, Message = skipped ? "CLOSE_ABORTED" : "CLOSE_FINISHED" });
            });
        }
    }

    public static class FyberCallback
    {
        // The stand-in never fails a request, so some events are never raised.
#pragma warning disable CS0067
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<string> NativeError;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
#pragma warning restore CS0067



        internal static void RaiseAdAvailable(Ad ad)
        {
            if (AdAvailable != null)
            {
                AdAvailable(ad);
            }
        }

        internal static void RaiseAdStarted(Ad ad)
        {
            if (AdStarted != null)
            {
                AdStarted(ad);
            }
        }

        internal static void RaiseAdFinished(AdResult result)
        {
            if (AdFinished != null)
            {
                AdFinished(result);
            }
        }

        internal static void RaiseVirtualCurrencyError(VirtualCurrencyErrorResponse error)
        {
            if (VirtualCurrencyError != null)
            {
                VirtualCurrencyError(error);
            }
        }
    }

    public class Fyber
    {
        private Fyber()
        {
        }

        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public Settings Start()
        {
            return new Settings();
        }
    }

    public abstract class AdRequester
    {
        internal abstract AdFormat Format { get; }

        public void Request()
        {
            AdFormat format = Format;
            Engine.Later(() => FyberCallback.RaiseAdAvailable(new Ad { AdFormat = format }));
        }
    }

    public class RewardedVideoRequester : AdRequester
    {
        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        internal override AdFormat Format
        {
            get { return AdFormat.REWARDED_VIDEO; }
        }
    }

    public class InterstitialRequester : AdRequester
    {
        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        internal override AdFormat Format
        {
            get { return AdFormat.INTERSTITIAL; }
        }
    }

    public class OfferWallRequester : AdRequester
    {
        public static OfferWallRequester Create()
        {
            return new OfferWallRequester();
        }

        // The blank wall makes no redirect to close on.
        public OfferWallRequester CloseOnRedirect(bool close)
        {
            return this;
        }

        internal override AdFormat Format
        {
            get { return AdFormat.OFFER_WALL; }
        }
    }

    public class VirtualCurrencyRequester
    {
        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        // The currency server cannot be reached: the answer is an error.
        public void Request()
        {
            Engine.Later(() => FyberCallback.RaiseVirtualCurrencyError(new VirtualCurrencyErrorResponse()));
        }
    }
}
