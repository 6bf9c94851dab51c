/*
 * Plays an end-of-game reveal as one DOTween sequence built in Show: statistic rows, their sum as
 * a score, a leaderboard, then the next and rate buttons. Show resets each widget to transparent
 * at a lowered position, appends fades one after another, and records the sequence length at
 * chosen points. Slide-up moves are then inserted at those times so each runs alongside its fade.
 * Rows read statistic by index and entries fill _leadersList by index, so statistic needs at least
 * _elements.Length values and _leadersList at least entries.Length slots.
 */
using System;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Models;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class StatisticsView : AbstractWindowPrefab
    {
        [SerializeField] private Transform _statisticsPanel;

        [SerializeField] private UILabel _heading;
        [SerializeField] private UIWidget _data;

        [SerializeField] private UIWidget[] _elements;

        [SerializeField] private UIWidget _total;
        [SerializeField] private UILabel _label;
        [SerializeField] private UILabel _score;

        [SerializeField] private UISprite _next;
        [SerializeField] private UISprite _rateUs;

        /// <summary>
        /// Base step in seconds; every fade and move length is scaled from it.
        /// </summary>
        [SerializeField] private float _appearing = 0.5f;

        [SerializeField]
        private AnimationCurve
            _appearingCurve;

        [SerializeField]
        private AnimationCurve
            _movingCurve;


        [SerializeField]
        private Transform
            _leaderboardPanel;

        [SerializeField]
        private UIWidget
            _leaderboardHeading;

        [SerializeField]
        private UILabel
            _leaderboardLabel;

        [SerializeField]
        private UIWidget
            _leaders;

        [SerializeField]
        private LeaderEntry[]
            _leadersList;

        public void SetHeading(string text)
        {
            _heading.text = text;
        }

        public void Show(LeaderboardEntry[] entries, long[] statistic)
        {
            _leaderboardHeading.alpha = 0;
            _leaders.alpha = 0;
            _heading.alpha = 0;
            _data.alpha = 0;
            // Each start position sits 50 units below where its inserted move ends, e.g. _data
            // rises from y 100 to 150 and _leaderboardHeading from 215 to 265.
            _data.transform.localPosition = new Vector3(0, 100, 0);
            _total.transform.localPosition = new Vector3(0, -25, 0);
            _next.transform.localPosition = new Vector3(0, -190, 0);
            _rateUs.transform.localPosition = new Vector3(0, -295, 0);
            _leaderboardHeading.transform.localPosition = new Vector3(0, 215, 0);
            _total.alpha = 0;
            _label.alpha = 0;
            _score.alpha = 0;
            _next.alpha = 0;
            _rateUs.alpha = 0;

            var sequence = DOTween.Sequence();

            sequence.Append(_heading.DoAlpha(1, _appearing).SetEase(_appearingCurve));
            // The sequence length is taken after the heading fade, i.e. at _appearing. _data's
            // slide is inserted at this time so it starts with _data's fade.
            var duration = sequence.Duration();
            sequence.Append(_data.DoAlpha(1, _appearing * 0.75f).SetEase(_appearingCurve));

            int j = 0;
            foreach (var element in _elements)
            {
                element.alpha = 0;
                // Each row's value label must be its second child (index 1). Its text is set now,
                // but it only becomes visible when its fade plays.
                var label = element.transform.GetChild(1).GetComponent<UILabel>();
                label.alpha = 0;
                label.text = statistic[j++].ToString();

                sequence.Append(element.DoAlpha(1, _appearing * 0.3f).SetEase(_appearingCurve));
                sequence.Append(label.DoAlpha(1, _appearing * 0.3f).SetEase(_appearingCurve));
            }

            // Marks the end of the row fades, where _total's slide is inserted.
            var sumDuration = sequence.Duration();
            sequence.Append(_total.DoAlpha(1, _appearing * 0.5f).SetEase(_appearingCurve));
            sequence.Append(_label.DoAlpha(1, _appearing * 0.5f).SetEase(_appearingCurve));
            sequence.AppendInterval(_appearing * 0.75f * 0.5f);
            // The score is the sum of every statistic entry, including entries beyond the rows
            // shown. For example, {120, 3, 40} gives 163.
            _score.text = statistic.Sum().ToString();
            sequence.Append(_score.DoAlpha(1, _appearing * 0.5f).SetEase(_appearingCurve));
            sequence.AppendInterval(_appearing * 0.5f);

            // The leaderboard heading's slide is inserted here, so it runs with the heading fade.
            var moveDuration = sequence.Duration();

            sequence.Append(_leaderboardHeading.DoAlpha(1f, _appearing).SetEase(_appearingCurve));
            sequence.Insert(moveDuration,
                _leaderboardHeading.transform.DOLocalMove(new Vector3(0, 265, 0), _appearing * 0.5f)
                    .SetEase(_movingCurve));
            sequence.Append(_leaders.DoAlpha(1f, _appearing).SetEase(_appearingCurve));

            // Each leader's fade is shorter than the one before. With _appearing 0.5, the first
            // takes 0.5 × 1.2 × 0.3 = 0.18 s, the second 0.5 × 1.125 × 0.3 = 0.16875 s.
            var waitTime = 1.2f;

            for (var i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];

                var leader = _leadersList[i];
                leader.Set(entry.Position.ToString(), entry.Nickname, entry.Score.ToString());
                var widget = leader.GetComponent<UIWidget>();
                widget.alpha = 0;
                sequence.Append(widget.DoAlpha(1f, _appearing * waitTime * 0.3f).SetEase(Ease.InSine));
                waitTime -= 0.075f;
                // The entry flagged as the user is highlighted in its slot.
                if (entry.User)
                {
                    leader.Select();
                }
            }

            sequence.AppendInterval(0.5f);
            // Taken after the 0.5 s pause; _next's slide starts from here.
            var leaderDuration = sequence.Duration();

            sequence.Append(_next.DoAlpha(1f, _appearing).SetEase(_appearingCurve));
            var nextDuration = sequence.Duration();
            sequence.Append(_rateUs.DoAlpha(1f, _appearing).SetEase(_appearingCurve));

            // The moves are inserted last, once all appends are in place, so each recorded time
            // points at a finished part of the sequence.
            sequence.Insert(duration,
                _data.transform.DOLocalMove(new Vector3(0, 150, 0), _appearing).SetEase(_movingCurve));
            sequence.Insert(sumDuration,
                _total.transform.DOLocalMove(new Vector3(0, 25, 0), _appearing).SetEase(_movingCurve));

            sequence.Insert(leaderDuration,
                _next.transform.DOLocalMove(new Vector3(0, -140, 0), _appearing * 0.5f).SetEase(_movingCurve));
            sequence.Insert(nextDuration,
                _rateUs.transform.DOLocalMove(new Vector3(0, -245, 0), _appearing * 0.5f).SetEase(_movingCurve));
        }

        public override void Hide(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            panel.DoAlpha(0, 0.6f).SetEase(Ease.InSine).OnComplete(onComplete.Invoke);
        }

        public void Listen(Action onNext, Action onShare)
        {
            _next.gameObject.ListenClick(onNext);
            // The share callback is wired to the _rateUs sprite.
            _rateUs.gameObject.ListenClick(onShare);
        }

        public override void Unlisten()
        {
            _next.gameObject.UnlistenClick();
            _rateUs.gameObject.UnlistenClick();
        }
    }
}
