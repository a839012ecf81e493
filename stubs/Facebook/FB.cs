// Stand-in for the Facebook SDK's sign-in service (not the SDK itself): FB keeps an initialised flag and a
// session that exists only after a test's own FB.TestLogIn; the Graph API answers "/me" with the session's name
// and picture requests with a blank placeholder texture.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod {
        GET,
    }

    public interface IResult {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult {
    }

    public interface IGraphResult : IResult {
        Texture2D Texture { get; }
    }

    public class FacebookResult : ILoginResult, IGraphResult {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public AccessToken(string tokenString) {
            TokenString = tokenString;
        }
    }

    public static class FB {
        static string userName;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null) {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp() {
            Debug.Log("FB.ActivateApp");
        }

        /// <summary>The login dialog: succeeds only for a session already made by TestLogIn, else the user cancelled.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            var result = new FacebookResult();
            if (callback != null)
                callback(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) {
            var result = new FacebookResult();
            if (!IsInitialized) {
                result.Error = "FB is not initialized";
            } else if (query.Contains("/picture")) {
                result.Texture = new Texture2D(128, 128);
            } else if (query.StartsWith("/me") && IsLoggedIn) {
                result.ResultDictionary["name"] = userName;
            } else {
                result.Error = "No active session";
            }
            if (callback != null)
                callback(result);
        }

        /// <summary>Test hook: the user logs in with this token and name.</summary>
        public static void TestLogIn(string token, string name) {
            AccessToken.CurrentAccessToken = new AccessToken(token);
            userName = name;
        }

        /// <summary>Test hook: not initialised, logged out.</summary>
        public static void TestReset() {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            userName = null;
        }
    }
}
