/*
 * Drives the Map scene through the test engine and checks what the player sees, which links open
 * and which analytics events are recorded. Start installs a scene builder that stores each newly
 * built scene's container in _container, loads Map and runs half a second of simulated time so the
 * scene can settle. Tap clicks an object found by its path and runs the same half second. Shown
 * resolves a view from whichever container was stored last. Each test calls Engine.Reset before
 * anything else and writes any stored values before Start, so the scene reads them while it loads.
 */
using Acme.Ad;
using Acme.Advertising;
using Acme.Cloud.DataService;
using Acme.Gui.Controllers;
using Quests;
using Example;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Survival
{
    public class MapSceneTests
    {
        /// <summary>
        /// Holds the container of the most recently built scene. The builder reassigns it on every
        /// scene load, so after Game is loaded or Map is reloaded it resolves the new scene's
        /// objects, not the first ones.
        /// </summary>
        private DiContainer _container;

        private DiContainer Start()
        {
            // The builder lambda also runs on each later LoadScene, which is why the tests resolve
            // through _container once the scene has changed rather than through the value Start
            // returns.
            Engine.SceneBuilder = name => _container = Scenes.Build(name).Container;
            SceneManager.LoadScene("Map");
            Engine.Run(0.5f);
            return _container;
        }

        private static void Tap(string path)
        {
            // The path doubles as the assertion message, so a failed click names the object that
            // could not be clicked.
            Assert.True(UICamera.Click(Scenes.Find(path)), path);
            Engine.Run(0.5f);
        }

        private bool Shown<T>() where T : Component
        {
            // activeInHierarchy is false when any parent is inactive, so a view inside a hidden
            // parent counts as not shown.
            return _container.Resolve<T>().gameObject.activeInHierarchy;
        }

        [Fact]
        public void MapSendsItsEventsOpensItsLinksAndPlayLoadsTheGame()
        {
            Engine.Reset();
            // Storing the current app version marks the announcement as seen for this version, so
            // it does not cover the map. AnnouncementOpensOncePerVersion skips this step and gets
            // the window.
            new LocalDataService().SetString("Version", Application.version);
            var container = Start();
            var events = container.Resolve<AdSdk>().Events;
            var banner = container.Resolve<BannerController>();
            // The banner is shown here so that the last assertion can check that starting the game
            // hides it.
            banner.Show(BannerPosition.AtTop);

            Assert.True(Shown<MapView>());
            // The ".first" session event is expected on this first launch after Reset. Pressing
            // Play later adds ".playbutton".
            Assert.Contains("game.session.start.first", events);
            // The sprite name carries the language: social_en here, and social_ru after the
            // settings test switches to Russian.
            Assert.Equal("social_en", Inspector.Get<UISprite>(_container.Resolve<MapView>(), "_socialSprite").spriteName);
            Tap("MapView/social");
            Assert.Equal("https://example.com/community", Application.LastOpenedUrl);
            Tap("MapView/telegram");
            Assert.Equal("https://t.me/ExampleChannel", Application.LastOpenedUrl);
            // The social.click event carries the opened URL as JSON. Only this second link's event
            // is checked.
            Assert.Contains("social.click {\"url\":\"https://t.me/ExampleChannel\"}", events);
            Tap("MapView/pause");
            Assert.True(Shown<PauseView>());
            Assert.False(Shown<MapView>());
            Tap("PauseView/close");

            Tap("MapView/game");
            // From here on, _container refers to the Game scene's container.
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Contains("game.session.start.playbutton", events);
            // Only the prefix is matched, so any recorded time value passes.
            Assert.Contains(events, x => x.StartsWith("window.look.Map {\"Time\":"));
            Assert.False(banner.Visible);
        }

        [Fact]
        public void AnnouncementOpensOncePerVersion()
        {
            Engine.Reset();
            // No version is stored, so the announcement appears on this first load.
            var container = Start();
            var events = container.Resolve<AdSdk>().Events;
            var view = container.Resolve<UpdatesAnounceView>();

            Assert.True(Shown<UpdatesAnounceView>());
            Assert.Equal("Version 1.0", Inspector.Get<UILabel>(view, "_version").text);
            Assert.Equal("What's new", Inspector.Get<UILabel>(view, "_header").text);
            Assert.Equal("Version 1.0: new recipes and a machine.", Inspector.Get<UILabel>(view, "_text").text);
            Tap("UpdatesAnounceView/more");
            Assert.Equal("https://example.com/community", Application.LastOpenedUrl);
            Tap("UpdatesAnounceView/close");
            Assert.Contains(events, x => x.StartsWith("window.look.Announce {\"Time\":"));
            Assert.True(Shown<MapView>());

            // Reloading Map in the same run must not show the window again. Seeing it once for
            // this version is enough.
            SceneManager.LoadScene("Map");
            Engine.Run(0.5f);
            Assert.True(Shown<MapView>());
            Assert.False(Shown<UpdatesAnounceView>());
        }

        [Fact]
        public void SettingsShowAndStoreTheirValuesAndTheLanguageStaysAcrossScenes()
        {
            Engine.Reset();
            var saved = new LocalDataService();
            saved.SetString("Version", Application.version);
            // The volume is stored as text and read back as 0.25f. Sensitivity has no stored value
            // and shows 0.5.
            saved.SetString(PauseManager.VolumeKey, "0.25");
            Start();
            Tap("MapView/pause");
            var view = _container.Resolve<PauseView>();

            Assert.Equal(0.25f, Inspector.Get<UISlider>(view, "_volume").value);
            Assert.Equal(0.5f, Inspector.Get<UISlider>(view, "_sensivity").value);
            Assert.Equal("English", Inspector.Get<UILabel>(view, "_languageLabel").text);
            Assert.True(Inspector.Get<Component>(view, "_vibrationOn").gameObject.activeSelf);

            // The slider value is set directly, not by a tap. The "0.75" read below shows it was
            // saved as text by the time the window closed.
            Inspector.Get<UISlider>(view, "_sensivity").value = 0.75f;
            Tap("PauseView/vibrationOn");
            Tap("PauseView/graphicsOn");
            // A single tap on the language button changes English to Russian.
            Tap("PauseView/language");
            Assert.Equal("Russian", Inspector.Get<UILabel>(view, "_languageLabel").text);
            Assert.True(Inspector.Get<Component>(view, "_vibrationOff").gameObject.activeSelf);
            Assert.True(Inspector.Get<Component>(view, "_graphicsOff").gameObject.activeSelf);
            Tap("PauseView/close");

            Assert.True(Shown<MapView>());
            Assert.Equal("social_ru", Inspector.Get<UISprite>(_container.Resolve<MapView>(), "_socialSprite").spriteName);
            Assert.Equal("0.75", saved.GetString(PauseManager.SensitivityKey));
            // GetBool falls back to true, so reading false proves that a value was actually
            // written.
            Assert.False(saved.GetBool(PauseManager.VibrationKey, true));
            Assert.False(saved.GetBool(PauseManager.GraphicsKey, true));

            Tap("MapView/game");
            // Opening a quest in the Game scene checks that the language chosen on the map applies
            // there too. The title is expected in Russian.
            _container.Resolve<WindowsController>().Window<QuestWindow, string>().Fire("FirstAxe");
            Assert.Equal("Первый топор", Inspector.Get<UILabel>(_container.Resolve<QuestWindowView>(), "_title").text);
            // A second scene change followed by reopening pause confirms that the language choice
            // survives it.
            SceneManager.LoadScene("Map");
            Engine.Run(0.5f);
            Tap("MapView/pause");
            Assert.Equal("Russian", Inspector.Get<UILabel>(_container.Resolve<PauseView>(), "_languageLabel").text);
        }
    }
}
