// A plain stand-in for the ADX SDK's GDPR consent manager. No consent dialog can be answered here,
// so no consent is given and ads are to be non-personalized.
using GoogleMobileAds.Api;
using UnityEngine;

public static class ADXGDPRManager
{
    static PersonalizationState consentState = PersonalizationState.NonPersonalized;

    public static void InitializeWithShowADXConsent(string adUnitId, int debugState)
    {
        consentState = PersonalizationState.NonPersonalized;
        Debug.Log("ADX consent: no answer for " + adUnitId + " (debug state " + debugState + "), ads non-personalized");
    }

    public static PersonalizationState GetConsentState()
    {
        return consentState;
    }
}
