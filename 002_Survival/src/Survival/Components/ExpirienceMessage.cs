/*
 * Shows one text message with the same timing: fade in over 0.2 s, hold for 1 s, fade out over 0.4
 * s, then deactivate. An inactive message reports IsFree, so callers can reuse it, and each Show
 * puts it last among its siblings.
 */
using Acme.Helpers;
using DG.Tweening;
using UnityEngine;

namespace Survival.Components
{
    public class ExpirienceMessage : MonoBehaviour
    {
        [SerializeField] private UILabel _message;

        private UIWidget _widget;

        public void Show(string message)
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            _message.text = message;

            Sequence sequence = DOTween.Sequence();
            _widget.alpha = 0;
            gameObject.SetActive(true);
            sequence.Append(_widget.DoAlpha(1, 0.2f));
            sequence.AppendInterval(1f);
            sequence.Append(_widget.DoAlpha(0, 0.4f));
            sequence.AppendCallback(Hide);
            transform.SetAsLastSibling();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsFree => !gameObject.activeSelf;
    }
}
