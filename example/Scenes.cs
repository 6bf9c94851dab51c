// The host's scenes: what the Unity editor would hold in Map and Game, as blank placeholders (no art).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Joys;
using Acme.Localization;
using FloatingButton;
using LoadLevelManager;
using Other;
using Other.SriptableObject;
using Survival.Drawers;
using Survival.Installers;
using Survival.RestoreStatus;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.Craft;
using UnityEngine;
using Zenject;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// Built on the first Build and reused by every later scene.
        /// </summary>
        private static UIAtlases _atlases;

        /// <summary>
        /// Replaced on each Build. Window and Panel parent their placeholders under it.
        /// </summary>
        public static UIRoot Root { get; private set; }

        // Builds the named scene and runs its installers; Awake runs after injection, as in Unity.
        public static SceneContext Build(string name)
        {
            // The project context has to exist before the scene context runs, so its localization
            // is there to inject.
            Project();
            Engine.BeginLoad();
            var camera = new GameObject("Main Camera");
            // The tag lets Camera.main find this camera, which UiPointer.WorldToScreenPoint relies
            // on.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();
            Root = new GameObject("UI Root").AddComponent<UIRoot>();
            var ui = new GameObject("Camera");
            ui.transform.SetParent(Root.transform, false);
            var uiCamera = ui.AddComponent<Camera>();
            uiCamera.orthographic = true;
            // An orthographic size of 1 makes the UI view two world units tall.
            uiCamera.orthographicSize = 1f;
            uiCamera.nearClipPlane = -10f;
            ui.AddComponent<UICamera>();
            // Created before installing, because ServicesInstaller binds AudioPlayer from the
            // hierarchy.
            Placeholder.Create<AudioPlayer>("Audio");

            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            // Installers shared by both scenes come first, and the scene's own installer comes
            // after them.
            Install<ManagerInstaller>(context);
            Install<GuiInstaller>(context);
            Install<ServicesInstaller>(context);
            context.ScriptableObjectInstallers.Add(Atlases());
            // Any name other than "Map" builds the Game scene.
            if (name == "Map")
            {
                Window<MapView>();
                // Describe hides a window whose UIPanel has an alpha of 0 or less, so a panel
                // added here puts the window under that rule.
                Window<PauseView>().gameObject.AddComponent<UIPanel>();
                Window<UpdatesAnounceView>();
                Install<MapInstaller>(context);
            }
            else
            {
                // The installer is passed in so that Game can set its private _boxPrefab.
                Game(Install<GameInstaller>(context));
            }

            // Run comes last, because the FromComponentInHierarchy bindings search for objects
            // that must already be in the scene.
            context.Run();
            Engine.EndLoad();
            return context;
        }

        // The app's context, made once before the first scene: the localization, kept across scene loads.
        private static void Project()
        {
            // A later scene load keeps the existing context, so the localization is made only
            // once.
            if (ProjectContext.Instance != null)
            {
                return;
            }

            var project = new GameObject("ProjectContext").AddComponent<ProjectContext>();
            project.Installers.Add(project.gameObject.AddComponent<LocalizationInstaller>());
            project.Run();
        }

        private static T Install<T>(SceneContext context) where T : MonoInstaller
        {
            // Adding the component is not enough on its own. The context runs only the installers
            // in its Installers list, so each one is added to that list too.
            var installer = context.gameObject.AddComponent<T>();
            context.Installers.Add(installer);
            return installer;
        }

        private static UIAtlases Atlases()
        {
            if (_atlases == null)
            {
                // The Atlas text asset overwrites the new atlas's fields. The atlas is then
                // written into the private _atlases array of a fresh UIAtlases.
                var atlas = ScriptableObject.CreateInstance<UIAtlas>();
                JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Atlas").text, atlas);
                _atlases = ScriptableObject.CreateInstance<UIAtlases>();
                Inspector.Set(_atlases, "_atlases", new[] { atlas });
            }

            return _atlases;
        }

        private static T Window<T>() where T : Component
        {
            var window = Placeholder.Create<T>(typeof(T).Name, Root.transform);
            // Windows start inactive. Describe skips inactive windows, so a window appears only
            // once something activates it.
            window.gameObject.SetActive(false);
            return window;
        }

        private static void Game(GameInstaller installer)
        {
            // The box is built as a scene object and then marked as an asset. The same object is
            // handed to the installer's _boxPrefab, which GameInstaller binds as the Box instance.
            var box = Placeholder.Create<Box>("Box");
            box.gameObject.AddComponent<UIWidget>();
            Curves(box);
            Engine.Asset(box.gameObject);
            Inspector.Set(installer, "_boxPrefab", box);

            var hud = Window<HudView>();
            // The HUD's serialized joystick objects receive a Stick for moving and a Touchpad for
            // looking.
            Inspector.Get<GameObject>(hud, "_joystickMove").AddComponent<Stick>();
            Inspector.Get<GameObject>(hud, "_joystickLook").AddComponent<Touchpad>();
            Window<BackpackView>();
            var statistics = Window<StatisticsView>();
            statistics.gameObject.AddComponent<UIPanel>();
            Curves(statistics);
            // Three statistic elements, each with a name label and a value label that Describe can
            // print.
            var elements = Slots<UIWidget>(statistics, "_elements", 3);
            foreach (var element in elements)
            {
                Placeholder.Create<UILabel>("name", element.transform);
                Placeholder.Create<UILabel>("value", element.transform);
            }
            // Ten leaderboard rows, each with red as its _selected colour.
            foreach (var row in Slots<LeaderEntry>(statistics, "_leadersList", 10))
            {
                row.gameObject.AddComponent<UIWidget>();
                Inspector.Set(row, "_selected", Color.red);
            }
            Window<StatisticsSimpleView>().gameObject.AddComponent<UIPanel>();
            Window<RespawnWindowView>().gameObject.AddComponent<UIPanel>();
            var boxes = Window<BoxesView>();
            boxes.gameObject.AddComponent<UIPanel>();
            Inspector.Get<GameObject>(boxes, "_restart").AddComponent<UISprite>();
            Slots<RewardIcon>(Window<QuestWindowView>(), "_rewards", 3);
            Window<RestoreView>();
            Window<RecipesWindowView>();
            Window<ResearchDoneWindow>().gameObject.AddComponent<UIPanel>();

            Placeholder.Create<Movement>("Player");
            // Setting _uiCamera explicitly means UiPointer does not fall back to
            // UICamera.mainCamera.
            Inspector.Set(Placeholder.Create<UiPointer>("UiPointer"), "_uiCamera", UICamera.mainCamera);
            Placeholder.Create<FishingDrawer>("Bobber");
            // Passing true lets the search include inactive children, so the grid is found even if
            // it is disabled.
            var statuses = Inspector.Get<HudHealthBar>(hud, "_status").GetComponentInChildren<StatusGrid>(true);
            Inspector.Set(statuses, "_threshold", 0.3f);
            var grid = Slots<StatusIcon>(statuses, "_statuses", 2);
            // These uids match the Status uids "Hunger" and "Thirst" that PlayerStatus creates.
            Inspector.Set(grid[0], "_uid", "Hunger");
            Inspector.Set(grid[1], "_uid", "Thirst");
            Panel<FloatingButtonView>();
            var crafting = Panel<CraftingPanel>();
            crafting.gameObject.AddComponent<UIScrollView>();
            // Crafting and machine panels start inactive, like the windows.
            crafting.gameObject.SetActive(false);
            // The recipe element prefab gets four resource slots.
            Slots<CraftResource>(Inspector.Get<CraftItemElement>(crafting, "_recipePrefab"), "_resources", 4);
            var machine = Panel<MachinePanel>();
            machine.gameObject.SetActive(false);
            var cell = Placeholder.Create<DraggableItemCell>("Cell");
            cell.gameObject.AddComponent<UIWidget>();
            // The cell is marked as an asset and becomes the machine panel's input-cell prefab.
            Engine.Asset(cell.gameObject);
            Inspector.Set(machine, "_cellInputPrefab", cell.gameObject);
            Panel<DragItem>();
        }

        private static T Panel<T>() where T : Component
        {
            return Placeholder.Create<T>(typeof(T).Name, Root.transform);
        }

        // Fills a serialized array with that many blank children of the owner.
        public static T[] Slots<T>(Component owner, string field, int count) where T : Component
        {
            var slots = new T[count];
            for (var i = 0; i < count; i++)
            {
                // Each child's name is the field without leading underscores plus its index; for
                // example, "_elements" with 3 gives elements0, elements1 and elements2.
                slots[i] = Placeholder.Create<T>(field.TrimStart('_') + i, owner.transform);
            }

            Inspector.Set(owner, field, slots);
            return slots;
        }

        // Gives the view's blank animation curves a straight line, so its tweens show.
        private static void Curves(Component owner)
        {
            // Only fields declared on the owner's own type are returned. Private fields declared
            // in base classes are not included.
            foreach (var field in owner.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(AnimationCurve))
                {
                    field.SetValue(owner, AnimationCurve.Linear(0f, 0f, 1f, 1f));
                }
            }
        }

        // The open windows, each with its visible label texts, as a player would see them.
        public static string Describe()
        {
            var text = new StringBuilder();
            // FindObjectsOfType returns only active objects, and each window is also skipped if it
            // is inactive or its panel alpha is 0 or less.
            foreach (var window in UnityEngine.Object.FindObjectsOfType<AbstractWindowPrefab>())
            {
                var panel = window.GetComponent<UIPanel>();
                if (!window.gameObject.activeInHierarchy || (panel != null && panel.alpha <= 0f))
                {
                    continue;
                }

                text.AppendLine("[" + window.name + "]");
                foreach (var label in window.GetComponentsInChildren<UILabel>())
                {
                    // Labels with empty text or zero alpha are left out, as a player would not see
                    // them.
                    if (label.text != string.Empty && label.alpha > 0f)
                    {
                        text.AppendLine("  " + label.name + ": " + label.text);
                    }
                }
            }

            return text.ToString();
        }

        // The scene object at a path of names, e.g. "PauseView/close".
        public static GameObject Find(string path)
        {
            // Matches the whole path or any tail that starts after a "/". For example,
            // "PauseView/close" matches "UI Root/PauseView/close", but "close" does not match
            // "reclose". FirstOrDefault returns null when nothing matches.
            return UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(x => Path(x) == path || Path(x).EndsWith("/" + path))
                .Select(x => x.gameObject)
                .FirstOrDefault();
        }

        private static string Path(Transform transform)
        {
            // Builds the path recursively from the root down, joining names with "/".
            return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
        }
    }
}
