/*
 * Runs the login scene: it waits for GsController to become available, initializes FBProxy, logs
 * in by FB token or by device, then fades in and loads build index 2. The backend coroutine and a
 * 2.5 second real-time cooldown run side by side, and the scene load waits for both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller for login scene
/// </summary>
public class LoginController : MSingleton<LoginController> {
    private bool isInitAnimationDone;
    public Animator skyAnimator;

    private void Start() {
        skyAnimator.speed = 3.5f;

        isInitAnimationDone = false;

        MSingleton<FadeScreenController>.Instance.FadeOut(null, true);

        StartCoroutine("InitializeBackendCorutine");
        MSingleton<SoundManager>.Instance.PlayMainMusic(Sfx_MainMusic.Menu);

        StartCoroutine("LoginAnimationCoolDown");
    }

    private IEnumerator LoginAnimationCoolDown() {
        yield return new WaitForSecondsRealtime(2.5f);

        isInitAnimationDone = true;
    }

    private IEnumerator InitializeBackendCorutine() {
        // Counts down once per second, so with a timeout of N the error popup appears after about
        // N seconds; a starting value of 0 or less never equals 0 after decrementing, so the loop
        // runs until the backend is available.
        var connectionTimeOut = ConstData.GS_INIT_TIMEOUT;

        while(!GsController.IsAvailable) {
            yield return new WaitForSeconds(1.0f);

            connectionTimeOut--;

            if(connectionTimeOut == 0) {
                MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E16));
                yield break;
            }
        }

        ChoseLoginMethod();
    }


    private void ChoseLoginMethod() {
        // Both branches reach OnFacebookInitialized, either directly or as the init callback.
        if (FBProxy.IsFbInitialized())
        {
            MSingleton<FBProxy>.Instance.InitializeFbAnalytics();
            OnFacebookInitialized();
        }
        else
        {
            MSingleton<FBProxy>.Instance.InitFacebook(OnFacebookInitialized);
        }
    }

    private void OnFacebookInitialized() {
        MSingleton<FBProxy>.Instance.InitializeFbAnalytics();

        if (FBProxy.IsFbLoginedIn()) {
            LoginWithFacebook();
        } else {
            LoginWithDevice();
        }
    }

    private void LoginWithDevice() {
        GsController.ConnectUserToGSviaDevice(OnConnected);
    }

    private void LoginWithFacebook() {
        MSingleton<FBProxy>.Instance.SetUserToken();
        GsController.ConnectUserToGSviaFB(OnConnected);
    }

    private void OnConnected() {
        // Retries every second until LoginAnimationCoolDown sets the flag, so a fast connection
        // still waits out the 2.5 second delay.
        if(!isInitAnimationDone) {
            Invoke("OnConnected", 1.0f);
            return;
        }

        MSingleton<FadeScreenController>.Instance.FadeIn(LoadGameLevel, true);
    }

    private void LoadGameLevel() {
        SceneManager.LoadScene(2);
    }
}
