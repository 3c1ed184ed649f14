// Plain stand-in for the coupon server: it knows no code until a test adds one with AddCode.
using System.Collections.Generic;
using UnityEngine;

namespace PlatformServices
{
    public static class CouponServer
    {
        // code -> key of the reward box (GameData.rewardBoxTable) that the code grants
        static Dictionary<string, string> codes = new Dictionary<string, string>();

        public static void AddCode(string code, string rewardBoxKey)
        {
            codes[code] = rewardBoxKey;
        }

        /// <summary>
        /// The reward box key of a known code, else null.
        /// </summary>
        public static string Redeem(string code)
        {
            string rewardBoxKey;
            if (code != null && codes.TryGetValue(code, out rewardBoxKey))
            {
                Debug.LogFormat("CouponServer: code {0} grants {1}", code, rewardBoxKey);
                return rewardBoxKey;
            }
            Debug.LogFormat("CouponServer: unknown code {0}", code);
            return null;
        }
    }
}
