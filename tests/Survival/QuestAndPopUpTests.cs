/*
 * Tests the Game scene's pop-up windows against a scene container that the constructor builds
 * again for each test. Windows are opened by firing WindowsController.Window<TManager, TArg>()
 * with an argument. Buttons are tapped through the private fields that hold them. _log records the
 * Pause, tutorial step, quest Start and quest Done signals in the order they fire, which is how
 * the tests check ordering. The helpers turn views into comparable strings: each active reward
 * slot becomes "sprite label" and each recipe "consume amount > result quantity". Count reads the
 * inventory from the same container, so granted rewards can be checked as items.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Gui.Controllers;
using Containers.Controllers;
using Example;
using Quests;
using Quests.Enums;
using Quests.Signals;
using Survival.Models;
using Survival.RestoreStatus;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Survival
{
    public class QuestAndPopUpTests
    {
        /// <summary>
        /// Entries are the signal name followed by its value, for example "Pause True" or "Start
        /// FirstAxe".
        /// </summary>
        private readonly List<string> _log = new List<string>();
        private readonly DiContainer _container;
        private readonly WindowsController _windows;
        private readonly QuestWindowView _quest;
        private readonly RestoreView _restore;
        private readonly HudView _hud;

        public QuestAndPopUpTests()
        {
            Engine.Reset();
            _container = Scenes.Build("Game").Container;
            _windows = _container.Resolve<WindowsController>();
            _quest = _container.Resolve<QuestWindowView>();
            _restore = _container.Resolve<RestoreView>();
            _hud = _container.Resolve<HudView>();
            _container.Resolve<Pause>().Listen(x => _log.Add("Pause " + x));
            _container.Resolve<TutorialStepDone>().Listen(x => _log.Add("Step " + x));
            var quests = _container.Resolve<QuestSignals>();
            quests.Start.Listen(x => _log.Add("Start " + x));
            quests.Done.Listen(x => _log.Add("Done " + x));
        }

        /// <summary>
        /// Returns the click's result. The tests expect false when tapping the button that the
        /// current state hides.
        /// </summary>
        private static bool Tap(Component view, string button) =>
            UICamera.Click(Inspector.Get<Component>(view, button).gameObject);

        private static string Sprite(Component owner, string field) => Inspector.Get<UISprite>(owner, field).spriteName;

        private static string Label(Component owner, string field) => Inspector.Get<UILabel>(owner, field).text;

        private void OpenQuest(string uid) => _windows.Window<QuestWindow, string>().Fire(uid);

        /// <summary>
        /// Inactive slots are skipped, so slots left over from a quest with more rewards are not
        /// listed.
        /// </summary>
        private string[] Rewards() => Inspector.Get<RewardIcon[]>(_quest, "_rewards")
            .Where(x => x.gameObject.activeSelf).Select(x => Sprite(x, "_icon") + " " + Label(x, "_label")).ToArray();

        private int Count(string uid) => _container.Resolve<StackContainer>().Count(new ThingType(uid));

        /// <summary>
        /// GetComponentsInChildren without includeInactive skips hidden elements.
        /// AShorterRecipeListHidesTheSurplusElements compares this with the count that includes
        /// them.
        /// </summary>
        private string[] Recipes() => Inspector.Get<UIGrid>(_container.Resolve<RecipesWindowView>(), "_container")
            .GetComponentsInChildren<StationRecipeElement>()
            .Select(x => Sprite(x, "_consume") + " " + Label(x, "_amount") + " > " + Sprite(x, "_result") + " " + Label(x, "_quantity"))
            .ToArray();

        [Fact]
        public void FinishedQuestShowsPickupAndClaimsItsRewardsThenGoesBack()
        {
            _container.Resolve<QuestManager>().Get("FirstAxe").State = QuestState.Finished;
            // Clearing after the state change leaves only the signals that opening the window
            // causes.
            _log.Clear();

            OpenQuest("FirstAxe");

            // Opening pauses the game and hides the HUD. A finished quest offers accept but not
            // close, so tapping close fails.
            Assert.False(_hud.gameObject.activeSelf);
            Assert.Equal("quest_axe", Sprite(_quest, "_icon"));
            Assert.Equal("The first axe", Label(_quest, "_title"));
            Assert.Equal("Craft an axe.", Label(_quest, "_description"));
            Assert.Equal(new[] { "rope 2", "stone 3" }, Rewards());
            Assert.Equal(new[] { "Pause True" }, _log);
            Assert.False(Tap(_quest, "_close"));

            Assert.True(Tap(_quest, "_accept"));

            // Accepting fires Done between pause and unpause, grants 2 rope and 3 stone, sets the
            // quest to Closed and brings the HUD back.
            Assert.Equal(new[] { "Pause True", "Done FirstAxe", "Pause False" }, _log);
            Assert.Equal(2, Count("Rope"));
            Assert.Equal(3, Count("Stone"));
            Assert.Equal(QuestState.Closed, _container.Resolve<QuestManager>().Get("FirstAxe").State);
            Assert.False(_quest.gameObject.activeSelf);
            Assert.True(_hud.gameObject.activeSelf);
        }

        [Fact]
        public void AnyOtherStateShowsCloseAndStartsTheQuestWithTheTutorialStep()
        {
            OpenQuest("FirstAxe");
            Assert.False(Tap(_quest, "_accept"));
            Assert.True(Tap(_quest, "_close"));

            // For a quest that is not finished, close starts the quest and records the Quest
            // tutorial step before unpausing. It grants no rewards.
            Assert.Equal(new[] { "Pause True", "Start FirstAxe", "Step Quest", "Pause False" }, _log);
            Assert.Equal(QuestState.Started, _container.Resolve<QuestManager>().Get("FirstAxe").State);
            Assert.Equal(0, Count("Rope"));

            // A quest with fewer rewards leaves no slot of the earlier one shown.
            OpenQuest("Fishing");
            Assert.Equal(new[] { "hook 1" }, Rewards());
        }

        [Fact]
        public void HealthHudOpensRestoreOnAdErrorAndCloseUnpausesThenGoesBackToTheHud()
        {
            // Hunger is lowered and the next ad is forced to fail, then one frame runs before the
            // restore button is tapped.
            _container.Resolve<PlayerStatus>().Hunger.SetValue(20);
            _container.Resolve<PaidAdvertise>().SetNextResult(AdvertiseResult.Error);
            Engine.Frame(0.1f);
            _log.Clear();

            Assert.True(Tap(_container.Resolve<HudHealthBar>(), "_restoreHunger"));

            // With the ad failing, the window shows the no-internet notice in place of the
            // watch-video button. It also pauses the game and hides the HUD.
            Assert.True(_restore.gameObject.activeSelf);
            Assert.True(Inspector.Get<GameObject>(_restore, "_noInternet").activeSelf);
            Assert.False(Inspector.Get<SimpleButton>(_restore, "_watchVideoButton").gameObject.activeSelf);
            Assert.False(_hud.gameObject.activeSelf);
            Assert.Equal(new[] { "Pause True" }, _log);

            Assert.True(Tap(_restore, "_closeButton"));

            Assert.Equal(new[] { "Pause True", "Pause False" }, _log);
            Assert.False(_restore.gameObject.activeSelf);
            Assert.True(_hud.gameObject.activeSelf);
        }

        [Fact]
        public void StationRecipesPopUpListsEachRecipeOverTheHud()
        {
            // Unlike the quest and restore windows, this pop-up leaves the HUD shown.
            var station = _container.Resolve<StationManager>().Current;

            _windows.Window<RecipesWindowManager, StationInstance>().Fire(station);

            var view = _container.Resolve<RecipesWindowView>();
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(new[] { "wood 2 > plank 1", "wheat 2 > bread 1" }, Recipes());
            Assert.True(_hud.gameObject.activeSelf);

            Assert.True(Tap(view, "_close"));

            Assert.False(view.gameObject.activeSelf);
            Assert.True(_hud.gameObject.activeSelf);
        }

        [Fact]
        public void AShorterRecipeListHidesTheSurplusElements()
        {
            var station = _container.Resolve<StationManager>().Current;
            var view = _container.Resolve<RecipesWindowView>();
            _windows.Window<RecipesWindowManager, StationInstance>().Fire(station);
            Tap(view, "_close");

            // The second station has only the second recipe. After the first station's two-element
            // list, one element stays active and the other remains as an inactive child, which is
            // why the count that includes inactive children is 2.
            var small = new StationInstance(2, "Oven", 1, 1, new[] { station.Recipes[1] });
            _windows.Window<RecipesWindowManager, StationInstance>().Fire(small);

            Assert.Equal(new[] { "wheat 2 > bread 1" }, Recipes());
            Assert.Equal(2, Inspector.Get<UIGrid>(view, "_container").GetComponentsInChildren<StationRecipeElement>(true).Length);
        }

        [Fact]
        public void ResearchDonePopUpShowsTheRecipeAndListensOnceFadedIn()
        {
            var recipe = _container.Resolve<Items>().Recipes.First(x => x.Uid == "Axe");
            var view = _container.Resolve<ResearchDoneWindow>();
            var panel = view.GetComponent<UIPanel>();

            _windows.Window<ResearchDoneWindowManager, Recipe>().Fire(recipe);

            Assert.Equal("axe", Sprite(Inspector.Get<IconAspected>(view, "_icon"), "_icon"));
            Assert.Equal("Axe", Label(view, "_name"));
            Assert.Equal("Cuts wood.", Label(view, "_description"));
            // This tap still registers as a click during the fade-in. The panel being fully
            // visible 0.4 s later shows that it did not close the window.
            Assert.True(Tap(view, "_close"));

            Engine.Run(0.4f);
            Assert.Equal(1f, panel.alpha);
            // Once faded in, close works and fades the panel to alpha 0 within 0.3 s.
            Tap(view, "_close");
            Engine.Run(0.3f);

            Assert.Equal(0f, panel.alpha);
            Assert.True(_hud.gameObject.activeSelf);
        }

        [Fact]
        public void APopUpOverTheQuestWindowUnpausesUntilItClosesAndKeepsTheQuestShown()
        {
            OpenQuest("FirstAxe");
            _log.Clear();
            var station = _container.Resolve<StationManager>().Current;

            _windows.Window<RecipesWindowManager, StationInstance>().Fire(station);
            Assert.True(_quest.gameObject.activeSelf);
            // Opening the recipes pop-up over the quest window unpauses while the quest stays
            // shown. Closing the pop-up pauses again.
            Assert.Equal(new[] { "Pause False" }, _log);
            Tap(_container.Resolve<RecipesWindowView>(), "_close");

            Assert.Equal(new[] { "Pause False", "Pause True" }, _log);
            Assert.Equal("The first axe", Label(_quest, "_title"));
            Assert.True(Tap(_quest, "_close"));
            // Closing the quest afterwards still starts it, as the third log entry.
            Assert.Equal("Start FirstAxe", _log[2]);
        }
    }
}
