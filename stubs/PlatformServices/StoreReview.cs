// Plain stand-in for the app store's in-app review prompt: the request is written to the log.
using UnityEngine;

namespace PlatformServices
{
    public static class StoreReview
    {
        public static void RequestReview()
        {
            Debug.Log("StoreReview: in-app review requested");
        }
    }
}
