/*
 * Shows three end-of-game counts and a next button. Show reads the statistics array by fixed index
 * (0 game time, 1 shark kills, 2 resource), so it needs at least three entries. It only fills
 * labels and neither activates nor fades the window. Hide fades the panel out over 0.6 s before
 * reporting completion.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Models;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class StatisticsSimpleView : AbstractWindowPrefab
    {
        [SerializeField] private UILabel _heading;
        [SerializeField] private UILabel _gameTime;
        [SerializeField] private UILabel _sharkKills;
        [SerializeField] private UILabel _resource;
        [SerializeField] private UISprite _next;

        public void SetHeading(string text)
        {
            _heading.text = text;
        }

        /// <summary>
        /// An overload beside the base Show(Action). It does not override that method.
        /// </summary>
        public void Show(long[] statistic)
        {
            _gameTime.text = statistic[0].ToString();

            _sharkKills.text = statistic[1].ToString();

            _resource.text = statistic[2].ToString();
        }

        public override void Hide(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            panel.DoAlpha(0, 0.6f).SetEase(Ease.InSine).OnComplete(onComplete.Invoke);
        }

        public void Listen(Action onNext)
        {
            _next.gameObject.ListenClick(onNext);
        }

        public override void Unlisten()
        {
            _next.gameObject.UnlistenClick();
        }
    }
}
