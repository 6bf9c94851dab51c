using Example;
using Survival.Windows;
using UnityEngine;
using Xunit;

namespace Tests.Survival
{
    public class GameSceneSmokeTests
    {
        [Fact]
        public void EveryWindowOfTheGameSceneResolves()
        {
            Engine.Reset();
            var container = Scenes.Build("Game").Container;
            container.Resolve<StatisticsManager>();
            container.Resolve<StatisticsSimpleManager>();
            container.Resolve<RespawnManager>();
            container.Resolve<global::Quests.QuestWindow>();
            container.Resolve<global::Survival.RestoreStatus.RestoreManager>();
            container.Resolve<RecipesWindowManager>();
            container.Resolve<ResearchDoneWindowManager>();
            container.Resolve<global::Survival.Windows.Panels.HudHealthManager>();
            container.Resolve<global::Survival.Windows.Panels.CraftingController>();
            container.Resolve<global::Survival.Windows.Panels.MachineManager>();
            container.Resolve<global::FloatingButton.FloatingButtonManager>();
        }
    }
}
