/*
 * Inventory slot cell built on NGUI drag-and-drop. It shows an item icon and amount, or a
 * background icon and label, plus a selection frame. Listen binds the slot index, the storage, a
 * shared DragItem and two callbacks. Starting a drag fills and shows the DragItem and fires the
 * click callback for the source slot, then moves the DragItem by pointer deltas. Releasing over
 * another cell makes that cell fire its own drag callback with its index, and releasing anywhere
 * else fires the source's click callback again. Clear empties the slot but shows the background
 * again once one has been set.
 */
using System;
using JetBrains.Annotations;
using Containers;
using Other;
using UnityEngine;
using Acme.Helpers;
using Zenject;

namespace Survival.Widgets
{
    [UsedImplicitly]
    public class DraggableItemCell : UIDragDropItem
    {
        [SerializeField] private UISprite _select;
        [SerializeField] private UISprite _icon;
        [SerializeField] private UISprite _backgroungIcon;
        [SerializeField] private UILabel _label;
        [SerializeField] private UILabel _backgroundLabel;
        [SerializeField] private AudioClip _clickSound;

        private DragItem _dragItem;
        private Camera _cam;
        
        [Inject] private AudioPlayer _player;

        private Action<int, IStorage> _onDrag;
        private Action<int, IStorage> _onClick;
        private int _index;
        private bool _background;
        private UIWidget _widget;
        private IStorage _storage;

        protected override void Start()
        {
            _cam = UICamera.mainCamera;
            // Sets NGUI's press-and-hold delay to one second before the base Start runs.
            pressAndHoldDelay = 1f;
            base.Start();
        }

        public void Listen(int index, Action<int, IStorage> onClick, Action<int, IStorage> onDrag, DragItem dragItem,
            IStorage storage)
        {
            _onClick = onClick;
            _onDrag = onDrag;
            _dragItem = dragItem;
            _index = index;
            _storage = storage;
        }

        public void Unlisten()
        {
            // The callbacks are nulled, and the null-conditional invokes below make later drag
            // events do nothing.
            EventListenerHelper.UnlistenClick(gameObject);
            _onClick = null;
            _onDrag = null;
        }

        private void BeginDrag(int index)
        {
            _onClick?.Invoke(index, _storage);
        }

        /// <summary>
        /// Runs on the drop target, so the sound and the drag callback carry the target's index and
        /// storage. The sound is skipped when no player was injected.
        /// </summary>
        private void EndDrag()
        {
            if (_player != null)
            {
                _player.Play(_clickSound);
            }

            _onDrag?.Invoke(_index, _storage);
        }

        private void OnClick()
        {
            _onClick?.Invoke(_index, _storage);
        }

        protected override void OnDragDropStart()
        {
            _dragItem.SetItem(_icon.spriteName, _label.text);
            _dragItem.Show();
            // The DragItem starts under the pointer, converted through the UI camera.
            _dragItem.transform.position = _cam.ScreenToWorldPoint(Input.mousePosition);

            BeginDrag(_index);

            base.OnDragDropStart();
            Debug.Log("[DragUI] OnDragDropStart");
        }

        protected override void OnDragDropMove(Vector2 delta)
        {
            // The screen delta is turned into the DragItem's local direction before it is added.
            _dragItem.transform.localPosition += _dragItem.transform.InverseTransformDirection(delta);
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            // The surface is null when nothing is under the pointer. FindInParents also finds a
            // cell when the hit object is one of its children.
            DraggableItemCell dragUI = surface ? NGUITools.FindInParents<DraggableItemCell>(surface) : null;
            if (dragUI != null)
            {
                dragUI.EndDrag();
            }
            else
            {
                // A drop outside any cell fires the click callback for the source slot again.
                BeginDrag(_index);
            }


            _dragItem.Hide();

            base.OnDragDropRelease(surface);
            Debug.Log("[DragUI] OnDragDropRelease");
        }

        /// <summary>
        /// An empty or null label hides the amount. The text is rewritten only when it changes.
        /// Setting an item always hides the background and the selection frame.
        /// </summary>
        public void Set(string icon, string label = null)
        {
            _icon.Activate();
            _label.Activate();
            Icon(icon);

            if (string.IsNullOrEmpty(label))
            {
                _label.Deactivate();
            }
            else if (_label.text != label)
            {
                _label.text = label;
                _label.Activate();
            }

            _backgroundLabel.Deactivate();
            _backgroungIcon.Deactivate();
            Deselect();
        }


        /// <summary>
        /// Mirror of Set for the background layer, which hides the foreground icon and label.
        /// </summary>
        public void SetBackground(string icon, string label = null)
        {
            _backgroundLabel.Activate();
            _backgroungIcon.Activate();
            BackgroundIcon(icon);

            if (string.IsNullOrEmpty(label))
            {
                _backgroundLabel.Deactivate();
            }
            else if (_backgroundLabel.text != label)
            {
                _backgroundLabel.text = label;
                _backgroundLabel.Activate();
            }

            _icon.Deactivate();
            _label.Deactivate();
            Deselect();
        }

        public void DisableBackground()
        {
            _backgroundLabel.Deactivate();
            _backgroungIcon.Deactivate();
        }

        private void BackgroundIcon(string value)
        {
            // Once set, this stays true in the code shown. DisableBackground hides the background
            // but leaves the flag, so a later Clear shows the background again.
            _background = true;
            if (_backgroungIcon.spriteName != value)
            {
                if (_widget == null)
                    _widget = GetComponent<UIWidget>();

                _backgroungIcon.Activate();
                UISupport.SetSprite(_backgroungIcon, value);
                UISupport.CorrectSize(_backgroungIcon, Mathf.Max(_widget.width, _widget.height));
            }
        }


        private void Icon(string value)
        {
            // An unchanged sprite name skips the sprite and size work. The cell's widget is
            // fetched lazily and used to size the icon to its larger side.
            if (_icon.spriteName != value)
            {
                if (_widget == null)
                    _widget = GetComponent<UIWidget>();

                _icon.Activate();
                _icon.spriteName = value;
                UISupport.SetSprite(_icon, value);
                UISupport.CorrectSize(_icon, Mathf.Max(_widget.width, _widget.height));
            }
        }

        public void Clear()
        {
            // The sprite name is blanked so the next Set sees a change and reapplies the sprite.
            _icon.spriteName = string.Empty;
            _label.text = string.Empty;
            _icon.Deactivate();
            _label.Deactivate();
            _select.Deactivate();

            if (_background)
            {
                _backgroundLabel.Activate();
                _backgroungIcon.Activate();
            }
        }

        public void Select()
        {
            if (_select != null)
            {
                _select.Activate();
            }
        }

        public void Deselect()
        {
            if (_select != null)
            {
                _select.Deactivate();
            }
        }
    }
}
