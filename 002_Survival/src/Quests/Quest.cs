/*
 * One quest record from the Quests data file: uid, icon, rewards.
 */
using System;
using Things.Models;

namespace Quests {
	[Serializable]
	public class Quest {
		public string Uid;
		public string Icon;
		public Ingredient[] Rewards;
	}
}
