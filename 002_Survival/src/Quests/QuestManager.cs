/*
 * Keeps an in-memory progress entry per quest uid, created at NotStarted on its first Get. The
 * QuestStart and QuestDone signals, subscribed in the constructor, move it on. Start moves only
 * NotStarted to Started. Done acts only on Finished: it pays the QuestsDatabase rewards into the
 * inventory, then sets Closed.
 */
using System.Collections.Generic;
using Containers.Controllers;
using Quests.Enums;
using Quests.Signals;

namespace Quests {
	/// <summary>
	/// Follows the quest signals: Start starts a quest; Done on a finished quest puts its rewards
	/// into the inventory and closes it.
	/// </summary>
	public class QuestManager {
		private readonly Dictionary<string, QuestProgress> _progress = new Dictionary<string, QuestProgress>();
		private readonly QuestsDatabase _quests;
		private readonly StackContainer _inventory;

		public QuestManager(QuestSignals signals, QuestsDatabase quests, StackContainer inventory) {
			_quests = quests;
			_inventory = inventory;

			signals.Start.Listen(OnStart);
			signals.Done.Listen(OnDone);
		}

		public QuestProgress Get(string uid) {
			QuestProgress progress;
			if (!_progress.TryGetValue(uid, out progress)) {
				progress = new QuestProgress();
				_progress[uid] = progress;
			}

			return progress;
		}

		private void OnStart(string uid) {
			var progress = Get(uid);
			if (progress.State == QuestState.NotStarted)
				progress.State = QuestState.Started;
		}

		private void OnDone(string uid) {
			var progress = Get(uid);
			if (progress.State != QuestState.Finished)
				return;

			foreach (var reward in _quests.Get(uid).Rewards) {
				_inventory.Put(reward.Thing.Uid, reward.Amount);
			}

			// Closing after paying means a repeated Done finds Closed and pays nothing again.
			progress.State = QuestState.Closed;
		}
	}
}
