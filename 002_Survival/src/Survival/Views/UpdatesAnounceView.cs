/*
 * Shows an update announcement with version, header and body labels, plus close and more buttons
 * whose callbacks come from Listen. Set uses the version string as a format pattern whose {0} is
 * filled with Application.version.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class UpdatesAnounceView : AbstractWindowPrefab
    {
        [SerializeField] private UILabel _version;
        [SerializeField] private UILabel _header;
        [SerializeField] private UILabel _text;

        [SerializeField] private SimpleButton _close;
        [SerializeField] private SimpleButton _more;

        public void Listen(Action onBack, Action onMore)
        {
            _more.Listen(onMore);
            _close.Listen(onBack);
        }

        public override void Unlisten()
        {
            _more.Unlisten();
            _close.Unlisten();
        }

        public void Set(string version, string header, string text)
        {
            // A pattern without {0} is shown unchanged. Higher placeholders such as {1} make
            // string.Format throw.
            _version.text = string.Format(version, Application.version);
            _header.text = header;
            _text.text = text;
        }
    }
}
