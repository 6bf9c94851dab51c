/*
 * Stores each setting in the data service under a fixed key. Floats are kept as invariant-culture
 * strings, and the vibration and graphics switches are kept as bools. On close, the service is
 * saved before the back signal fires.
 */
using System.Globalization;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Acme.Localization.Interfaces;
using Survival.Views;

namespace Survival.Windows
{
    /// <summary>
    /// Settings window: shows the stored volume, sensitivity, language, vibration and graphics,
    /// stores each change, and goes back on close.
    /// </summary>
    public class PauseManager : AbstractWindowManager
    {
        /// <summary>
        /// Public so other code can read the same stored entries by these keys.
        /// </summary>
        public const string VolumeKey = "Settings.Volume";
        public const string SensitivityKey = "Settings.Sensitivity";
        public const string VibrationKey = "Settings.Vibration";
        public const string GraphicsKey = "Settings.Graphics";

        private readonly PauseView _view;
        private readonly OnBack _onBack;
        private readonly IDataService _service;
        private readonly ILocalizationLanguage _language;

        public PauseManager(PauseView view, OnBack onBack, IDataService service, ILocalizationLanguage language) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _service = service;
            _language = language;
        }

        /// <summary>
        /// Values are pushed before base.Show, so the sliders do not report them back: Listen runs
        /// once the view is shown.
        /// </summary>
        public override void Show()
        {
            // An unset key yields the default: volume 1 and sensitivity 0.5.
            _view.SetVolume(GetFloat(VolumeKey, 1f));
            _view.SetSensivity(GetFloat(SensitivityKey, 0.5f));
            _view.Language(_language.CurrentLanguage.ToString());
            // Both switches default to on when nothing has been stored yet.
            _view.SetVibration(_service.GetBool(VibrationKey, true));
            _view.SetGraphics(_service.GetBool(GraphicsKey, true));
            base.Show();
        }

        public override void Listen()
        {
            // The view's callbacks are wired in this order. The sliders write the new value
            // straight to storage. The two switch callbacks flip the stored bool and push the new
            // state back to the view.
            _view.Listen(OnClose, x => SetFloat(VolumeKey, x), x => SetFloat(SensitivityKey, x), OnLanguage,
                () => _view.SetVibration(Toggle(VibrationKey)), () => _view.SetGraphics(Toggle(GraphicsKey)));
        }

        private void OnClose()
        {
            // Save is called before Fire, so the service's save request runs before the back
            // signal goes out.
            _service.Save();
            _onBack.Fire();
        }

        private void OnLanguage()
        {
            // Cycles to the next language and then shows its name in the view.
            _language.NextLanguage();
            _view.Language(_language.CurrentLanguage.ToString());
        }

        private bool Toggle(string key)
        {
            // Because the default is true, the first toggle on a missing key stores false.
            var value = !_service.GetBool(key, true);
            _service.SetBool(key, value);
            return value;
        }

        private float GetFloat(string key, float defaultValue)
        {
            var value = _service.GetString(key);
            // An empty string means the key was never set. Anything else is parsed with the
            // invariant culture, so "0.5" reads the same under any device locale.
            return value == string.Empty ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        private void SetFloat(string key, float value)
        {
            // The "R" format round-trips the float, so parsing the stored text gives back the same
            // value; for example, 0.5 is stored as "0.5".
            _service.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
