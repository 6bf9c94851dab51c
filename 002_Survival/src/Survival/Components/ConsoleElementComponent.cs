/*
 * Shows an icon and a line of text that fade in over 0.2 s, stay fully visible for 1 s, fade out
 * over 0.4 s and then deactivate the object. IsFree is true while the object is inactive, so a
 * caller can reuse these elements as a pool. Each Show also moves the element to the last sibling.
 */
using Acme.Helpers;
using DG.Tweening;
using Survival.Widgets.Enums;
using UnityEngine;

namespace Survival.Components
{
    public class ConsoleElementComponent : MonoBehaviour
    {
        [SerializeField] private InfoIcon _icon;
        [SerializeField] private UILabel _label;

        private UIWidget _widget;
        private float _size;

        public void Show(string icon, string text)
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            _icon.Set(icon);
            _label.text = text;

            // Alpha is zeroed before activation so the element never shows at full opacity for a
            // frame before the fade-in starts.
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
