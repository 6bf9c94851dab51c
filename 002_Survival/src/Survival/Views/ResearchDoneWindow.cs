/*
 * Shows a research-complete notice with an icon, name and description supplied by Set, and a close
 * button wired by Listen. It fades in from 0.1 alpha over 0.35 s and reports completion only after
 * that. Hiding reports completion at once and then fades out over 0.2 s.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Other;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class ResearchDoneWindow : AbstractWindowPrefab
    {
        [SerializeField] private IconAspected _icon;
        [SerializeField] private UILabel _description;
        [SerializeField] private UILabel _name;

        [SerializeField] private SimpleButton _close;
        
        public override void Show(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            gameObject.SetActive(true);
            panel.alpha = 0.1f;
            panel.DoAlpha(1f, 0.35f).OnComplete(() => base.Show(onComplete));
        }

        public override void Hide(Action onComplete)
        {
            // The caller is notified before the fade-out starts, not after it ends.
            onComplete();

            var panel = GetComponent<UIPanel>();
            panel.DoAlpha(0, 0.2f);
        }

        public void Set(string icon, string name, string description)
        {
            // name and description are shown exactly as passed.
            _icon.Set(icon);
            _name.text = name;
            _description.text = description;
        }

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            
        }
    }
}
