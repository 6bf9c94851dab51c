/*
 * Exercises the game's UI widgets inside a freshly built "Game" scene, driving them through their
 * public Set, Listen, Show, Hide and Refresh calls and checking the results on their private
 * sprites and labels. Every test starts with Game(), which resets the engine and builds the scene
 * before any component is made. Timed behaviour is advanced with Engine.Run and read back
 * mid-animation. Clicks go through UICamera.Click, so listeners are reached the same way a tap
 * would reach them. The gradient helpers use black-to-white ramps, so a colour's red channel
 * equals the point sampled on the ramp.
 */
using System;
using System.Collections.Generic;
using Example;
using Other;
using Other.SriptableObject;
using Survival.Components;
using Survival.Models;
using Survival.Views;
using Survival.Widgets;
using Survival.Widgets.Craft;
using Things.Models;
using UnityEngine;
using Xunit;
using Zenject;
using Ingredient = Things.Models.Ingredient;

namespace Tests.Survival
{
    public class WidgetTests
    {
        /// <summary>
        /// Resets the engine and builds the "Game" scene. The returned container resolves views and
        /// injects components that need bindings, such as the sound on SimpleButton and the scroll
        /// view on RecipieCell.
        /// </summary>
        private static DiContainer Game()
        {
            Engine.Reset();
            return Scenes.Build("Game").Container;
        }

        /// <summary>
        /// Reads a component's underscore-named field so tests can check widgets' inner sprites and
        /// labels without public accessors.
        /// </summary>
        private static T Get<T>(object target, string field) => Inspector.Get<T>(target, field);

        /// <summary>
        /// New components hang under the scene root, so they live in the scene Game() just built.
        /// </summary>
        private static T Make<T>(string name) where T : Component => Placeholder.Create<T>(name, Scenes.Root.transform);

        /// <summary>
        /// Both alpha keys are 1, so only the colour changes along the ramp. With black to white,
        /// the red channel at t is t, and with white to black it is 1 - t.
        /// </summary>
        private static Gradient Ramp(Color from, Color to)
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            return gradient;
        }

        /// <summary>
        /// Compares only the red channel to three decimals. On the grey ramps above, this reads
        /// back where on the gradient the widget sampled its colour.
        /// </summary>
        private static void Gray(float expected, Color color) => Assert.Equal(expected, color.r, 3);

        /// <summary>
        /// Every sprite in the atlas gets the same size, which is enough for the name lookup and
        /// the sizing checks below.
        /// </summary>
        private static UIAtlas Atlas(int width, int height, params string[] names)
        {
            var atlas = ScriptableObject.CreateInstance<UIAtlas>();
            foreach (var name in names) atlas.spriteList.Add(new UISpriteData { name = name, width = width, height = height });
            return atlas;
        }

        // A RectButton as its prefab holds it: a sprite on the button and a label below.
        private static RectButton Rect(string name, Transform parent)
        {
            // The label is made a child of the button's object, so GetComponentInChildren<UILabel>
            // on the button finds it when its caption is checked.
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<UISprite>();
            Placeholder.Create<UILabel>("label", go.transform);
            return go.AddComponent<RectButton>();
        }

        /// <summary>
        /// Icon is the lower-cased uid, so a Wheat ingredient is expected to show the sprite
        /// "wheat".
        /// </summary>
        private static Ingredient Item(string uid, int amount) =>
            new Ingredient { Thing = new ThingType(uid), Amount = amount, Item = new Item { Uid = uid, Icon = uid.ToLower() } };

        [Fact]
        public void SetSpriteTakesTheAtlasHoldingItAndCorrectSizeFits()
        {
            Game();
            // Every UIAtlases stays subscribed for the run: this one holds all of Atlas.json too.
            var first = Atlas(64, 64, "wood", "stone");
            var all = ScriptableObject.CreateInstance<UIAtlas>();
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Atlas").text, all);
            var atlases = ScriptableObject.CreateInstance<UIAtlases>();
            Inspector.Set(atlases, "_atlases", new[] { first, all });

            // SetSprite picks the atlas that holds the name. "box_open" exists only in the atlas
            // loaded from JSON, and "wood" only in the first one.
            var sprite = Make<UISprite>("sprite");
            sprite.SetSprite("box_open");
            Assert.Same(all, sprite.atlas);
            sprite.SetSprite("wood");
            Assert.Same(first, sprite.atlas);
            // An empty name is set as is and leaves the previous atlas in place, while a name no
            // atlas holds throws.
            sprite.SetSprite("");
            Assert.Equal("", sprite.spriteName);
            Assert.Same(first, sprite.atlas);
            Assert.Throws<NullReferenceException>(() => sprite.SetSprite("no_such_sprite"));

            sprite.atlas = Atlas(100, 50, "wide");
            sprite.spriteName = "wide";
            // The sprite is 100 by 50 and the result is expected to be 64 by 32, so the 2:1 aspect
            // is kept while the size is changed.
            sprite.CorrectSize(80f);
            Assert.Equal(64, sprite.width);
            Assert.Equal(32, sprite.height);
        }

        [Fact]
        public void ElementHighlightSwapsSpritesOrTintsSpriteAndLabel()
        {
            Game();
            var highlight = Make<ElementHighlight>("highlight");
            var swapped = new Element { Sprite = Make<UISprite>("a"), HighlightSprite = "box_open", DefaultSprite = "box_close" };
            var tinted = new Element
            {
                UseColor = true, Sprite = Make<UISprite>("b"), Text = Make<UILabel>("c"),
                HighlightColor = Color.red, DefaultColor = Color.white, HighlightSprite = "box_open"
            };
            // The first element swaps sprite names, and the second, with UseColor, tints both its
            // sprite and its label instead.
            Inspector.Set(highlight, "Elements", new[] { swapped, tinted });

            highlight.SetHighlight();
            Assert.Equal("box_open", swapped.Sprite.spriteName);
            Assert.Equal(Color.red, tinted.Sprite.color);
            Assert.Equal(Color.red, tinted.Text.color);
            // The tinted element's sprite name stays empty even though it has a HighlightSprite,
            // so colour mode leaves the sprite name alone.
            Assert.Equal("", tinted.Sprite.spriteName);
            highlight.SetDefault();
            Assert.Equal("box_close", swapped.Sprite.spriteName);
            Assert.Equal(Color.white, tinted.Text.color);
        }

        [Fact]
        public void BoxOpensInOrderReportsCompletionOnceAndDropsClicks()
        {
            Game();
            var box = Make<Box>("box");
            // All five curves are made linear from 0 to 1 so the timings checked below come from
            // the box itself.
            foreach (var curve in new[] { "Click", "ClickAfter", "Open", "Visible", "Move" })
            {
                Inspector.Set(box, "_curve" + curve, AnimationCurve.Linear(0f, 0f, 1f, 1f));
            }
            var sprite = Get<UISprite>(box, "_box");
            var top = Get<UISprite>(box, "_top");
            var item = Get<UISprite>(box, "_item");
            var count = Get<UISprite>(box, "_count");
            var clicks = new List<int>();
            var completed = 0;

            // Before Open, a click reports the index given to Set, here 2, and the top sprite
            // starts inactive.
            box.Set(2, false, "wood", "5");
            box.Listen(clicks.Add, () => completed++);
            Assert.False(top.gameObject.activeSelf);
            UICamera.Click(box.gameObject);
            Assert.Equal(new[] { 2 }, clicks);

            // Once Open starts, clicks are no longer reported, so the list still holds only the
            // first 2.
            box.Open();
            UICamera.Click(box.gameObject);
            Assert.Equal(new[] { 2 }, clicks);
            // At 0.1 s the box still shows the closed sprite, and by 0.25 s it is open, the top is
            // shown and the item is still invisible.
            Engine.Run(0.1f);
            Assert.Equal("box_close", sprite.spriteName);
            Engine.Run(0.15f);
            Assert.Equal("box_open", sprite.spriteName);
            Assert.True(top.gameObject.activeSelf);
            Assert.Equal(0f, item.alpha);
            // At 1.45 s the top has faded out, the item is part way in, the count is still hidden
            // and completion has not fired.
            Engine.Run(1.2f);
            Assert.Equal(0f, top.alpha, 3);
            Assert.InRange(item.alpha, 0.1f, 0.99f);
            Assert.Equal(0f, count.alpha);
            Assert.Equal(0, completed);
            // By 4.45 s item and count are fully visible and the completion callback has run
            // exactly once.
            Engine.Run(3f);
            Assert.Equal(1f, item.alpha);
            Assert.Equal(1f, count.alpha);
            Assert.Equal(1, completed);

            // Calling Set then Open again on the same box replays the sequence and fires
            // completion a second time, so the box can be reused.
            box.Set(2, false, "wood", "5");
            box.Open();
            Engine.Run(3f);
            Assert.Equal("box_open", sprite.spriteName);
            Assert.Equal(1f, item.alpha);
            Assert.Equal(2, completed);
        }

        [Fact]
        public void QuickInfoSlidesToItsOffsetsAndHidingDropsItsButtons()
        {
            Game();
            var info = Make<QuickInfo>("info");
            var leftRect = Rect("left", info.transform);
            Inspector.Set(info, "_left", leftRect);
            Inspector.Set(info, "_right", Rect("right", info.transform));
            var anchor = Get<UIAnchor>(info, "_anchor");
            var left = 0;
            info.Listen(() => left++, () => { });

            // The weight 2.5 is shown as "2.5 kg." and the first button caption, "Use", goes to
            // the left button's label.
            info.Set("wood", "Wood", "Material", "A log", 3, 2.5f, "Use", "Drop");
            Assert.Equal("2.5 kg.", Get<UILabel>(info, "_weight").text);
            Assert.Equal("Use", leftRect.GetComponentInChildren<UILabel>().text);
            info.Show();
            // After showing and letting the slide finish, the anchor sits at (-300, 120). After
            // hiding, only the vertical offset flips, to -120.
            Engine.Run(0.6f);
            Assert.Equal(new Vector2(-300f, 120f), anchor.pixelOffset);
            UICamera.Click(leftRect.gameObject);
            Assert.Equal(1, left);

            info.Hide();
            Engine.Run(0.6f);
            Assert.Equal(new Vector2(-300f, -120f), anchor.pixelOffset);
            // A click on the left button after Hide is not counted, so hiding removes the button's
            // listener.
            UICamera.Click(leftRect.gameObject);
            Assert.Equal(1, left);
        }

        [Fact]
        public void StatisticsViewsShowTheirValuesThenFade()
        {
            var container = Game();
            var view = container.Resolve<StatisticsView>();
            view.gameObject.SetActive(true);
            var rows = Get<LeaderEntry[]>(view, "_leadersList");
            var entries = new[]
            {
                new LeaderboardEntry { Position = 4, Nickname = "ann", Score = 300 },
                new LeaderboardEntry { Position = 5, Nickname = "YOU", Score = 137, User = true },
            };
            // The value label is the second child of the third stat element, so it displays the
            // third number passed to Show.
            var value = Get<UIWidget[]>(view, "_elements")[2].transform.GetChild(1).GetComponent<UILabel>();
            var next = Get<UISprite>(view, "_next");

            // With values {30, 2, 5, 100}, the third element is expected to read "5". The score
            // label takes 137 from the entry marked User.
            view.Show(entries, new long[] { 30, 2, 5, 100 });
            // At 0.5 s the value and the next sprite are still transparent, and they have faded in
            // by 10.5 s.
            Engine.Run(0.5f);
            Assert.Equal(0f, value.alpha);
            Assert.Equal(0f, next.alpha);
            Engine.Run(10f);
            Assert.Equal("5", value.text);
            Assert.Equal(1f, value.alpha);
            Assert.Equal("137", Get<UILabel>(view, "_score").text);
            Assert.Equal(1f, next.alpha);
            Assert.Equal(new Vector3(0f, -140f, 0f), next.transform.localPosition);
            // Only the row for the entry with User set gets the red nickname.
            Assert.Equal(Color.red, Get<UILabel>(rows[1], "_nickname").color);
            Assert.NotEqual(Color.red, Get<UILabel>(rows[0], "_nickname").color);

            var simple = container.Resolve<StatisticsSimpleView>();
            simple.gameObject.SetActive(true);
            // The simple view shows the second value, 3, as shark kills and the third, 12, as
            // resource.
            simple.Show(new long[] { 65, 3, 12 });
            Assert.Equal("3", Get<UILabel>(simple, "_sharkKills").text);
            Assert.Equal("12", Get<UILabel>(simple, "_resource").text);

            var hidden = 0;
            view.Hide(() => hidden++);
            simple.Hide(() => hidden++);
            // Both views fade together: at 0.3 s the panel is part way, by 0.7 s it is fully
            // transparent, and each Hide callback has run once.
            Engine.Run(0.3f);
            Assert.InRange(view.GetComponent<UIPanel>().alpha, 0.01f, 0.99f);
            Engine.Run(0.4f);
            Assert.Equal(0f, view.GetComponent<UIPanel>().alpha);
            Assert.Equal(2, hidden);
        }

        [Fact]
        public void StatWidgetsClampFloorAndColourFromTheirGradients()
        {
            Game();
            var round = Make<RoundStat>("round");
            Inspector.Set(round, "_gradient", Ramp(Color.black, Color.white));
            var percent = Get<UILabel>(round, "_percent");
            var bar = Get<UISprite>(round, "_bar");
            // 1.5 is clamped to 1, so the bar is full and the label reads "100%".
            round.Set("wood", "Wood", 1.5f);
            Assert.Equal(1f, bar.fillAmount);
            Assert.Equal("100%", percent.text);
            // The percentage is floored, not rounded: 0.999 shows "99%". A negative value clamps
            // to "0%", and the name colour then samples the ramp at 0, which is black.
            round.Set(0.999f);
            Assert.Equal("99%", percent.text);
            round.Set(-0.5f);
            Assert.Equal("0%", percent.text);
            Gray(0f, Get<UILabel>(round, "_name").color);

            var queue = Make<QueueWidget>("queue");
            Inspector.Set(queue, "_gradient", Ramp(Color.black, Color.white));
            Inspector.Set(queue, "_totalGradient", Ramp(Color.white, Color.black));
            // The current bar clamps 1.5 to 1. The total bar fills to 0.25 and takes its colour
            // from the white-to-black ramp at 0.25, giving red 0.75.
            queue.Set("wood", "3", 1.5f, 0.25f);
            Assert.Equal(1f, Get<UISprite>(queue, "_current").fillAmount);
            Assert.Equal(0.25f, Get<UISprite>(queue, "_total").fillAmount);
            Gray(0.75f, Get<UISprite>(queue, "_total").color);

            var mini = Make<MiniStats>("mini");
            Inspector.Set(mini, "_coloring", Ramp(Color.black, Color.white));
            // 0.6 both samples the ramp, giving red 0.6, and is shown as the whole number "60".
            mini.Set(0.6f);
            Gray(0.6f, Get<UISprite>(mini, "_icon").color);
            Assert.Equal("60", Get<UILabel>(mini, "_amount").text);
        }

        [Fact]
        public void PlayerStatusRedrawsOnlyChangedStatsAndMultiSliderMovesAll()
        {
            Game();
            var widget = Make<PlayerStatusWidget>("status");
            // Stat slots are expected in the order thirst, hunger, thirst?-style indexing as
            // tested: slot 1 reflects Hunger and slot 2 reflects Thirst.
            var stats = Scenes.Slots<HorizontalStats>(widget, "_stats", 3);
            var status = new PlayerStatus();
            status.Hunger.SetValue(40);
            widget.Refresh(status);
            Assert.Equal("40/100", Get<UILabel>(stats[1], "_amount").text);

            // The first slot's text is blanked by hand. After a refresh where only Thirst changed,
            // it stays blank, which shows unchanged stats are not redrawn.
            Get<UILabel>(stats[0], "_amount").text = "";
            status.Thirst.SetValue(25);
            widget.Refresh(status);
            Assert.Equal("", Get<UILabel>(stats[0], "_amount").text);
            Assert.Equal("25/100", Get<UILabel>(stats[2], "_amount").text);

            var multi = Make<MultiSlider>("multi");
            Inspector.Set(multi, "_startValue", 0.3f);
            var sliders = Scenes.Slots<UISlider>(multi, "_sliders", 2);
            // One frame must pass before the start value of 0.3 reaches the sliders. SetValue then
            // moves them, as checked on the second slider.
            Engine.Run(0.05f);
            Assert.Equal(0.3f, sliders[1].value);
            multi.SetValue(0.8f);
            Assert.Equal(0.8f, sliders[1].value);
        }

        [Fact]
        public void StatusGridShowsIconsUnderTheThresholdWithTheGradientSpreadBelowIt()
        {
            Game();
            var grid = Make<StatusGrid>("grid");
            Inspector.Set(grid, "_threshold", 0.3f);
            Inspector.Set(grid, "_gradient", Ramp(Color.black, Color.white));
            // Each icon is bound to a status by its _uid. The frame run afterwards lets the grid
            // take in those bindings before the first Refresh.
            var icons = Scenes.Slots<StatusIcon>(grid, "_statuses", 2);
            Inspector.Set(icons[0], "_uid", "Hunger");
            Inspector.Set(icons[1], "_uid", "Thirst");
            Engine.Run(0.05f);
            var hunger = new Status("Hunger", 100);
            var thirst = new Status("Thirst", 100);
            grid.Refresh(hunger);
            grid.Refresh(thirst);

            // With threshold 0.3, hunger at 15/100 is under it, and its colour samples the ramp at
            // 0.15 / 0.3 = 0.5, so the gradient spans only the range below the threshold.
            thirst.SetValue(20);
            grid.Refresh(thirst);
            hunger.SetValue(15);
            grid.Refresh(hunger);
            Assert.True(icons[0].gameObject.activeSelf);
            Gray(0.5f, Get<UISprite>(icons[0], "_sprite").color);
            // Thirst went under the threshold first, so the hunger icon is expected at sibling
            // index 1.
            Assert.Equal(1, icons[0].transform.GetSiblingIndex());

            // Thirst at 30/100 equals the threshold and its icon is hidden, so only values
            // strictly below 0.3 show. Hunger then moves to x 0.
            thirst.SetValue(30);
            grid.Refresh(thirst);
            Assert.False(icons[1].gameObject.activeSelf);
            Assert.Equal(0f, icons[0].transform.localPosition.x);
        }

        [Fact]
        public void RewardIconRecipeSlotAndStationRecipeElementShowTheirItems()
        {
            Game();
            var reward = Make<RewardIcon>("reward");
            reward.Set("wood", "x3");
            Assert.Equal(40, Get<UISprite>(reward, "_icon").width);

            var slot = Make<RecipeSlot>("slot");
            var selected = new List<int>();
            slot.Set("Axe", "axe");
            // The index given to Listen, 4, is what a click on the slot reports.
            slot.Listen(4, selected.Add);
            UICamera.Click(slot.gameObject);
            Assert.Equal(new[] { 4 }, selected);
            slot.Deselect();
            Assert.False(Get<UISprite>(slot, "_selection").gameObject.activeSelf);

            var element = Make<StationRecipeElement>("element");
            // The consume sprite comes from the first consumed item's icon, "wheat", and the
            // quantity from the result's amount, 2.
            element.Set(new[] { Item("Wheat", 3), Item("Wood", 1) }, new[] { Item("Bread", 2) });
            Assert.Equal("wheat", Get<UISprite>(element, "_consume").spriteName);
            Assert.Equal("2", Get<UILabel>(element, "_quantity").text);
        }

        [Fact]
        public void RecipieCellTakesItsScrollViewAndSlotsThenShowsTheRecipe()
        {
            var container = Game();
            // The cell, its scroll view parent and its three resource slots are all created
            // between BeginLoad and EndLoad and injected. After that, the cell's drag script is
            // expected to point at the parent scroll view.
            Engine.BeginLoad();
            var list = Make<UIScrollView>("list");
            var cell = Placeholder.Create<RecipieCell>("cell", list.transform);
            var grid = Get<UIGrid>(cell, "_resourceGrid");
            var slots = new IconAspected[3];
            for (var i = 0; i < slots.Length; i++) slots[i] = Placeholder.Create<IconAspected>("slot" + i, grid.transform);
            container.InjectGameObject(cell.gameObject);
            Engine.EndLoad();
            Assert.Same(list, Get<UIDragScrollView>(cell, "_scroll").scrollView);

            // Two consumed items fill two slots and hide the third. Passing false shows the
            // blocked sprite.
            cell.Set(new StationRecipe { Consume = new[] { Item("Wood", 2), Item("Stone", 1) }, Result = new[] { Item("Plank", 1) } }, false);
            Assert.Equal("plank", Get<UISprite>(cell, "_recipieIcon").spriteName);
            Assert.Equal("Plank", Get<UILabel>(cell, "_recipieLable").text);
            Assert.Equal("stone", Get<UISprite>(slots[1], "_icon").spriteName);
            Assert.False(slots[2].gameObject.activeSelf);
            Assert.True(Get<UISprite>(cell, "_blockedSprite").gameObject.activeSelf);

            // The one-argument Set leaves the blocked sprite hidden, and a single ingredient hides
            // the second slot.
            cell.Set(new StationRecipe { Consume = new[] { Item("Wheat", 3) }, Result = new[] { Item("Bread", 1) } });
            Assert.False(slots[1].gameObject.activeSelf);
            Assert.False(Get<UISprite>(cell, "_blockedSprite").gameObject.activeSelf);
        }

        [Fact]
        public void CraftHeaderInfoAndListFollowClicksCountsAndSelection()
        {
            var container = Game();
            var header = Make<Header>("header");
            var calls = new List<string>();
            header.Listen(() => calls.Add("next"), () => calls.Add("previous"));
            // The previous button fires the second callback given to Listen, and craft fires the
            // third one given to Info.Listen.
            UICamera.Click(Get<RectButton>(header, "_buttonPrevious").gameObject);

            var info = Make<Info>("info");
            var slots = Scenes.Slots<global::Survival.Widgets.Craft.Ingredient>(info, "_ingredients", 3);
            info.Listen(() => calls.Add("plus"), () => calls.Add("minus"), () => calls.Add("craft"));
            UICamera.Click(Get<RectButton>(info, "_craft").gameObject);
            Assert.Equal(new[] { "previous", "craft" }, calls);
            // The weight 1.26 is shown with one decimal, as "1.3".
            info.Count(4, 1.26f);
            Assert.Equal("1.3", Get<UILabel>(info, "_weight").text);
            var hook = Array.Find(container.Resolve<Items>().Recipes, x => x.Uid == "Hook").Ingredients;
            // The Hook recipe comes from the resolved Items, so its counts follow that data. With
            // 3, the second slot reads "3" and the third slot stays hidden.
            info.Ingredients(hook, 3);
            Assert.Equal("3", Get<UILabel>(slots[1], "_count").text);
            Assert.False(slots[2].gameObject.activeSelf);
            // Passing 0 still shows "1" for the first ingredient.
            info.Ingredients(hook, 0);
            Assert.Equal("1", Get<UILabel>(slots[0], "_count").text);

            var list = Make<List>("list");
            var table = Get<UITable>(list, "_container");
            var labels = new UILabel[3];
            for (var i = 0; i < labels.Length; i++) labels[i] = Placeholder.Create<UILabel>("label" + i, table.transform);
            Inspector.Set(list, "_labels", labels);
            var chosen = Get<UILabel>(list, "_selected");
            chosen.transform.SetParent(table.transform, false);
            var clicked = new List<int>();
            list.Listen(clicked.Add);
            // Two names fill two labels, the third label is hidden, and clicking a label reports
            // its index.
            list.Set(new[] { "Tools", "Food" });
            Assert.False(labels[2].gameObject.activeSelf);
            UICamera.Click(labels[1].gameObject);
            Assert.Equal(new[] { 1 }, clicked);

            // Selecting hides the chosen label, shows its text in _selected and places it at that
            // row's height: -100 for index 1 and 0 for index 0.
            list.Select(1);
            Assert.False(labels[1].gameObject.activeSelf);
            Assert.Equal("Food", chosen.text);
            Assert.Equal(-100f, chosen.transform.localPosition.y);
            list.Select(0);
            Assert.True(labels[1].gameObject.activeSelf);
            Assert.Equal(0f, chosen.transform.localPosition.y);
            // Unselect shows every label again and hides both the selected label and its
            // rectangle.
            list.Unselect();
            Assert.True(labels[0].gameObject.activeSelf);
            Assert.False(chosen.gameObject.activeSelf);
            Assert.False(Get<UISprite>(list, "_selectedRect").gameObject.activeSelf);
        }

        [Fact]
        public void ButtonsClickWithSoundOnlyWithAClipAndShowLoading()
        {
            var container = Game();
            // The played list of the AudioPlayer's source records each clip played.
            var played = Get<AudioSource>(UnityEngine.Object.FindObjectOfType<AudioPlayer>(), "_source").Played;
            var button = Make<SimpleButton>("button");
            container.InjectGameObject(button.gameObject);
            var clip = Get<AudioClip>(button, "_onClickSound");
            var clicks = 0;
            var press = new List<bool>();
            button.Listen(() => clicks++, press.Add);
            // One click plays the injected clip once and reports press true then false.
            UICamera.Click(button.gameObject);
            Assert.Equal(new[] { clip }, played);
            Assert.Equal(new[] { true, false }, press);
            // With the clip cleared, the click still counts, but nothing more is played.
            Inspector.Set(button, "_onClickSound", null);
            UICamera.Click(button.gameObject);
            Assert.Equal(2, clicks);
            Assert.Single(played);

            var load = Make<LoadButton>("load");
            // One frame is run before the loading object is expected to be hidden, and
            // IsLoading(true) then shows it.
            Engine.Run(0.05f);
            Assert.False(Get<GameObject>(load, "_loading").activeSelf);
            load.IsLoading(true);
            Assert.True(Get<GameObject>(load, "_loading").activeSelf);

            var plain = Make<RealSimpleButton>("plain");
            plain.Listen(() => clicks++);
            // After Unlisten, a click on the plain button no longer increments the count.
            plain.Unlisten();
            UICamera.Click(plain.gameObject);
            Assert.Equal(2, clicks);

            var tab = Make<IconTab>("tab");
            Inspector.Set(tab, "_colors", Ramp(Color.black, Color.white));
            // Select samples the colour ramp at its white end and Deselect at its black end.
            tab.Select();
            Gray(1f, Get<UISprite>(tab, "_icon").color);
            tab.Deselect();
            Gray(0f, Get<UISprite>(tab, "_icon").color);

            var blink = Make<BlinkButton>("blink");
            // Blink sets the Animator's "Blink" trigger once.
            blink.Blink();
            Assert.Equal(new[] { "Blink" }, blink.GetComponent<Animator>().Triggers);
        }
    }
}
