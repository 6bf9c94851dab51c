using Zenject;

namespace Quests.Signals {
	/// <summary>
	/// Fired with a quest uid when the player claims the finished quest.
	/// </summary>
	public class QuestDone : Signal<string, QuestDone> {
	}
}
