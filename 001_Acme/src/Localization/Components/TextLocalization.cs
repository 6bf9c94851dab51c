/*
 * Supplies localized text for one entry to a single listener. It refreshes that text when the
 * language changes, when the component is enabled, at Start and after Set. Text is looked up by
 * the stored id. Nothing is sent until a listener, the injected localization, and both id and key
 * are present. Dispose removes the language-change subscription made in Construct.
 */
using System;
using Acme.Localization.Interfaces;
using UnityEngine;
using Zenject;

namespace Acme.Localization.Components
{
    public sealed class TextLocalization : MonoBehaviour, IDisposable
    {
        [SerializeField]
        private string _key;
        [SerializeField]
        private string _id;

        private Action<string> _listener;
        private ILocalizationInternal _localization;

        [Inject]
        public void Construct(ILocalizationInternal localization)
        {
            _localization = localization;
            localization.OnLanguageChanged.Listen(OnLanguageChanged); 
        }

        private void OnLanguageChanged()
        {
            if (_listener != null && _localization!=null && IsOk)
            {
                _listener.Invoke(_localization.GetById(_id));
            }
        }

        private void OnEnable()
        {
            OnLanguageChanged();
        }

        void Start()
        {
            // Start runs after the OnEnable calls of objects in the scene, so a listener
            // registered in another component's OnEnable still gets its first text.
            OnLanguageChanged();
        }

        private bool IsOk
        {
            get
            {
                return !string.IsNullOrEmpty(_id) && !string.IsNullOrEmpty(_key);
            }
        }

        public void Dispose()
        {
            _localization.OnLanguageChanged.Unlisten(OnLanguageChanged);
        }

        public void Listen(Action<string> listener)
        {
            _listener = listener;
        }

        public void Set(string domain, string key)
        {
            _key = key;
            // The id is derived from domain and key, and later lookups use it. The key is kept
            // only for the IsOk check.
            _id = _localization.Id(domain, key);
            OnLanguageChanged();
        }
    }
}
