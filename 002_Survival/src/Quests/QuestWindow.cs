/*
 * Modal window for one quest. Open stores the quest uid, and Show fills the icon, the rewards and
 * either a pickup or a close button depending on the quest's state. Listen pauses the game until
 * Unlisten. Closing fires Done for a finished quest, otherwise Start plus a tutorial step, then
 * goes back.
 */
using Acme.Gui.Abstractions;
using Things.Models;
using Quests.Enums;
using Quests.Signals;
using Survival.Views.Panels;
using Survival;

namespace Quests {
	public class QuestWindow : AbstractWindowManager, Acme.Gui.Interfaces.IOpen<string> {
		private readonly QuestWindowView _view;
		private readonly Items _db;
		private readonly Acme.Gui.Signals.OnBack _onBack;
		
		private readonly QuestSignals _signals;

		private readonly QuestManager _questManager;
		private readonly QuestsDatabase _quests;

		private readonly Survival.Signals.TutorialStepDone _stepDone;
		private readonly Survival.Signals.Pause _onPause;

		private string _current;

		private bool _isComplete;

		public QuestWindow(QuestWindowView view, Items db, Acme.Gui.Signals.OnBack onBack, QuestSignals signals, QuestManager questManager, QuestsDatabase quests, Survival.Signals.TutorialStepDone stepDone, Survival.Signals.Pause onPause) : base(view) {
			_view = view;
			_db = db;
			_onBack = onBack;
			_signals = signals;
			
			_questManager = questManager;
			_quests = quests;
			_stepDone = stepDone;
			_onPause = onPause;
		}

		public void Open(string quest) {
			_current = quest;
		}

		public override void Show() {
			_isComplete = false;

			var quest = _quests.Get(_current);

			_view.Open(_current, quest.Icon);
			
			// Rewards are written to view slots by index, so the view needs a slot for each
			// reward.
			for (var i = 0; i < quest.Rewards.Length; i++) {
				var ingredient = quest.Rewards[i];
				_view.SetReward(i, _db.Get(ingredient.Thing).Icon, ingredient.Amount);
			}
			
			var state = _questManager.Get(_current).State;
			if (state == QuestState.Finished) {
				_isComplete = true;
				_view.ShowPickup();
			}
			else {
				_view.ShowClose();
			}

			base.Show();
		}

		public override void Listen() {
			_view.Listen(OnClose);
			
			// The pause is released in Unlisten, after the base class unlistens.
			_onPause.Fire(true);
		}

		public override void Unlisten() {
			base.Unlisten();
			
			_onPause.Fire(false);
		}

		private void OnClose() {			
			if (_isComplete) {
				// _isComplete is set in Show, so the chosen signal reflects the quest's state when
				// the window opened.
				_signals.Done.Fire(_current);
			}
			else {
				_signals.Start.Fire(_current);
				_stepDone.Fire("Quest");
			}

			_onBack.Fire();
		}
	}
}
