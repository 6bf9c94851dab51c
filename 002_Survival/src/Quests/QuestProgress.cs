/*
 * The changing state of one quest, created at NotStarted by QuestManager.Get.
 */
using Quests.Enums;

namespace Quests {
	public class QuestProgress {
		public QuestState State { get; set; }
	}
}
