/*
 * Fills a quest window from a quest uid and icon, then lets the caller show reward slots and
 * choose which of two buttons appears. Open must come first: it hides every reward slot, so only
 * slots later passed to SetReward appear, and it activates the window. Both buttons share the one
 * callback given to Listen.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Other;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    public class QuestWindowView : AbstractWindowPrefab
    {
        [Inject] private LocalizationManager _localization;
        
        [SerializeField] private UISprite _icon;

        [SerializeField] private UILabel _title;
        [SerializeField] private UILabel _description;

        [SerializeField] private SimpleButton _close;
        [SerializeField] private SimpleButton _accept;

        [SerializeField] private UIGrid _rewardsContainer;
        [SerializeField] private RewardIcon[] _rewards;

        public void Open(string uid, string icon)
        {
            UISupport.SetSprite(_icon, icon);
            _title.text = _localization.Get("Quest.Name", uid);
            _description.text = _localization.Get("Quest.Description", uid);

            foreach (var reward in _rewards)
            {
                reward.gameObject.SetActive(false);
            }

            // The grid is laid out again after the slots change.
            _rewardsContainer.Reposition();

            gameObject.SetActive(true);
        }

        public void SetReward(int id, string icon, int amount)
        {
            // id indexes _rewards directly, so it must be from 0 to _rewards.Length - 1 or the
            // access throws.
            var reward = _rewards[id];
            reward.gameObject.SetActive(true);
            reward.Set(icon, amount.ToString());

            // Each call lays the grid out again so the slot just shown takes its place.
            _rewardsContainer.Reposition();
        }

        /// <summary>
        /// ShowPickup and ShowClose each leave exactly one of the two buttons active.
        /// </summary>
        public void ShowPickup()
        {
            _accept.gameObject.SetActive(true);
            _close.gameObject.SetActive(false);
        }

        public void ShowClose()
        {
            _accept.gameObject.SetActive(false);
            _close.gameObject.SetActive(true);
        }

        /// <summary>
        /// Both buttons get the same callback, so the caller cannot tell which one was pressed.
        /// </summary>
        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
            _accept.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _accept.Unlisten();
        }
    }
}
