/*
 * Singleton that listens to LeanTouch swipes and calls onSwipeLeft or onSwipeRight when a swipe is
 * mostly horizontal.
 */
using System;
using Lean.Touch;
using UnityEngine;

public class SwipeDetector : MSingleton<SwipeDetector> {
    public Action onSwipeLeft;
    public Action onSwipeRight;

    public override void Awake() {
        base.Awake();

        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    private void OnDestroy() {

        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    public void OnFingerSwipe(LeanFinger finger) {
        var swipe = finger.SwipeScreenDelta;

        // Horizontal movement must dominate: a delta of (-50, 20) counts as left, while (-20, 50)
        // or an exact diagonal fires neither callback.
        if (swipe.x < -Mathf.Abs(swipe.y))
        {
            if(onSwipeLeft != null)
                onSwipeLeft.Invoke();
        }

        if (swipe.x > Mathf.Abs(swipe.y))
        {
            if (onSwipeRight != null)
                onSwipeRight.Invoke();
        }
    }
}
