using System;
using System.Linq;
using UnityEngine;

namespace Quests {
	/// <summary>
	/// The quests and their rewards, read from the Quests data file.
	/// </summary>
	public class QuestsDatabase {
		private readonly Quest[] _quests;

		public QuestsDatabase() {
			_quests = JsonUtility.FromJson<Data>(Resources.Load<TextAsset>("Quests").text).Quests;
		}

		public Quest Get(string uid) {
			return _quests.First(x => x.Uid == uid);
		}

		[Serializable]
		private class Data {
			public Quest[] Quests;
		}
	}
}
