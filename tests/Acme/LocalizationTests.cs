/*
 * Runs the localization installer inside Zenject project and scene contexts and checks text
 * lookup, the starting language, language cycling with its signal, language substitution, and
 * label components that follow the current language. Localized resets the engine, sets the
 * reported system language, then runs the project context before the scene context, and tests
 * resolve everything from the scene container it returns.
 */
using Acme.Localization;
using Acme.Localization.Components;
using Acme.Localization.Controllers;
using Acme.Localization.Enums;
using Acme.Localization.Interfaces;
using Acme.Localization.Signals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Acme
{
    public class LocalizationTests
    {
        private static DiContainer Localized(SystemLanguage system)
        {
            Engine.Reset();
            Application.systemLanguage = system;
            var project = new GameObject("ProjectContext").AddComponent<ProjectContext>();
            project.Installers.Add(project.gameObject.AddComponent<LocalizationInstaller>());
            project.Run();
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Run();
            return context.Container;
        }

        [Fact]
        public void TextComesFromTheDataFileInTheCurrentLanguage()
        {
            var localization = Localized(SystemLanguage.English).Resolve<LocalizationManager>();

            // Lookups take either one combined key or a group and key. The English data returns
            // format strings with {0} left unfilled.
            Assert.Equal("Level {0}", localization.Get("Crafting:Level"));
            Assert.Equal("Eaten by a shark", localization.Get("GameOver.Reason", "Shark"));
        }

        [Fact]
        public void LanguageStartsFromTheSystemOneAndCyclesFiringTheSignal()
        {
            var container = Localized(SystemLanguage.Ukrainian);
            var language = container.Resolve<ILocalizationLanguage>();
            var fired = 0;
            container.Resolve<LocalizationSignal.OnLanguageChanged>().Listen(() => fired++);

            // A Ukrainian system starts in Russian, the substitution the group rules give when
            // Ukrainian has no data of its own.
            Assert.Equal(Language.Russian, language.CurrentLanguage);
            Assert.Equal("Уровень {0}", container.Resolve<LocalizationManager>().Get("Crafting", "Level"));
            // Only two languages are cycled, so Next and Previous both switch between them:
            // Russian, English, Russian, English. The signal fired for each switch; the count is
            // at least 3 because other changes may fire it too.
            language.NextLanguage();
            Assert.Equal(Language.English, language.CurrentLanguage);
            language.PreviousLanguage();
            Assert.Equal(Language.Russian, language.CurrentLanguage);
            language.PreviousLanguage();
            Assert.Equal(Language.English, language.CurrentLanguage);
            Assert.True(fired >= 3);
        }

        [Fact]
        public void SubstitutionTakesTheWantedThenItsGroupThenTheFirst()
        {
            var groups = new LanguageGroups();
            var available = new[] { Language.German, Language.Portuguese, Language.Russian };

            // FindSubstitution returns the wanted language when it is available (Portuguese),
            // otherwise a member of its group (Belarusian gives Russian, Spanish gives
            // Portuguese), otherwise the first available one (Italian gives German). Convert maps
            // Japanese to English.
            Assert.Equal(Language.Portuguese, groups.FindSubstitution(available, Language.Portuguese));
            Assert.Equal(Language.Russian, groups.FindSubstitution(available, Language.Belarusian));
            Assert.Equal(Language.Portuguese, groups.FindSubstitution(available, Language.Spanish));
            Assert.Equal(Language.German, groups.FindSubstitution(new[] { Language.German, Language.Russian }, Language.Italian));
            Assert.Equal(Language.English, LanguageGroups.Convert(SystemLanguage.Japanese));
        }

        [Fact]
        public void LabelShowsItsKeyAndFollowsTheLanguage()
        {
            var container = Localized(SystemLanguage.English);
            // The components are added between BeginLoad and EndLoad, so their Awake runs as in a
            // scene load, before injection.
            Engine.BeginLoad();
            var go = new GameObject("Label");
            var label = go.AddComponent<UILabel>();
            var text = go.AddComponent<TextLocalization>();
            go.AddComponent<UiLabelLocalization>();
            container.InjectGameObject(go);
            Engine.EndLoad();

            // In English the label shows the key's text "Food". One NextLanguage moves to Russian,
            // and the label updates without another Set call; a later Set also uses the current
            // language.
            text.Set("Crafting", "Food");
            Assert.Equal("Food", label.text);
            container.Resolve<ILocalizationLanguage>().NextLanguage();
            Assert.Equal("Еда", label.text);
            text.Set("Crafting", "Tools");
            Assert.Equal("Инструменты", label.text);

            // The label's scene unloads: it stops following the app's language.
            Engine.SceneBuilder = null;
            SceneManager.LoadScene("Next");
            Engine.Frame(0.1f);
            container.Resolve<ILocalizationLanguage>().NextLanguage();
            Assert.Equal("Инструменты", label.text);
        }
    }
}
