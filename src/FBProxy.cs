using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's one door to the Facebook SDK: init, app analytics, the session's token and name,
/// login and profile pictures.
/// </summary>
public class FBProxy : MSingleton<FBProxy> {

    public static bool IsFbInitialized() {
        return FB.IsInitialized;
    }

    public static bool IsFbLoginedIn() {
        return FB.IsLoggedIn;
    }

    public void InitFacebook(Action onInit) {
        FB.Init(delegate {
            if(onInit != null) {
                onInit();
            }
        });
    }

    public void InitializeFbAnalytics() {
        FB.ActivateApp();
    }

    /// <summary>
    /// Copies the live session's token and the user's name into GameData for the backend login.
    /// </summary>
    public void SetUserToken() {
        GameData.facebookToken = AccessToken.CurrentAccessToken.TokenString;
        FB.API("/me?fields=name", HttpMethod.GET, delegate(IGraphResult result) {
            GameData.facebookUserName = result.ResultDictionary["name"] as string;
        });
    }

    /// <summary>
    /// Opens the Facebook login; the callback says whether a session exists afterwards.
    /// </summary>
    public void LogIn(Action<bool> callback) {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, delegate(ILoginResult result) {
            if(FB.IsLoggedIn) {
                SetUserToken();
            }
            callback(FB.IsLoggedIn);
        });
    }

    /// <summary>
    /// A failed fetch hands back the default avatar.
    /// </summary>
    public void GetUserProfilePicture(string fbID, Action<string, Texture2D> callback) {
        FB.API("/" + fbID + "/picture?type=square&width=128&height=128", HttpMethod.GET, delegate(IGraphResult result) {
            callback(fbID, result.Error == null ? result.Texture : MSingleton<GameData>.Instance.defaultProfileAvatar);
        });
    }
}
