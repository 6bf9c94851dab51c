/*
 * Bundles the start and done signals that QuestManager subscribes to.
 */
namespace Quests.Signals {
	public class QuestSignals {
		public readonly QuestStart Start;
		public readonly QuestDone Done;

		public QuestSignals(QuestStart start, QuestDone done) {
			Start = start;
			Done = done;
		}
	}
}
