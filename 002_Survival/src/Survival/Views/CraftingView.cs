/*
 * Crafting window that hosts two panels. AttachRecipes parents a panel under the main slot,
 * AttachInfo parents one under the secondary slot, and DetachPanel asks a panel to detach itself.
 * Listen and Unlisten wire and unwire the close button.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Widgets;
using System;
using UnityEngine;

namespace Survival.Views {

    public class CraftingView : AbstractWindowPrefab {

        [SerializeField] private SimpleButton _close;
        [SerializeField] private Transform _main;
        [SerializeField] private Transform _secondary;

        public void Listen(Action onClose) {
            _close.Listen(onClose);
        }

        public override void Unlisten() {
            _close.Unlisten();
        }

        public void AttachRecipes(IPanel panel) {
            panel.Attach(_main);
        }

        public void AttachInfo(IPanel panel) {
            panel.Attach(_secondary);
        }

        public void DetachPanel(IPanel panel) {
            panel.Detach();
        }
    }
}
