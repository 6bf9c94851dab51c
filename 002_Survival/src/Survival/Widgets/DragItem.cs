/*
 * Floating icon and amount that follow the pointer during a drag. Show and Hide change alpha
 * rather than activation, so the item stays active and keeps its position. SetItem hides the icon
 * when the sprite name is empty, and otherwise sets the sprite and sizes it to the larger side of
 * the widget.
 */
using Acme.Helpers;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
    public class DragItem : AbstractPanel, IPanel
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _amount;
        [SerializeField] private UIWidget _widget;

        private float _size;

        public float Alpha => _icon.alpha;

        public void SetItem(string sprite, string amount)
        {
            if (sprite == string.Empty)
            {
                _icon.Deactivate();
            }
            else
            {
                _icon.Activate();
                UISupport.SetSprite(_icon, sprite);
                UISupport.CorrectSize(_icon, Mathf.Max(_widget.width, _widget.height));
            }

            _amount.text = amount;
        }

        public void Show()
        {
            _icon.alpha = 1;
            _amount.alpha = 1;
        }

        public void Hide()
        {
            _icon.alpha = 0;
            _amount.alpha = 0;
        }

        /// <summary>
        /// Fixed identifier for this panel.
        /// </summary>
        public string Uid => "DragItem";

        public void Listen()
        {
        }
    }
}
