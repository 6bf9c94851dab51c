/*
 * Checks the GUI window stack through a container built by Contexts.Context from ManagerInstaller
 * and GuiInstaller, with four fake windows bound AsSingle. Each window writes its Show, Hide,
 * Listen and Unlisten calls, and Valued also its Open, into one shared string list, using its own
 * type name. Each test then compares that list against the exact order of calls it expects. xUnit
 * builds a new GuiTests for each test, so every test starts with a fresh container and an empty
 * log. Windows are opened by firing the signals WindowsController hands out and closed by firing
 * OnBack; scene loading and prefab creation go through Engine.
 */
using System.Collections.Generic;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Factories;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using LoadLevelManager;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Acme
{
    public class GuiTests
    {
        private readonly List<string> _log = new List<string>();
        private readonly DiContainer _container;
        private readonly WindowsController _windows;

        public GuiTests()
        {
            _container = Contexts.Context(typeof(ManagerInstaller), typeof(GuiInstaller));
            // Binds List<string>, so every [Inject] List<string> member receives this same list,
            // the one the assertions read.
            _container.BindInstance(_log);
            // With AsSingle, every resolve of a window type in this container gives one instance,
            // so all of that type's log lines come from one object.
            _container.Bind<Map>().AsSingle();
            _container.Bind<Settings>().AsSingle();
            _container.Bind<Dialog>().AsSingle();
            _container.Bind<Valued>().AsSingle();
            _windows = _container.Resolve<WindowsController>();
        }

        public class Window : IWindowManager
        {
            /// <summary>
            /// Protected, so subclass methods such as Valued.Open can write to it; it is set by
            /// field injection, which walks base types first.
            /// </summary>
            [Inject] protected List<string> Log;
            /// <summary>
            /// GetType().Name logs the subclass name, so entries read "Map.Show" rather than
            /// "Window.Show".
            /// </summary>
            public void Show() => Log.Add(GetType().Name + ".Show");
            public void Hide() => Log.Add(GetType().Name + ".Hide");
            public void Listen() => Log.Add(GetType().Name + ".Listen");
            public void Unlisten() => Log.Add(GetType().Name + ".Unlisten");
        }

        public class Map : Window { }
        public class Settings : Window { }
        /// <summary>
        /// As an IPopUp, Dialog gets different treatment in the second test: the window below it is
        /// only unlistened, not hidden.
        /// </summary>
        public class Dialog : Window, IPopUp { }
        /// <summary>
        /// Implementing IOpen&lt;int&gt; lets Window&lt;Valued, int&gt;() hand out a signal whose
        /// value reaches Open.
        /// </summary>
        public class Valued : Window, IOpen<int>
        {
            public void Open(int value) => Log.Add("Valued.Open " + value);
        }

        public class Probe : MonoBehaviour
        {
            [Inject] public List<string> Log;
            /// <summary>
            /// Logging Log.Count makes "Awake 0" prove that Log was injected before Awake ran and
            /// that nothing was logged earlier; a null Log would throw instead.
            /// </summary>
            private void Awake() => Log.Add("Awake " + Log.Count);
        }

        private void Back() => _container.Resolve<OnBack>().Fire();

        [Fact]
        public void FullWindowHidesTheOneBelowAndBackShowsItAgain()
        {
            _windows.Window<Map>().Fire();
            _windows.Window<Settings>().Fire();
            Back();
            Back();

            // Trace: Map.Show, then Settings hides Map and shows itself, and the first Back hides
            // Settings and shows Map again. The second Back, with only Map left, adds nothing.
            Assert.Equal(new[] { "Map.Show", "Map.Hide", "Settings.Show", "Settings.Hide", "Map.Show" }, _log);
        }

        [Fact]
        public void PopUpOnlyStopsTheInputBelowAndValuesReachOpen()
        {
            _windows.Window<Map>().Fire();
            _windows.Window<Dialog>().Fire();
            Back();
            _windows.Window<Valued, int>().Fire(7);

            // Trace: the pop-up only unlistens Map and Back listens again. Valued's Open 7 is
            // logged before Map is hidden and before Valued is shown.
            Assert.Equal(new[] { "Map.Show", "Map.Unlisten", "Dialog.Show", "Dialog.Hide", "Map.Listen",
                "Valued.Open 7", "Map.Hide", "Valued.Show" }, _log);
        }

        [Fact]
        public void LoadingASceneClearsTheStackFirst()
        {
            string built = null;
            // Records the scene name instead of building a scene, so the test can see when the
            // build happens.
            Engine.SceneBuilder = name => built = name;
            _windows.Window<Map>().Fire();

            _container.Resolve<LevelManager>().LoadScene("Game");
            // LoadScene empties the stack at once, so Map is unlistened, but the scene is not
            // built until Engine.Frame advances a frame.
            Assert.Equal("Map.Unlisten", _log[_log.Count - 1]);
            Assert.Null(built);
            Engine.Frame(0.1f);
            Assert.Equal("Game", built);

            _log.Clear();
            _windows.Window<Dialog>().Fire();
            _windows.Window<Settings>().Fire();
            // No Map line appears, so Map is no longer on the stack. Settings, a full window,
            // hides the pop-up below it.
            Assert.Equal(new[] { "Dialog.Show", "Dialog.Hide", "Settings.Show" }, _log);
        }

        [Fact]
        public void CodePointOpensItsWindowOnce()
        {
            _container.Bind<CodePoint<Map>>().AsSingle();
            _container.Resolve<CodePoint<Map>>();
            _container.Resolve<CodePoint<Map>>();

            // The second Resolve reuses the AsSingle instance, so Map is shown only once.
            Assert.Equal(new[] { "Map.Show" }, _log);
        }

        [Fact]
        public void UiPrefabsFactoryMakesAnInjectedInstanceUnderTheRoot()
        {
            var root = new GameObject("UI Root").AddComponent<UIRoot>();
            // The clone is later expected on this layer 5 as well, so the factory must copy the
            // root's layer onto what it makes.
            root.gameObject.layer = 5;
            var prefab = Engine.Asset(new GameObject("Prefab")).AddComponent<Probe>();
            _container.BindInstance(root);
            _container.BindInstance(prefab);

            // Instantiate injects the root and prefab by type. Create is expected to clone the
            // prefab under root.transform and inject it before Awake runs.
            var made = _container.Instantiate<UiPrefabsFactory<Probe>>().Create();

            Assert.Same(root.transform, made.transform.parent);
            Assert.Equal(5, made.gameObject.layer);
            Assert.Equal(new[] { "Awake 0" }, _log);
        }
    }
}
