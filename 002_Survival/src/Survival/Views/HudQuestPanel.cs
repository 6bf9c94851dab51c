/*
 * HUD list of quests backed by a fixed pool of buttons laid out by a grid. Add takes the first
 * hidden button and throws if all are shown. Remove, Highlight and Shade find a button by Uid.
 */
using System;
using System.Linq;
using UnityEngine;
using Acme.Gui.Abstractions;
using Survival.Views.Panels;
using Survival.Widgets;
using Acme.Helpers;

namespace Survival.Views {
	public class HudQuestPanel : AbstractPanel {
		[SerializeField]
        private UIGrid _grid;
		
		[SerializeField]
		private QuestButton[] _buttons;
		
		public void Add(string uid, string icon, string title) {
			var button = _buttons.First(x => !x.gameObject.activeSelf);
			
			button.Show(uid, icon, title);
			_grid.Reposition();
		}

		public void Remove(string uid) {
			var button = _buttons.First(x => x.Uid == uid);
			
			button.Hide();
			_grid.Reposition();
		}

		public void Highlight(string uid) {
			var button = _buttons.First(x => x != null && x.Uid == uid);
			button.Highlight();
		}

		public void Shade(string uid) {
			var button = _buttons.First(x => x.Uid == uid);
			button.Shade();
		}

		public void Listen(Action<string> onClick) {
			for (var i = 0; i < _buttons.Length; i++) {
				var button = _buttons[i];
				// The per-iteration local is captured and Uid is read at click time, so a reused
				// button reports its current quest.
				_buttons[i].Listen(() => {onClick(button.Uid);});
			}
		}

		public override void Unlisten() {
			foreach (var button in _buttons) {
				if (button) {
					button.Unlisten();
				}
			}
		}
	}
}
