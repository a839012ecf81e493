/*
 * Adds a click handler to the required Button at Start. Each click can give haptic impact
 * feedback, selection feedback or both, but only when the device supports haptics. It can then
 * play an optional sound effect through the SoundManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PribeNex{
    [RequireComponent(typeof(Button))]
    public class UI_Button_Feedback : MonoBehaviour{
    	[Space(2)]
        [Header("Haptic Feedcback")]
        public ImpactFeedback hapticImpactType;
        
        [ConditionalHide("hapticImpact")]
        public bool hapticImpact = true;
        
        public bool hapticSelection;

		[Space(4)]
		[Header("Click Sfx")]
		public bool clickSfxEnabled;
		
		[ConditionalHide("clickSfxEnabled")]
		public Sfx_Single onClickSfx;

    	void Start(){
    		Button btn = GetComponent<Button>();

    		// Without a Button no listener is added, so clicks give no feedback at all.
    		if(btn == null){
                Debug.LogError("UI_Button_Feedback - there is no Button");
                return;
            }

            btn.onClick.AddListener(OnClick);
        }

        private void OnClick(){
        	// The two haptic options are independent; with neither set, or without support, only
        	// the sound can play.
        	if(HapticManager.IsSupported()){
				if(hapticImpact){
        			HapticManager.Impact(hapticImpactType);
				}

				if(hapticSelection){
				   HapticManager.Selection();
				}
			}

			if(clickSfxEnabled){
				MSingleton<SoundManager>.Instance.PlaySingleSfx(onClickSfx);
			}
        }
    }
}
