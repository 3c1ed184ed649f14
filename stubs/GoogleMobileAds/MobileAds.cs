// A plain stand-in for the Google Mobile Ads SDK's start-up call and its consent states.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string appId { get; private set; }

        public static void Initialize(string appId)
        {
            MobileAds.appId = appId;
            Debug.Log("Ads: initialized for " + appId);
        }
    }

    public enum PersonalizationState
    {
        Personalized,
        NonPersonalized
    }
}
