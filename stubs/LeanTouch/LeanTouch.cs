// Stand-in for the Lean Touch input package (not the package itself): LeanTouch reads the engine stand-in's touches
// each Update, tracks them as LeanFingers and raises OnFingerSwipe when a finger
// is released after moving more than SwipeThreshold pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    public class LeanFinger {
        public int Index;
        public Vector2 StartScreenPosition;
        public Vector2 ScreenPosition;

        public Vector2 SwipeScreenDelta {
            get { return ScreenPosition - StartScreenPosition; }
        }
    }

    public class LeanTouch : MonoBehaviour {
        public static event Action<LeanFinger> OnFingerSwipe;

        public float SwipeThreshold = 50.0f;

        readonly List<LeanFinger> fingers = new List<LeanFinger>();

        void Update() {
            var down = new List<LeanFinger>();

            for (int i = 0; i < Input.touchCount; i++) {
                var touch = Input.GetTouch(i);
                var finger = Track(touch.fingerId, touch.position);
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    down.Add(finger);
            }

            // Fingers no longer down were released this frame.
            for (int i = fingers.Count - 1; i >= 0; i--) {
                var finger = fingers[i];
                if (down.Contains(finger))
                    continue;
                fingers.RemoveAt(i);
                if (finger.SwipeScreenDelta.magnitude > SwipeThreshold && OnFingerSwipe != null)
                    OnFingerSwipe(finger);
            }
        }

        LeanFinger Track(int index, Vector2 position) {
            var finger = fingers.Find(f => f.Index == index);
            if (finger == null) {
                finger = new LeanFinger { Index = index, StartScreenPosition = position };
                fingers.Add(finger);
            }
            finger.ScreenPosition = position;
            return finger;
        }
    }
}
