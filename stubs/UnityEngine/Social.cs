// Stand-in for the Unity engine's Social sign-in. It signs in at once, unless the environment
// variable SIGN_IN_REFUSE is set, when every sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string id { get { return authenticated ? "local-player" : "0"; } }

            public string userName { get { return authenticated ? "Player" : ""; } }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SIGN_IN_REFUSE"));
                callback(authenticated, authenticated ? "" : "sign-in refused (SIGN_IN_REFUSE is set)");
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool, string> callback);
    }
}
