using Zenject;

namespace Quests.Signals {
	/// <summary>
	/// Fired with a quest uid when the player starts the quest.
	/// </summary>
	public class QuestStart : Signal<string, QuestStart> {
	}
}
