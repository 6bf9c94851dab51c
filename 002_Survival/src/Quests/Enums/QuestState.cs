/*
 * A quest's progress: NotStarted, Started, Finished, then Closed once rewarded.
 */
namespace Quests.Enums {
	public enum QuestState {
		NotStarted,
		Started,
		Finished,
		Closed
	}
}
