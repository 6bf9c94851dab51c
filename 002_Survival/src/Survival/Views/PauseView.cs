/*
 * Holds a settings window's controls: two sliders, a language tap target with its label, and two
 * on/off button pairs. Callers push current values in and receive user input through callbacks
 * registered in Listen, which Unlisten detaches again. Show fades the panel in before reporting
 * completion, whereas Hide reports completion at once and lets the fade-out run afterwards.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class PauseView : AbstractWindowPrefab
    {
        [SerializeField] private SimpleButton _close;

        [SerializeField] private UISlider _volume;
        [SerializeField] private UISlider _sensivity;

        [SerializeField] private GameObject _language;
        [SerializeField] private UILabel _languageLabel;

        [SerializeField] private SimpleButton _vibrationOn;
        [SerializeField] private SimpleButton _vibrationOff;

        [SerializeField] private SimpleButton _graphicsOn;
        [SerializeField] private SimpleButton _graphicsOff;


        /// <summary>
        /// Each on/off pair shares one callback, so a press signals a toggle, not the chosen state.
        /// The caller must flip its own setting and call SetVibration or SetGraphics to swap which
        /// button is visible.
        /// </summary>
        public void Listen(Action onClose, Action<float> onVolume, Action<float> onSensivity, Action onLanguage, Action onVibrate, Action onGraphics)
        {
            _close.Listen(onClose);
            _volume.ListenChange(onVolume);
            _sensivity.ListenChange(onSensivity);
            _language.ListenClick(onLanguage);
            _vibrationOff.Listen(onVibrate);
            _vibrationOn.Listen(onVibrate);
            _graphicsOn.Listen(onGraphics);
            _graphicsOff.Listen(onGraphics);
        }

        public void SetVibration(bool vibrate)
        {
            // Only the button matching the current state is active, so the visible one is always
            // the one that gets pressed.
            if (vibrate)
            {
                _vibrationOn.gameObject.SetActive(true);
                _vibrationOff.gameObject.SetActive(false);
            }
            else
            {
                _vibrationOn.gameObject.SetActive(false);
                _vibrationOff.gameObject.SetActive(true);
            }
        }

        public void SetGraphics(bool cellShader)
        {
            if (cellShader)
            {
                _graphicsOn.gameObject.SetActive(true);
                _graphicsOff.gameObject.SetActive(false);
            }
            else
            {
                _graphicsOn.gameObject.SetActive(false);
                _graphicsOff.gameObject.SetActive(true);
            }
        }

        public override void Show(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            gameObject.SetActive(true);
            // The fade starts from 0.1 alpha, not 0, and reaches full alpha in 0.35 s.
            panel.alpha = 0.1f;
            // base.Show, and with it onComplete, runs only after the fade-in finishes.
            panel.DoAlpha(1f, 0.35f).OnComplete(() => base.Show(onComplete));
        }

        public override void Hide(Action onComplete)
        {
            // onComplete runs before the fade starts, so the caller carries on while the panel is
            // still fading out over 0.2 s.
            onComplete();
            var panel = GetComponent<UIPanel>();
            panel.DoAlpha(0, 0.2f);
        }


        public override void Unlisten()
        {
            _close.Unlisten();
            _volume.UnlistenChange();
            _sensivity.UnlistenChange();
            _language.UnlistenClick();
            _vibrationOff.Unlisten();
            _vibrationOn.Unlisten();
            _graphicsOn.Unlisten();
            _graphicsOff.Unlisten();
        }

        public void Language(string name)
        {
            _languageLabel.text = name;
        }

        public void SetSensivity(float value)
        {
            _sensivity.value = value;
        }

        public void SetVolume(float value)
        {
            _volume.value = value;
        }
    }
}
