/*
 * Presents a respawn choice with three buttons: dublon, video and new game, plus labels for the
 * player's dublon count and the respawn price. An Animator switches between tutorial and main
 * layouts through bool parameters. Tutorial steps advance through a trigger, gated by
 * _animationDone so a step can't start before OnAnimationDone reports that the last one ended. The
 * panel fades in and out over 0.6 s.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class RespawnWindowView : AbstractWindowPrefab
    {
        
        [SerializeField] private Animator _anim;
        [SerializeField] private UILabel _dublonPlayer;
        [SerializeField] private UILabel _dublonRespawn;
        [SerializeField] private RealSimpleButton _tutorialButton;
        [SerializeField] private RealSimpleButton _respawnByVideo;
        [SerializeField] private RealSimpleButton _respawnByDublon;
        [SerializeField] private RealSimpleButton _newGame;
        /// <summary>
        /// Starts true so the first SetNextTutorial fires. It is cleared by each trigger and set
        /// again only by OnAnimationDone.
        /// </summary>
        private bool _animationDone = true;

        public void SetPlayerDublon(int count)
        {
            _dublonPlayer.text = count.ToString();
        }

        public void SetRespawnPrice(int dublon)
        {
            _dublonRespawn.text = dublon.ToString();
        }

        public void SetTutorial()
        {
            _anim.SetBool("Tutorial", true);
        }

        public void OnAnimationDone()
        {
            _animationDone = true;
        }

        public void SetMain()
        {
            _anim.SetBool("Main", true);
        }

        public void SetNextTutorial()
        {
            // Presses made while a step animation is still running are dropped, not queued.
            if (!_animationDone)
                return;
            
            _anim.SetTrigger("Next");
            _animationDone = false;
        }

        /// <summary>
        /// onComplete runs once, from base.Show, while the panel fades in over 0.6 s.
        /// </summary>
        public override void Show(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            // Alpha is reset to 0 so each showing fades in from fully transparent.
            panel.alpha = 0f;
            panel.DoAlpha(1f, 0.6f).SetEase(Ease.InSine);

            base.Show(onComplete);
        }

        public override void Hide(Action onComplete)
        {
            var panel = GetComponent<UIPanel>();
            // Unlike Show, onComplete here waits for the full 0.6 s fade-out.
            panel.DoAlpha(0, 0.6f).SetEase(Ease.InSine).OnComplete(onComplete.Invoke);
        }

        public void Listen(Action onVideo, Action onDublon,Action onNewGame)
        {
            _respawnByDublon.Listen(onDublon);
            _respawnByVideo.Listen(onVideo);
            _newGame.Listen(onNewGame);
            // The tutorial button is wired to SetNextTutorial inside the view, not to a callback
            // from the caller.
            _tutorialButton.Listen(SetNextTutorial);
        }

        public override void Unlisten()
        {
            _respawnByDublon.Unlisten();
            _respawnByVideo.Unlisten();
            _newGame.Unlisten();
            _tutorialButton.Unlisten();
        }

        public void BlockedDublon()
        {
            // DOKill(true) completes any running shake first, so the button is back at its resting
            // place before a new shake starts and repeated presses don't make it drift.
            _respawnByDublon.transform.DOKill(true);
            _respawnByDublon.transform.DOShakePosition(0.2f, 2f, 10, 90);
        }

        public void BlockedVideo()
        {
            _respawnByVideo.transform.DOKill(true);
            // Here snapping is passed as off and fade-out as on explicitly; the other values match
            // the dublon shake.
            _respawnByVideo.transform.DOShakePosition(0.2f, 2f, 10, 90, false, true);
            
        }
    }
}
