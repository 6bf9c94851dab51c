/*
 * Exercises HUD widgets of the Game scene one at a time. HudTestsBase resets the engine and builds
 * the scene. Widgets the scene lacks are made as placeholders: each gets a test layout and is
 * injected between BeginLoad and EndLoad. Assertions read private fields through Inspector after
 * stepping time with Run, or single frames with Frame. Each chosen duration decides whether a
 * tween, fade or delay has finished at the moment of the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Ad;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Joys;
using Example;
using FloatingButton;
using FloatingButton.Signals;
using Markers;
using Markers.Models;
using Other;
using Statistics.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Models;
using Survival.RestoreStatus;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.PrimitiveView;
using Survival.Views.PrimitiveView.Models;
using Survival.Widgets;
using Survival.Widgets.Enums;
using Survival.Windows;
using Survival.Windows.Panels;
using Tutorial;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Survival
{

    public abstract class HudTestsBase
    {
        /// <summary>
        /// Resets the engine before building, so each test gets a fresh scene.
        /// </summary>
        protected static DiContainer Game()
        {
            Engine.Reset();
            return Scenes.Build("Game").Container;
        }

        // A placeholder under the UI root, laid out and injected before its Awake.
        protected static T Make<T>(DiContainer container, string name, Action<T> layout = null) where T : Component
        {
            Engine.BeginLoad();
            var view = Placeholder.Create<T>(name, Scenes.Root.transform);
            layout?.Invoke(view);
            container.InjectGameObject(view.gameObject);
            Engine.EndLoad();
            return view;
        }

        protected static T Get<T>(object owner, string field) => Inspector.Get<T>(owner, field);

        /// <summary>
        /// Deactivates the component's object and returns it, so hiding fits inside one expression.
        /// </summary>
        protected static GameObject Hidden(Component c)
        {
            c.gameObject.SetActive(false);
            return c.gameObject;
        }

        protected static bool Shown(Component c) => c.gameObject.activeSelf;

        // The pixel where a point shows: a world one through the main camera, a UI one through the UI camera.
        protected static string Pixel(Vector3 point, bool ui = false)
        {
            var p = (ui ? UICamera.mainCamera : Camera.main).WorldToScreenPoint(point);
            // Rounded to whole pixels, so world and UI positions compare as equal strings.
            return Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
        }

        /// <summary>
        /// Whether the object in the named field is itself active, regardless of its parents.
        /// </summary>
        protected static bool Shown(object owner, string field) => Get<GameObject>(owner, field).activeSelf;

        protected static void Tap(Component c) => UICamera.Click(c.gameObject);

        /// <summary>
        /// Alpha of the UIWidget on the component's own object.
        /// </summary>
        protected static float Alpha(Component c) => c.GetComponent<UIWidget>().alpha;

        protected static string Text(object owner, string field) => Get<UILabel>(owner, field).text;

        protected static string Sprite(object owner, string field) => Get<UISprite>(owner, field).spriteName;
    }

    public class HudHealthTests : HudTestsBase
    {
        [Fact]
        public void EachFrameShowsStatusAndRestoreAnswersEachAdResult()
        {
            var c = Game();
            var view = c.Resolve<HudHealthBar>();
            var status = c.Resolve<PlayerStatus>();
            var ads = c.Resolve<PaidAdvertise>();
            var grid = view.GetComponentInChildren<StatusGrid>();
            var icons = Get<StatusIcon[]>(grid, "_statuses");
            var hunger = Get<LoadButton>(view, "_restoreHunger");
            var thirst = Get<LoadButton>(view, "_restoreThirst");
            Engine.Run(0.1f);

            // Health 75 shows as 0.75. At that point no ad was preloaded and no restore button or
            // status icon is shown.
            status.Health.SetValue(75);
            Engine.Frame(0.1f);
            Assert.Equal(0.75f, Get<UISlider>(view, "_healthBar").value, 3);
            Assert.Equal(0, ads.PreloadCount);
            Assert.False(Shown(hunger) || Shown(thirst) || Shown(icons[0]));
            // Hunger at 60 starts one preload but shows no button. Thirst at 20 shows its button
            // and the second icon without another preload. Thirst back at 55 hides both.
            status.Hunger.SetValue(60);
            Engine.Frame(0.1f);
            Assert.Equal(1, ads.PreloadCount);
            Assert.False(Shown(hunger));
            status.Thirst.SetValue(20);
            Engine.Frame(0.1f);
            Assert.Equal(1, ads.PreloadCount);
            Assert.True(Shown(thirst) && Shown(icons[1]) && !Shown(icons[0]));
            status.Thirst.SetValue(55);
            Engine.Frame(0.1f);
            Assert.False(Shown(thirst) || Shown(icons[1]));

            status.Hunger.SetValue(20);
            status.Thirst.SetValue(30);
            Engine.Frame(0.1f);
            // With each restore ad completing, hunger goes from 20 to 70 and thirst from 30 to 80,
            // a gain of 50 each. The thirst restore is reported with its type.
            ads.SetNextResult(AdvertiseResult.Complete);
            Tap(hunger);
            ads.SetNextResult(AdvertiseResult.Complete);
            Tap(thirst);
            Assert.Equal(70, status.Hunger.Value);
            Assert.Equal(80, status.Thirst.Value);
            Assert.Contains("player.status.restore {\"restoretype\":\"Thirst\"}", c.Resolve<AdSdk>().Events);

            status.Hunger.SetValue(20);
            status.Thirst.SetValue(20);
            Engine.Frame(0.1f);
            // An ad error opens the restore window instead; it is closed before the next taps.
            ads.SetNextResult(AdvertiseResult.Error);
            Tap(hunger);
            Assert.True(Shown(c.Resolve<RestoreView>()));
            Tap(Get<SimpleButton>(c.Resolve<RestoreView>(), "_closeButton"));

            // Tapping again preloads a second ad and shows the loading mark. Without a network, a
            // tap still preloads (count 3) but shows no loading mark.
            Tap(hunger);
            Assert.Equal(2, ads.PreloadCount);
            Assert.True(Shown(hunger, "_loading"));
            Application.internetReachability = NetworkReachability.NotReachable;
            Tap(thirst);
            Assert.Equal(3, ads.PreloadCount);
            Assert.False(Shown(thirst, "_loading"));
        }
    }

    public class HudPanelTests : HudTestsBase
    {
        private static HudControlsPanel Controls()
        {
            // Before injection, the layout gives the joystick objects a stick and a touchpad and
            // hides the tutorial view. A tenth of a second then lets start-up run.
            var panel = Make<HudControlsPanel>(Game(), "Controls", p =>
            {
                Get<GameObject>(p, "_joystickMove").AddComponent<Stick>();
                Get<GameObject>(p, "_joystickLook").AddComponent<Touchpad>();
                Hidden(Get<TutorialView>(p, "_tutorialView"));
            });
            Engine.Run(0.1f);
            return panel;
        }

        [Fact]
        public void ControlsPanelShowsPowerActionPointsDublonAndItems()
        {
            var panel = Controls();
            // Power 1.5 is clamped to a full bar of 1.
            panel.SetPower(1.5f);
            Assert.Equal(1f, Get<UISprite>(Get<ProgressBarHideable>(panel, "_power"), "_bar").fillAmount);
            panel.SetAction("wood");
            Assert.Equal("wood", Sprite(Get<IconButton>(panel, "_actionButton"), "_icon"));
            // Points sent while the panel is inactive are dropped, so the label keeps 3, not 5.
            panel.SetPoints(3);
            panel.gameObject.SetActive(false);
            panel.SetPoints(5);
            Assert.Equal("3", Text(Get<InfoShortcut>(panel, "_points"), "_label"));
            panel.gameObject.SetActive(true);

            var dublon = Get<SimpleButton>(panel, "_buttonDubli").transform;
            panel.SetDublonTime("0:30");
            Assert.Equal("0:30", Text(panel, "_dublonTime"));
            // DublonClose shakes the dublon button, which is back at zero by 0.3 s.
            panel.DublonClose();
            Engine.Run(0.1f);
            Assert.NotEqual(Vector3.zero, dublon.localPosition);
            Engine.Run(0.2f);
            Assert.Equal(Vector3.zero, dublon.localPosition);
            panel.SetDublonButton(false);
            Assert.False(dublon.gameObject.activeSelf);

            var item = Get<ItemAddedView>(panel, "_itemAdd");
            // The item message joins count and name as "+3 Wood" and fires the Show trigger once.
            panel.ShowItemGet(new ItemAdd { Icon = "wood", Count = 3, Name = "Wood" });
            Assert.Equal("+3 Wood", Text(item, "_itemDescription"));
            Assert.Equal("Show", Get<Animator>(item, "_animItem").Triggers.Single());
        }

        [Fact]
        public void AnOpenScreenStopsTheStick()
        {
            var panel = Controls();
            var stick = Get<GameObject>(panel, "_joystickMove").GetComponent<Stick>();
            var x = 0f;
            // A 40-pixel drag right gives 0.5 to the first listener. The none state leaves that
            // value; opening the backpack resets it to 0.
            stick.Listen(v => x = v, v => { });
            UICamera.Press(stick.gameObject, true);
            UICamera.Drag(stick.gameObject, new Vector2(40f, 0f));
            Engine.Frame(0.02f);

            panel.OnScreenStateChange(ScreenState.none);
            Assert.Equal(0.5f, x, 3);
            panel.OnScreenStateChange(ScreenState.backpack);
            Assert.Equal(0f, x);
        }

        [Fact]
        public void BeltSlidesAwayAndBackToItsLayoutY()
        {
            // The layout puts the belt at Y -270 before injection; that is the position it slides
            // back to.
            var belt = Make<HudBeltPanel>(Game(), "Belt",
                p => Get<ContainerDisplay>(p, "_belt").transform.localPosition = new Vector3(0f, -270f, 0f));
            var t = Get<ContainerDisplay>(belt, "_belt").transform;
            // Hiding slides the belt to -500 within 0.6 s, and showing returns it to -270 within
            // 0.4 s.
            belt.OnHideBeltBar(true);
            Engine.Run(0.6f);
            Assert.Equal(-500f, t.localPosition.y, 2);
            belt.OnHideBeltBar(false);
            Engine.Run(0.4f);
            Assert.Equal(-270f, t.localPosition.y, 2);
        }

        [Fact]
        public void DamageFlashesAtATenthAndZonesFollowTheAngle()
        {
            var c = Game();
            var damage = Make<HudDamagePanel>(c, "Damage");
            var hud = Make<HudView>(c, "Hud");
            var screen = Get<AlphaDecaying>(damage, "_damageScreen");
            // Flash alpha is a tenth of the damage: 5 gives 0.5 and 8 gives 0.8. After 1.1 s the
            // flash has faded to 0 and hidden itself.
            damage.OnDamage(5);
            hud.OnDamage(8);
            Assert.True(Shown(screen));
            Assert.Equal(0.5f, Alpha(screen), 3);
            Assert.Equal(0.8f, Alpha(Get<AlphaDecaying>(hud, "_damageScreen")), 3);
            Engine.Run(1.1f);
            Assert.Equal(0f, Alpha(screen));
            Assert.False(Shown(screen));

            var zone = Get<ZoneDamage>(damage, "_zoneDamage");
            var sides = new Dictionary<string, Vector3>
            {
                { "_zoneFront", new Vector3(1f, 5f, 10f) }, { "_zoneBack", new Vector3(-1f, 0f, -10f) },
                { "_zoneRight", new Vector3(10f, 0f, 2f) }, { "_zoneLeft", new Vector3(-10f, 0f, -2f) },
            };
            // Each hit comes 1.1 s after the last, so earlier zones have faded. The direction
            // picks exactly one zone, and 30 damage gives alpha 3, a tenth with no cap.
            foreach (var side in sides)
            {
                Engine.Run(1.1f);
                damage.OnDamageZone(30, side.Value);
                Assert.Equal(new[] { side.Key }, sides.Keys.Where(k => Shown(Get<AlphaDecaying>(zone, k))));
                Assert.Equal(3f, Alpha(Get<AlphaDecaying>(zone, side.Key)), 3);
            }
        }

        [Fact]
        public void BarFadesFromAndToZeroAndShortcutShowsShakesOnceAtATimeAndHides()
        {
            var c = Game();
            var bar = Make<ProgressBarHideable>(c, "Bar");
            var container = Get<UIWidget>(bar, "_container");
            Engine.Run(0.1f);
            // The bar starts hidden. A non-zero value fades it to 1 only from zero, so a container
            // already at 0.5 keeps that alpha. Zero fades it out again.
            Assert.Equal(0f, container.alpha);
            bar.Set(0.4f);
            Engine.Run(0.4f);
            Assert.Equal(1f, container.alpha, 3);
            container.alpha = 0.5f;
            bar.Set(0.7f);
            Engine.Run(0.4f);
            Assert.Equal(0.5f, container.alpha, 3);
            bar.Set(0f);
            Engine.Run(0.3f);
            Assert.Equal(0f, container.alpha, 3);

            var info = Make<InfoShortcut>(c, "Info");
            var widget = Get<UIWidget>(info, "_widget");
            widget.alpha = 0f;
            // A first value fades the shortcut in, and a change while shown shakes it. A further
            // change during the shake starts no second shake, so after 1.2 s it rests at zero
            // showing the latest label.
            info.Set(2);
            Engine.Run(0.6f);
            Assert.Equal(1f, widget.alpha, 3);
            info.Set(4);
            Engine.Run(0.3f);
            Assert.NotEqual(Vector3.zero, widget.transform.localPosition);
            info.Set(5);
            Engine.Run(1.2f);
            Assert.Equal(Vector3.zero, widget.transform.localPosition);
            Assert.Equal("5", Text(info, "_label"));
            // Zero hides the shortcut once its fade ends.
            info.Set(0);
            Engine.Run(0.6f);
            Assert.False(Shown(widget));
        }
    }

    public class HudTutorialTests : HudTestsBase
    {
        /// <summary>
        /// Builds the quest and belt panels, then a tutorial of eight steps, Step0 to Step7. Each
        /// step has a highlight sprite holding a label and a hidden description label.
        /// </summary>
        private static TutorialView Tutorial(DiContainer c)
        {
            Make<HudQuestPanel>(c, "Quests");
            Make<HudBeltPanel>(c, "Belt");
            return Make<TutorialView>(c, "Tutorial", v =>
            {
                var steps = new TutorialElement[8];
                for (var i = 0; i < steps.Length; i++)
                {
                    steps[i] = new TutorialElement();
                    Inspector.Set(steps[i], "_uid", "Step" + i);
                    var light = Placeholder.Create<UISprite>("light" + i, v.transform);
                    Placeholder.Create<UILabel>("label", light.transform);
                    steps[i]._elementHighlight = new[] { light.gameObject };
                    Inspector.Set(steps[i], "_elementDescription", Hidden(Placeholder.Create<UILabel>("text" + i, v.transform)));
                }
                Inspector.Set(v, "_tutorial", steps);
            });
        }

        private static GameObject Step(TutorialView view, int step) =>
            Get<GameObject>(Get<TutorialElement[]>(view, "_tutorial")[step], "_elementDescription");

        [Fact]
        public void TutorialAdvancesOnItsOwnStepEndsAfterTheLastOnAFirstLaunchOnly()
        {
            var c = Game();
            var view = Tutorial(c);
            Engine.Run(0.1f);
            var light = Get<TutorialElement[]>(view, "_tutorial")[0]._elementHighlight[0];
            var depths = new Func<int[]>(() => new[] { light.GetComponent<UISprite>().depth, light.GetComponentInChildren<UILabel>().depth, Step(view, 0).GetComponent<UILabel>().depth });
            var collider = Get<BoxCollider2D>(view, "_collider");
            // The collider is disabled first, so start can be seen enabling it.
            collider.enabled = false;

            view.Listen();
            // Starting raises the static IsStart flag and enables the collider. It shows step 0
            // and lifts its highlight, label and description to depth 7000.
            view.StartTutorial();
            Assert.True(TutorialView.IsStart && collider.enabled && Step(view, 0).activeSelf);
            Assert.Equal(new[] { 7000, 7000, 7000 }, depths());
            Assert.Contains("tutorial.event.start {\"name\":\"Step0\"}", c.Resolve<AdSdk>().Events);

            var done = c.Resolve<TutorialStepDone>();
            // Only the current step's uid advances the tutorial: Step1 while on step 0 changes
            // nothing. Step0 moves on and puts the old step's depths back to 0.
            done.Fire("Step1");
            Assert.True(Step(view, 0).activeSelf && !Step(view, 1).activeSelf);
            done.Fire("Step0");
            Assert.True(!Step(view, 0).activeSelf && Step(view, 1).activeSelf);
            Assert.Equal(new[] { 0, 0, 0 }, depths());

            // The remaining seven steps end the tutorial: flag and collider off, last description
            // hidden, and one start event per step, eight in all.
            for (var i = 1; i < 8; i++)
            {
                done.Fire("Step" + i);
            }
            Assert.False(TutorialView.IsStart || collider.enabled || Step(view, 7).activeSelf);
            Assert.Equal(8, c.Resolve<AdSdk>().Events.Count(e => e.StartsWith("tutorial.event.start")));

            // After a game-launch statistic, a new tutorial does not raise the flag, and its Step0
            // event leaves step 0 shown.
            c.Resolve<StatisticsInc>().Fire("player.gameLaunch");
            var later = Tutorial(c);
            Assert.False(TutorialView.IsStart);
            later.Listen();
            later.StartTutorial();
            done.Fire("Step0");
            Assert.True(Step(later, 0).activeSelf);
        }

        [Fact]
        public void TutorialUiPagesThroughItsStepsOnceAndRecordsIt()
        {
            var c = Game();
            Action<TutorialUi> layout = u =>
            {
                // The panel whose alpha fades in, plus three step slots.
                u.gameObject.AddComponent<UIPanel>();
                Scenes.Slots<TutorialStep>(u, "_steps", 3);
            };
            var ui = Make(c, "TutorialUi", layout);
            var steps = Get<TutorialStep[]>(ui, "_steps");
            // After 1.1 s the panel is fully faded in, showing only the first step and its
            // overlay.
            Engine.Run(1.1f);
            Assert.Equal(1f, ui.GetComponent<UIPanel>().alpha, 3);
            Assert.True(Shown(steps[0]) && Shown(steps[0], "_overlay"));
            Assert.False(Shown(steps[1]) || Shown(steps[2]));

            Tap(steps[0]);
            Assert.False(Shown(steps[0]) || Shown(steps[0], "_overlay"));
            Assert.True(Shown(steps[1]));
            // Showing the finished step again and tapping it does not move past step 1.
            steps[0].gameObject.SetActive(true);
            Tap(steps[0]);
            Assert.True(Shown(steps[1]));
            Tap(steps[1]);
            Tap(steps[2]);
            // Tapping the last step hides the whole UI, stores TutorialIsDone as 1 and sends one
            // TutorialDone event.
            Assert.False(Shown(ui));
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialIsDone"));
            Assert.Single(c.Resolve<AdSdk>().Events, "TutorialDone");

            // A second instance made afterwards hides itself, since the tutorial is recorded as
            // done.
            var again = Make(c, "Again", layout);
            Engine.Run(0.1f);
            Assert.False(Shown(again));
        }
    }

    public class HudMarkerTests : HudTestsBase
    {
        // The UI half-extents less the button's 100 px height, as a fraction of the screen height.
        private static readonly Vector2 Edge = new Vector2(1920f / 1080f - 100f / 1080f, 1f - 100f / 1080f);

        [Fact]
        public void FloatingButtonsFollowTheirMarkersInsideTheScreen()
        {
            var c = Game();
            var view = c.Resolve<FloatingButtonView>();
            var clicked = "";
            // The far marker gets the stone sprite and every other one gets wood, so buttons can
            // be told apart.
            Func<string, Vector3, FloatingButtonParameters> at = (uid, position) => new FloatingButtonParameters(uid, uid == "far" ? "stone" : "wood", position, 2000f);
            var markers = new[] { at("near", new Vector3(300f, 200f, 10f)), at("far", new Vector3(0f, 0f, 3000f)),
                at("side", new Vector3(1500f, 0f, 0f)), at("behind", new Vector3(0.5f, 0.25f, -20f)) };
            foreach (var marker in markers)
            {
                c.Resolve<AddButton>().Fire(marker, () => clicked = marker.Uid);
            }
            var buttons = view.GetComponentsInChildren<FloatingButton.FloatingButton>(true);
            Assert.Equal("stone", Sprite(buttons[1], "_sprite"));

            Engine.Frame(0.02f);
            // The near marker and its button fall on the same pixel, 1260,740, so the button sits
            // over its marker.
            Assert.Equal("1260,740", Pixel(markers[0].Position));
            Assert.Equal("1260,740", Pixel(buttons[0].transform.position, true));
            // The far marker at 3000 is hidden and the side one is clamped to the right edge. The
            // one behind the camera is pinned to the bottom-left corner, -Edge.
            Assert.False(Shown(buttons[1]));
            Assert.Equal(Edge.x, buttons[2].transform.position.x, 3);
            Assert.Equal(-Edge, (Vector2)buttons[3].transform.position);

            Tap(buttons[2]);
            Assert.Equal("side", clicked);
            // Removing the marker destroys its button by the next frame. Unity's overloaded ==
            // then reports it as null.
            c.Resolve<RemoveButton>().Fire(markers[2]);
            Engine.Frame(0.02f);
            Assert.True(buttons[2] == null);
        }

        [Fact]
        public void QuestMarkersShowNearOrFarEverySecondFrameAndClick()
        {
            var c = Game();
            // Gives the marker template a button, so the panels made from it can be tapped.
            var view = Make<HudMarkerView>(c, "Markers", v => Get<MarkerPanel>(v, "_marker").gameObject.AddComponent<SimpleButton>());
            Engine.Frame(0.02f);
            var clicked = false;
            Func<string, Vector3, bool, Marker> at = (uid, position, less) =>
                new Marker { Uid = uid, Icon = "wood", Position = position, DrawDistance = 400f, Less = less };
            var markers = new[] { at("nearLess", new Vector3(300f, 200f, 0f), true), at("farLess", new Vector3(0f, 0f, 500f), true),
                at("near", Vector3.zero, false), at("far", new Vector3(3000f, 0f, 40f), false) };
            markers[0].OnClick = () => clicked = true;
            foreach (var marker in markers)
            {
                view.OnCreate(marker);
            }
            // Skips the template panel found first, so the panels line up with the markers.
            var panels = view.GetComponentsInChildren<MarkerPanel>(true).Skip(1).ToArray();
            Engine.Frame(0.02f);
            Engine.Frame(0.02f);
            // After two frames nearLess and far are shown and farLess and near are not. The far
            // one sits on the right edge.
            Assert.Equal(new[] { true, false, false, true }, panels.Select(Shown));
            Assert.Equal("1260,740", Pixel(panels[0].transform.position, true));
            Assert.Equal(Edge.x, panels[3].transform.position.x, 3);

            // Panels move only every second frame: after one frame the first is still at 1260,740,
            // after the next it is at 660,540.
            markers[0].Position = new Vector3(-300f, 0f, 0f);
            Engine.Frame(0.02f);
            Assert.Equal("1260,740", Pixel(panels[0].transform.position, true));
            Engine.Frame(0.02f);
            Assert.Equal("660,540", Pixel(panels[0].transform.position, true));

            Tap(panels[0]);
            Assert.True(clicked);
            // Removing the marker destroys its panel within a tenth of a second.
            view.OnRemove(markers[0]);
            Engine.Run(0.1f);
            Assert.True(panels[0] == null);
        }
    }

    public class HudFishingTests : HudTestsBase
    {
        [Fact]
        public void RingShrinksOverTheBobberAndATapInTheZoneSucceeds()
        {
            var c = Game();
            var drawer = c.Resolve<FishingDrawer>();
            // Puts the drawer at a known world point that the ring must cover on screen.
            drawer.transform.position = new Vector3(30f, 40f, 10f);
            var bobber = Make<FishingBobber>(c, "Fishing", b =>
            {
                Get<UISprite>(b, "_uiSprite").height = 200;
                Inspector.Set(b, "_curve", AnimationCurve.Linear(0f, 1f, 1f, 2f));
                Inspector.Set(b, "_actionColor", Color.red);
            });
            var ring = Get<UISprite>(bobber, "_uiSprite").transform;
            var tap = Get<SimpleButton>(bobber, "_simpleButton");
            var message = Get<GameObject>(bobber, "_tutorialMessage");
            var results = new List<bool>();
            bobber.Listen(results.Add);

            // One frame into a normal cycle, the ring sits over the drawer's pixel and is part-way
            // shrunk. A tap now reports failure and hides the bobber.
            bobber.Activate();
            bobber.StartAnimate();
            Engine.Frame(0.05f);
            Assert.Equal(Pixel(drawer.transform.position), Pixel(ring.position, true));
            Assert.InRange(ring.localScale.x, 0.51f, 0.99f);
            Tap(tap);
            Assert.Equal(new[] { false }, results);
            Assert.False(Shown(bobber));

            // The first-fishing cycle stops at half size after 3.1 s, turns the button red, and
            // shows the image and tutorial message while pulsing. A tap then succeeds and hides
            // the message.
            bobber.Activate();
            bobber.FirstFishingAnimate();
            Engine.Run(3.1f);
            Assert.Equal(0.5f, ring.localScale.x, 3);
            Assert.Equal(Color.red, Get<UISprite>(bobber, "_buttonSprite").color);
            Assert.True(Shown(Get<UISprite>(bobber, "_image")) && message.activeSelf);
            Assert.True(Get<PulsingIcon>(bobber, "_pulsing").transform.localScale.x > 1f);
            Tap(tap);
            Assert.Equal(new[] { false, true }, results);
            Assert.False(message.activeSelf);

            // Hidden while the next cycle waits: no cycle starts again.
            bobber.Activate();
            bobber.StartAnimate();
            Engine.Run(1.1f);
            bobber.Deactivate();
            Engine.Run(5f);
            // Scale 1 after five more seconds shows the ring never shrank again.
            Assert.Equal(1f, ring.localScale.x, 3);
        }
    }

    public class HudMessageTests : HudTestsBase
    {
        // Free (hidden) elements, each with the widget it fades.
        private static List<T> Pool<T>(Component owner, string field, int count) where T : Component
        {
            var pool = Enumerable.Range(0, count).Select(i => Placeholder.Create<T>("element" + i, owner.transform)).ToList();
            pool.ForEach(e => Hidden(e).AddComponent<UIWidget>());
            Inspector.Set(owner, field, pool);
            // Returns a copy, so any reordering the component does to its own list leaves the
            // test's indexes fixed.
            return pool.ToList();
        }

        [Fact]
        public void ConsoleMergesWaitingMessagesByIconAndShowsThemInThePool()
        {
            List<ConsoleElementComponent> pool = null;
            var console = Make<ConsoleView>(Game(), "Console", v => pool = Pool<ConsoleElementComponent>(v, "_elements", 2));
            Func<int, string> text = i => Text(pool[i], "_label");
            // The format takes a name and a total. Wood 2 and 3 queued before the first frame
            // merge into "Wood x5" in the first element, and stone shows one frame later in the
            // second.
            console.SetLable("{0} x{1}");
            console.Show("wood", "Wood", 2);
            console.Show("stone", "Stone", 1);
            console.Show("wood", "Wood", 3);
            Engine.Frame(0.02f);
            Assert.Equal("Wood x5", text(0));
            Assert.Equal("wood", Sprite(Get<InfoIcon>(pool[0], "_icon"), "_icon"));
            Engine.Frame(0.02f);
            Assert.Equal("Stone x1", text(1));

            // Wood added while the first wood message shows is not merged into it. It appears as
            // "Wood x4" only after about 1.7 s.
            console.Show("wood", "Wood", 4);
            Engine.Run(1f);
            Assert.Equal("Wood x5", text(0));
            Engine.Run(0.7f);
            Assert.Equal("Wood x4", text(0));
        }

        [Fact]
        public void ExperiencePanelShowsLevelCappedProgressAndSpacedMessages()
        {
            List<ExpirienceMessage> pool = null;
            var panel = Make<ExpiriencePanel>(Game(), "Experience", v => pool = Pool<ExpirienceMessage>(v, "_messages", 3));
            Engine.Frame(0.02f);
            panel.SetLevel(4);
            // Progress 1.3 is capped at a full bar of 1.
            panel.SetProgress(1.3f);
            Assert.Equal("4", Text(panel, "_level"));
            Assert.Equal(1f, Get<UISlider>(panel, "_bar").value);

            // The first message appears between 0.15 s and 0.25 s, the second 0.25 s after that,
            // so messages show one at a time.
            panel.Show("+10");
            panel.Show("+20");
            Engine.Run(0.15f);
            Assert.False(Shown(pool[0]));
            Engine.Run(0.1f);
            Assert.Equal("+10", Text(pool[0], "_message"));
            Assert.False(Shown(pool[1]));
            Engine.Run(0.25f);
            Assert.Equal("+20", Text(pool[1], "_message"));
        }
    }

    public class HudQuestListTests : HudTestsBase
    {
        [Fact]
        public void QuestListAddsRemovesHighlightsAndShadesByUid()
        {
            var panel = Make<HudQuestPanel>(Game(), "Quests", v =>
            {
                foreach (var b in Scenes.Slots<QuestButton>(v, "_buttons", 3)) Hidden(b);
            });
            var buttons = Get<QuestButton[]>(panel, "_buttons");
            string clicked = null;
            panel.Listen(uid => clicked = uid);
            panel.Add("q1", "quest_axe", "Axe");
            panel.Add("q2", "quest_hook", "Hook");
            // Removing q1 frees the first slot, which q3 takes, so the order is q3, q2.
            panel.Remove("q1");
            panel.Add("q3", "wood", "Wood");
            Assert.Equal(new[] { "q3", "q2" }, buttons.Take(2).Select(b => b.Uid));
            Assert.Equal("Wood", Text(buttons[0], "_label"));

            var pulse = Get<PulsingIcon>(buttons[1], "_pulsing").transform;
            // Highlight shows the signal, fires Show once and starts the pulse. Shade hides the
            // signal, and the pulse settles back to scale 1.
            panel.Highlight("q2");
            Assert.True(Shown(buttons[1], "_signal"));
            Assert.Equal("Show", Get<Animator>(buttons[1], "_animator").Triggers.Single());
            Engine.Run(0.1f);
            Assert.True(pulse.localScale.x > 1f);
            panel.Shade("q2");
            Assert.False(Shown(buttons[1], "_signal"));
            Engine.Run(1f);
            Assert.Equal(1f, pulse.localScale.x);

            // Tapping a button reports its quest uid to the listener.
            Tap(buttons[1]);
            Assert.Equal("q2", clicked);
        }
    }
}
