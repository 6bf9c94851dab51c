/*
 * Runs a one-time tutorial of click-through steps. TutorialUi shows the steps in array order, each
 * advancing on a click. On finishing, it records a PlayerPrefs key so later Start calls hide the
 * tutorial, and it reports an event to the ad SDK.
 */
using System;
using UnityEngine;
using Zenject;
using Acme.Ad;

namespace Other {
    public class TutorialStep : MonoBehaviour {
        [SerializeField]
        private GameObject _overlay;

        public void Listen(Action onClick) {
            Acme.Helpers.EventListenerHelper.ListenClick(gameObject, onClick);
        }
        
        public void Activate() {
            _overlay.SetActive(true);
            gameObject.SetActive(true);
		}

		public void Deactivate() {
            _overlay.SetActive(false);
			gameObject.SetActive(false);
            // Because the click listener is removed, a step must be listened to again on its next
            // activation.
            Acme.Helpers.EventListenerHelper.UnlistenClick(gameObject);
		}
    }
    
    public class TutorialUi : MonoBehaviour {
        [SerializeField]
        private TutorialStep[] _steps;

        [Inject]
        private AdSdk _adSdk;

        private int _index;

        private void Start() {
            if (!PlayerPrefs.HasKey("TutorialIsDone")) {
                Activate();
            } else {
                gameObject.SetActive(false);
            }
        }

        public void Activate() {
            gameObject.SetActive(true);

            // Alpha starts at 0 so the tween fades the panel in.
            GetComponent<UIPanel>().alpha = 0;
            Acme.Helpers.DoTweenNgui.DoAlpha(GetComponent<UIPanel>(), 1, 1);

            foreach (var step in _steps) {
                step.Deactivate();
            }

            Listen(0);
        }

        private void Listen(int index) {
            _steps[index].Activate();
            _steps[index].Listen(Next);
        }

        /// <summary>
        /// With 3 steps, Next from step 2 makes _index 3, equal to Length, which ends the tutorial
        /// instead of activating another step.
        /// </summary>
        public void Next() {
            _steps[_index].Deactivate();
            _index++;
            
            if (_index == _steps.Length) {
                gameObject.SetActive(false);
                PlayerPrefs.SetInt("TutorialIsDone", 1);
                _adSdk.Event("TutorialDone");
            }
            else {
                Listen(_index);
            }
        }
    }
}
