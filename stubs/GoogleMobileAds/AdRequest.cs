// A plain stand-in for the Google Mobile Ads SDK's AdRequest: it keeps what the builder was given.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();
        public bool? TagForChildDirectedTreatment { get; private set; }
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

        AdRequest() { }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                request.TagForChildDirectedTreatment = tagForChildDirectedTreatment;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                request.Extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                // Every Build returns the same request, unlike the SDK, which builds anew.
                return request;
            }
        }
    }
}
