// Stand-in for the TapsellPlus ad SDK (TapsellPlusSDK): no ad network is reached. An ad request
// answers with a response id and showing it opens and closes at once; the callbacks come on the
// frame loop's thread, as the SDK's do.
using System;
using UnityEngine;

namespace TapsellPlusSDK
{
    public class TapsellPlusAdModel
    {
        public string responseId;
        public string zoneId;
    }

    public class TapsellPlusRequestError
    {
        public string message;
    }

    public class TapsellPlusErrorModel
    {
        public string errorMessage;
    }

    public static class TapsellPlus
    {
        static int requests;

        public static void Initialize(string appKey, Action<string> onSuccess, Action<TapsellPlusErrorModel> onError)
        {
            PlayerLoop.Post(() => onSuccess("ad stand-in"));
        }

        public static void RequestRewardedVideoAd(string zoneId, Action<TapsellPlusAdModel> onResponse, Action<TapsellPlusRequestError> onError)
        {
            string id = "ad-" + ++requests;
            PlayerLoop.Post(() => onResponse(new TapsellPlusAdModel { responseId = id, zoneId = zoneId }));
        }

        public static void ShowInterstitialAd(string responseId, Action<TapsellPlusAdModel> onOpen, Action<TapsellPlusAdModel> onClose, Action<TapsellPlusErrorModel> onError)
        {
            if (string.IsNullOrEmpty(responseId))
            {
                PlayerLoop.Post(() => onError(new TapsellPlusErrorModel { errorMessage = "no ad was requested" }));
                return;
            }
            var ad = new TapsellPlusAdModel { responseId = responseId, zoneId = "stand-in" };
            PlayerLoop.Post(() =>
            {
                UnityEngine.Debug.Log("[ad stand-in] showing ad " + responseId);
                onOpen(ad);
                PlayerLoop.Post(() => onClose(ad));
            });
        }
    }
}
