using Quests.Enums;

namespace Quests
{
    public class QuestProgress
    {
        public QuestProgress(string uid)
        {
            Uid = uid;
        }

        public string Uid { get; private set; }
        public QuestState State { get; set; }
    }
}
