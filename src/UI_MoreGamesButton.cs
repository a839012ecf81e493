/*
 * A cross-promotion button. Init sets the banner, target URL and game name and wires the click
 * handler. Each click logs an analytics event, then opens the URL.
 */
using UnityEngine;
using UnityEngine.UI;
using PribeNex;

public class UI_MoreGamesButton : MonoBehaviour{
    public Image banner;
    string _url;
    string productName;

    public void Init(Sprite bannerImage, string url , string gameName){
        Button btn = GetComponent<Button>();

        // A missing Button is only logged; the banner and fields are still set, but clicks never
        // open the URL.
        if(btn == null){
            Debug.LogError("Mute button - there is no Button");
        }
        else{
            btn.onClick.AddListener(OnButtoOpen);
        }
        _url = url;
        banner.sprite = bannerImage;
        productName = gameName;
    }

    public void OnButtoOpen(){
        CoreAnalytics.CrossPlatformClick(productName);
        Application.OpenURL(_url);
    }
}
