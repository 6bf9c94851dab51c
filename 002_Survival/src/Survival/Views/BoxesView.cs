/*
 * Builds and animates a results window. Create fills a UIGrid with box instances, and Show fades
 * the panel in. Show then plays one DOTween sequence that reveals the header, the subtitle and
 * each grid child in turn. AddButton reveals a restart button whose click goes to the callback
 * stored by Listen. NoInternet and HasInternet toggle a separate no-internet widget, and Listen
 * hides that widget, so each listening session starts without it.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Widgets;
using UnityEngine;
using Other;

namespace Survival.Views {

    public class BoxesView : AbstractWindowPrefab {

        [SerializeField] private UILabel _header;
        [SerializeField] private UILabel _sub;
        [SerializeField] private UIGrid _grid;
        [SerializeField] private GameObject _restart;
        [SerializeField] private UIWidget _noInternet;
        
        private Action _onClick;

        public void Listen(Action onClick) {
            _noInternet.Deactivate();
            _onClick = onClick;
            _restart.ListenClick(OnClick);
        }
        
        public override void Unlisten() {
            _restart.UnlistenClick();
        }

        public Box Create(Box prefab) {
            // The grid is repositioned right after instantiation, so the new box takes its layout
            // slot before the caller uses it.
            var box = Instantiate(prefab, _grid.transform);
            _grid.Reposition();
            return box;
        }

        public void AddButton() {
            _restart.SetActive(true);
            _restart.GetComponent<UISprite>().DoAlpha(1f, 0.5f);
        }
        
        private void OnClick() {
            _onClick.Invoke();
        }

        /// <summary>
        /// The first call fades the widget in from zero over one second. A call while it is already
        /// shown shakes it for 1.5 s instead. DOKill(true) first completes any running transform
        /// tween, so the shakes don't stack.
        /// </summary>
        public void NoInternet() {
            if (!_noInternet.gameObject.activeSelf) {
                _noInternet.Activate();
                _noInternet.alpha = 0f;
                _noInternet.DoAlpha(1f, 1f);
            }
            else {
                _noInternet.transform.DOKill(true);
                _noInternet.transform.DOShakePosition(1.5f, 5f, 10);
            }
        }

        public void HasInternet() {
            _noInternet.DOKill();
            _noInternet.Deactivate();
        }

        /// <summary>
        /// onComplete runs once, when the panel fade ends; the sequence goes on showing the items.
        /// </summary>
        public override void Show(Action onComplete) {
            gameObject.SetActive(true);
            var panel = GetComponent<UIPanel>();
            panel.alpha = 0f;
            // onComplete fires after the 0.4 s delay plus the 0.3 s fade, about 0.7 s in, while
            // the item sequence below keeps running.
            panel.DoAlpha(1f, 0.3f).OnComplete(onComplete.Invoke).SetDelay(0.4f);

            _header.alpha = 0f;
            _sub.alpha = 0f;

            var sequence = DOTween.Sequence();
            sequence.Append(_header.DoAlpha(1f, 0.75f));
            sequence.AppendInterval(0.25f);
            sequence.Append(_sub.DoAlpha(1f, 0.6f));
            sequence.AppendInterval(0.25f);
            
            var list = _grid.GetChildList();

            // The header's 0.75 s, a 0.25 s gap, the subtitle's 0.6 s and another 0.25 s gap add
            // up to 1.85 s, which is where the first grid child starts.
            float dur = sequence.Duration(true);
            
            // Each child fades in over 0.3 s and slides 50 units down from where it stands over
            // 0.5 s. Start times step by 0.2 s, so children begin at 1.85, 2.05, 2.25 s and so on.
            foreach (var tr in list) {
                var widget = tr.GetComponent<UIWidget>();
                widget.alpha = 0f;
                sequence.Insert(dur, widget.DoAlpha(1f, 0.3f));
                
                var pos = tr.localPosition;
                sequence.Insert(dur, tr.DOLocalMove(pos + new Vector3(0, -50f, 0), 0.5f));
                
                D.Log(tr.name, dur);
                dur += 0.2f;
            }
        }
    }
}
