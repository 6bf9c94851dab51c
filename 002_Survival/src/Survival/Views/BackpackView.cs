/*
 * Backpack window that provides three anchor transforms (main, secondary and full) for other
 * panels to attach to, plus a close button. Listen registers the close callback and Unlisten
 * removes it. The view only chooses the parent, and the panel's own Attach does the attaching.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class BackpackView : AbstractWindowPrefab
    {
        [SerializeField] private SimpleButton _close;
        [SerializeField] private Transform _main;
        [SerializeField] private Transform _secondary;
        [SerializeField] private Transform _full;

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }

        public void AttachMain(IPanel panel)
        {
            panel.Attach(_main);
        }

        public void AttachSecondary(IPanel panel)
        {
            panel.Attach(_secondary);
        }

        public void AttachFull(IPanel panel)
        {
            panel.Attach(_full);
        }
    }
}
