/*
 * Builds the Game scene's container. It binds the game models as single shared instances and
 * declares the signals that game code fires and listens to. It binds the scene's existing
 * components from the hierarchy. Each window is registered through BindWindow, which pairs a view
 * found in the scene with its manager. Each HUD or machine panel is registered through BindPanel,
 * which pairs a view with a controller that can be resolved by its interfaces.
 */
using Acme.Gui;
using Containers.Controllers;
using Construct.Model;
using FloatingButton;
using FloatingButton.Signals;
using Quests;
using Quests.Signals;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Models;
using Survival.RestoreStatus;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Windows;
using Survival.Windows.Panels;
using Things;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Installers
{
    /// <summary>
    /// The Game scene: the HUD window opens first; over it the game's windows and the backpack, with the
    /// HUD and backpack panels, the stepper, and the game's models and signals. Windows open by their
    /// signal, as the gameplay asks for them.
    /// </summary>
    public class GameInstaller : MonoInstaller
    {
        /// <summary>
        /// Assigned in the inspector and bound as an instance further down, so anything that asks
        /// for a Box receives this object.
        /// </summary>
        [SerializeField] private Box _boxPrefab;

        public override void InstallBindings()
        {
            // AsSingle gives every consumer in this container the same instance, built the first
            // time something asks for it.
            Container.Bind<Items>().AsSingle();
            Container.Bind<StackContainer>().AsSingle();
            Container.Bind<SelectionManager>().AsSingle();
            Container.Bind<CraftingQueue>().AsSingle();
            Container.Bind<StationManager>().AsSingle();
            Container.Bind<PlayerStatus>().AsSingle();
            Container.Bind<QuestsDatabase>().AsSingle();
            // NonLazy builds QuestManager while the container is set up, even if nothing injects
            // it.
            Container.Bind<QuestManager>().AsSingle().NonLazy();
            Container.Bind<Builder>().AsSingle();

            // Zenject requires a signal to be declared here before it can be injected, fired or
            // subscribed to.
            Container.DeclareSignal<Pause>();
            Container.DeclareSignal<TutorialStepDone>();
            Container.DeclareSignal<ItemCrafted>();
            Container.DeclareSignal<QuestStart>();
            Container.DeclareSignal<QuestDone>();
            Container.Bind<QuestSignals>().AsSingle();
            Container.DeclareSignal<AddButton>();
            Container.DeclareSignal<RemoveButton>();

            // FromComponentInHierarchy resolves by searching the loaded scene for an existing
            // component instead of creating a new one.
            Container.Bind<Movement>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UiPointer>().FromComponentInHierarchy().AsSingle();
            Container.Bind<FishingDrawer>().FromComponentInHierarchy().AsSingle();

            BindWindow<HudView, HudManager>();
            BindWindow<BackpackView, BackpackManager>();
            BindWindow<StatisticsView, StatisticsManager>();
            Container.Bind<StatisticsManager.Transitions>().AsSingle();
            BindWindow<StatisticsSimpleView, StatisticsSimpleManager>();
            Container.Bind<StatisticsSimpleManager.Transitions>().AsSingle();
            BindWindow<RespawnWindowView, RespawnManager>();
            Container.Bind<RespawnManager.Transitions>().AsSingle();
            BindWindow<BoxesView, BoxesManager>();
            // Parses the Boxes text asset once, when the bindings are installed, and shares the
            // resulting Settings object.
            Container.BindInstance(JsonUtility.FromJson<BoxesManager.Settings>(Resources.Load<TextAsset>("Boxes").text));
            Container.BindInstance(_boxPrefab);
            BindWindow<QuestWindowView, QuestWindow>();
            BindWindow<RestoreView, RestoreManager>();
            BindWindow<RecipesWindowView, RecipesWindowManager>();
            BindWindow<ResearchDoneWindow, ResearchDoneWindowManager>();

            BindPanel<HudHealthBar, HudHealthManager>();
            Container.Bind<HudHealthManager.Transitions>().AsSingle();
            BindPanel<FloatingButtonView, FloatingButtonManager>();
            BindPanel<CraftingPanel, CraftingController>();
            BindPanel<MachinePanel, MachineManager>();
            Container.Bind<MachineManager.Transitions>().AsSingle();
            Container.Bind<DragItem>().FromComponentInHierarchy().AsSingle();
            // Bound only to the interfaces Stepper implements, so nothing can ask for it by its
            // class.
            Container.BindInterfacesTo<Stepper>().AsSingle();

            // Created eagerly with HudManager as its type argument, in the same way the Map
            // installer does with MapManager.
            Container.Bind<CodePoint<HudManager>>().AsSingle().NonLazy();
        }

        /// <summary>
        /// A window is a view that already exists in the scene, plus one manager instance built
        /// around that view.
        /// </summary>
        private void BindWindow<TView, TWindow>()
        {
            Container.Bind<TView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<TWindow>().AsSingle();
        }

        /// <summary>
        /// BindInterfacesAndSelfTo lets a controller be resolved by any interface it implements.
        /// This is how an array parameter such as HudManager's IHud[] can be filled with every
        /// matching controller.
        /// </summary>
        private void BindPanel<TView, TController>()
        {
            Container.Bind<TView>().FromComponentInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<TController>().AsSingle();
        }
    }
}
