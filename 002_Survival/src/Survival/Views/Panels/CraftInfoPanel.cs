/*
 * Detail panel for one recipe. SetInfo fills the caption, description, icon and resource slots,
 * and one of SetLevel, SetPanel, SetLocked or SetCraft picks what the bottom area shows. Each of
 * those four hides the controls the others show, so the last call wins. A craft press goes through
 * OnCraft, which asks the Func stored by Listen whether crafting happened. If it did, OnCraft
 * plays the button animation and a floating "+1" label.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Acme.Localization;
using Acme.Localization.Controllers;
using DG.Tweening;
using Survival.Widgets;
using Survival.Widgets.Craft;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels {

    public class CraftInfoPanel : AbstractPanel {
        
        [SerializeField] private IconAspected _icon;
        [SerializeField] private UILabel _caption;
        [SerializeField] private UILabel _description;

        [SerializeField] private CraftResource[] _resources;
        [SerializeField] private CraftButton _craftButton;
        
        [SerializeField] private SimpleButton _unlock;
        [SerializeField] private UILabel _points;

        [SerializeField] private GameObject _levelPanel;
        [SerializeField] private UILabel _level;

        [SerializeField] private UILabel _created;
        
        [Inject] private Things.Models.Items _db;
        [Inject] private LocalizationManager _localization;
        [Inject] private DiContainer _container;
        
        private Func<bool> _onCraft;

        public void Listen(Func<bool> onCraft, Action onUnlock) {
            _onCraft = onCraft;
            _craftButton.Listen(OnCraft);
            _unlock.Listen(onUnlock);
        }

        public override void Unlisten() {
            _craftButton.Unlisten();
            _unlock.Unlisten();
            _onCraft = null;
        }
        
        private void OnCraft() {
            // A press while the craft animation is still playing is ignored, so rapid taps can't
            // start a second craft.
            if (_craftButton.Playing) {
                return;
            }
            
            // The callback's result decides the feedback: false means nothing animates.
            if (_onCraft.Invoke()) {
                _craftButton.AnimateCraft();
                
                // The label is reset to y -35 and made transparent, and earlier tweens are killed,
                // so a new craft restarts the effect instead of blending with the last one.
                _created.transform.localPosition = new Vector3(0f, -35f, 0f);

                _created.alpha = 0f;
                _created.DOKill();
                _created.transform.DOKill();
                
                // With the 1.5 s delay, the label fades in and rises to y 10 from 1.5 to 2.0 s,
                // then fades out from 2.5 to 2.7 s.
                var sequence = DOTween.Sequence();
                sequence.Insert(0f, _created.DoAlpha(1f, 0.5f));
                sequence.Insert(0f, _created.transform.DOLocalMove(new Vector3(0f, 10f, 0f), 0.5f));
                sequence.Insert(1f, _created.DoAlpha(0f, 0.2f));
                sequence.SetDelay(1.5f).Play();
            }
        }

        public void SetLevel(int level) {
            _craftButton.gameObject.Deactivate();
            _unlock.Deactivate();
            
            _levelPanel.Activate();
            
            // The localized "Level" string in the "Crafting" table is a format with {0} for the
            // level.
            _level.text = string.Format(_localization.Get("Crafting", "Level"), level);
        }

        public void SetPanel(string text) {
            _craftButton.gameObject.Deactivate();
            _unlock.Deactivate();
            
            _levelPanel.Activate();

            _level.text = text;
        }

        public void SetLocked(int points) {
            _craftButton.gameObject.Deactivate();
            _unlock.Activate();

            _levelPanel.Deactivate();
            
            // Zero or negative points hide the counter, so only a positive cost is shown.
            if (points < 1) {
                _points.gameObject.SetActive(false);
            }
            else {
                _points.gameObject.SetActive(true);
                _points.text = points.ToString();
            }
        }

        public void SetCraft(bool active) {
            _craftButton.gameObject.Activate();
            _unlock.Deactivate();
            
            _levelPanel.Deactivate();
            
            // The GameObject is always switched on; active only chooses between the button's own
            // Activate and Deactivate.
            if (active) {
                _craftButton.Activate();
            }
            else {
                _craftButton.Deactivate();
            }
        }

        public void SetInfo(string header, string description, string icon, Icon[] resources) {
            SetCreated($"+1 {header}");
            
            _caption.text = header;
            _description.text = description;
            _icon.Set(icon);

            // Slots are filled in order and the leftovers are shown empty. With 4 slots and 2
            // resources, slots 0 and 1 are set and slots 2 and 3 are empty. Resources beyond the
            // slot count are not shown.
            for (var i = 0; i < _resources.Length; ++i) {
                if (i < resources.Length) {
                    var element = resources[i];
                    _resources[i].Set(element.Sprite, element.Require, element.Total);
                }
                else {
                    _resources[i].ShowEmpty();
                }
            }
        }

        public void SetCreated(string text) {
            _created.text = text;
        }
        
        #region Nested Classes

        /// <summary>
        /// One resource line: the sprite name, the amount owned (Total) and the amount needed
        /// (Require). SetInfo passes them to the slot in the order sprite, Require, Total.
        /// </summary>
        public class Icon {
            
            public string Sprite;
            public int Total;
            public int Require;
            
        }
        
        #endregion
    }
}
