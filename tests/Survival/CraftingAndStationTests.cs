/*
 * Builds the game scene and checks the survival crafting tab, the craft info and recipe panels,
 * machine stations with their timer and video speed-up, station panels, and inventory panels with
 * clicks and drag-and-drop. CraftingLayout holds the shared steps: Game returns the container of a
 * freshly built game scene, Prefab and Panel create objects between BeginLoad and EndLoad, and the
 * other helpers read private fields through Inspector to report what a widget shows. Tests either
 * resolve panels from the container or create them with Panel and inject them. Most checks read
 * texts, sprite names and active flags rather than the models behind them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Ad;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Gui.Controllers;
using Containers;
using Containers.Controllers;
using Example;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.Craft;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Xunit;
using Zenject;
using static Tests.Survival.CraftingLayout;

namespace Tests.Survival
{
    // Cell prefabs as the art would hold them, and what the tests read off the widgets.
    internal static class CraftingLayout
    {
        public static DiContainer Game()
        {
            Engine.Reset();
            return Scenes.Build("Game").Container;
        }

        /// <summary>
        /// Gives the placeholder a UIWidget and registers it with Engine.Asset, so tests can hand
        /// it to panels as a cell prefab.
        /// </summary>
        public static T Prefab<T>() where T : Component
        {
            Engine.BeginLoad();
            var cell = Placeholder.Create<T>(typeof(T).Name);
            cell.gameObject.AddComponent<UIWidget>();
            Engine.Asset(cell.gameObject);
            Engine.EndLoad();
            return cell;
        }

        // The panel's Awake runs after its layout is set, as in a scene.
        public static T Panel<T>(DiContainer container, Action<T> layout = null) where T : Component
        {
            Engine.BeginLoad();
            var panel = Placeholder.Create<T>(typeof(T).Name, Scenes.Root.transform);
            layout?.Invoke(panel);
            Engine.EndLoad();
            // Injection comes after EndLoad, so the panel's Awake has already run by the time its
            // dependencies arrive.
            container.InjectGameObject(panel.gameObject);
            return panel;
        }

        public static T Get<T>(object owner, string field) => Inspector.Get<T>(owner, field);

        public static void Click(Component cell) => UICamera.Click(cell.gameObject);

        public static string Text(object owner, string field) => Inspector.Get<UILabel>(owner, field).text;

        /// <summary>
        /// With no field, the owner itself is checked. A field may hold a GameObject or a
        /// Component, and activeSelf ignores the state of parents.
        /// </summary>
        public static bool Shown(object owner, string field = null)
        {
            var value = field == null ? owner : Inspector.Get<object>(owner, field);
            return (value as GameObject ?? ((Component)value).gameObject).activeSelf;
        }

        /// <summary>
        /// The icon's sprite name and the label text joined by a space and trimmed: a stocked cell
        /// reads "wood 5", an empty one "".
        /// </summary>
        public static string Shows(Component cell) => (Get<UISprite>(cell, "_icon").spriteName + " " + Text(cell, "_label")).Trim();

        /// <summary>
        /// Reads the background only while its icon is active, otherwise "".
        /// </summary>
        public static string Background(Component cell) =>
            Shown(cell, "_backgroungIcon") ? Get<UISprite>(cell, "_backgroungIcon").spriteName + " " + Text(cell, "_backgroundLabel") : "";

        /// <summary>
        /// Inactive children are included, so hidden cells are still returned and can be checked
        /// with Shown.
        /// </summary>
        public static T[] Cells<T>(object holder, string field) where T : Component =>
            Get<Component>(holder, field).GetComponentsInChildren<T>(true);

        public static void Tap(object owner, string field) => UICamera.Click(Get<Component>(owner, field).gameObject);

        /// <summary>
        /// How many things of this type the player's StackContainer holds.
        /// </summary>
        public static int Count(DiContainer container, string uid) => container.Resolve<StackContainer>().Count(new ThingType(uid));
    }

    public class CraftingTabTests
    {
        /// <summary>
        /// Label of a card's ingredient slot, in the form have/need.
        /// </summary>
        private static string Need(CraftItemElement card, int slot) => Text(Get<CraftResource[]>(card, "_resources")[slot], "_label");

        // Axe and Hook swapped in the data: the tab sorts them back by Order.
        private static DiContainer Start(out CraftingPanel panel, out CraftItemElement[] cards, out IconTab[] tabs)
        {
            var container = Game();
            var recipes = container.Resolve<Items>().Recipes;
            var axe = recipes[0];
            recipes[0] = recipes[1];
            recipes[1] = axe;
            panel = container.Resolve<CraftingPanel>();
            // The backpack window opens on the "Crafting" tab; tabs and cards are read only after
            // that.
            container.Resolve<WindowsController>().Window<BackpackManager, string>().Fire("Crafting");
            tabs = Cells<IconTab>(panel, "_tabsContainer");
            cards = Cells<CraftItemElement>(panel, "_recipesContainer");
            return container;
        }

        [Fact]
        public void CraftTakesTheIngredientsGivesTheItemCountsReportsAndRedraws()
        {
            var container = Start(out var panel, out var cards, out var tabs);
            var inventory = container.Resolve<StackContainer>();
            Assert.Equal(new[] { "Tools", "Weapons", "Food", "Building" }, tabs.Select(x => Get<UISprite>(x, "_icon").spriteName));
            Assert.Equal("Tools", Text(panel, "_heading"));
            // Axe comes before Hook even though the swap put Hook first in the list.
            Assert.Equal(new[] { "Axe", "Hook" }, cards.Select(x => Text(x, "_name")));

            // Wood 3, Stone 1 and Rope 1 cover the Axe, which the event shows costs Wood 2, Stone
            // 1 and Rope 1, so one Wood is left.
            inventory.Put("Wood", 3);
            inventory.Put("Stone", 1);
            inventory.Put("Rope", 1);
            Tap(cards[0], "_craft");

            Assert.Equal(1, Count(container, "Axe"));
            Assert.Equal(1, Count(container, "Wood"));
            // The statistics key counts crafts for each item.
            Assert.Equal(1, container.Resolve<global::Statistics.StatisticsManager>().Get("craft.item.Axe"));
            Assert.Equal("game.craft.item {\"type\":\"Tools\",\"item\":\"Axe\",\"quantity\":\"1\",\"ingredients\":{\"Wood\":\"2\",\"Stone\":\"1\",\"Rope\":\"1\"}}",
                container.Resolve<AdSdk>().Events.Last());
            // The card redraws: the first slot shows 1 of 2, the 1 in red (NGUI colour code)
            // because it falls short, then a grey slash and a white 2.
            Assert.Equal("[FF0000]1[BBBBBB]/[FFFFFF] 2", Need(cards[0], 0));
        }

        [Fact]
        public void CraftWithoutEnoughDoesNothingAndATabShowsItsRecipesWithTheFirstTool()
        {
            var container = Start(out var panel, out var cards, out var tabs);
            var inventory = container.Resolve<StackContainer>();
            // Rope is missing, so the craft does nothing: Wood stays at 2 and no craft event is
            // sent.
            inventory.Put("Wood", 2);
            inventory.Put("Stone", 1);

            Tap(cards[0], "_craft");
            Assert.Equal(2, Count(container, "Wood"));
            Assert.DoesNotContain(container.Resolve<AdSdk>().Events, x => x.StartsWith("game.craft.item"));

            // The Weapons tab holds Spear only; the second card stays in place but is hidden.
            Click(tabs[1]);
            Assert.Equal("Spear", Text(cards[0], "_name"));
            Assert.False(Shown(cards[1]));
            // The third slot shows 0 of 1 in red, the Axe the Spear needs.
            Assert.Equal("[FF0000]0[BBBBBB]/[FFFFFF] 1", Need(cards[0], 2));

            // The Spear crafts with an Axe in the inventory and the Axe count stays 1, so the Axe
            // is needed but not used up.
            inventory.Put("Axe", 1);
            Tap(cards[0], "_craft");
            Assert.Equal(1, Count(container, "Spear"));
            Assert.Equal(1, Count(container, "Axe"));

            // The tab container ends up with two children rather than four, so extra tabs are
            // removed, not just hidden.
            panel.SetTabs(new[] { "Tools", "Food" });
            Assert.Equal(2, Get<Transform>(panel, "_tabsContainer").childCount);
        }
    }

    public class CraftInfoAndRecipesTests
    {
        [Fact]
        public void CraftInfoShowsItsStatesAndAnimatesOnlyASuccessfulCraft()
        {
            // Three resource slots are placed before the panel's Awake.
            var info = Panel<CraftInfoPanel>(Game(), x => Scenes.Slots<CraftResource>(x, "_resources", 3));
            var button = Get<CraftButton>(info, "_craftButton");
            var created = Get<UILabel>(info, "_created");

            // SetLevel fills "Level 3", shows the level panel and hides the craft button.
            info.SetLevel(3);
            Assert.Equal("Level 3", Text(info, "_level"));
            Assert.True(Shown(info, "_levelPanel"));
            Assert.False(Shown(button));
            // With 0 points the points label is hidden and the unlock element shown; with 4 the
            // label shows "4".
            info.SetLocked(0);
            Assert.False(Shown(info, "_points"));
            Assert.True(Shown(info, "_unlock"));
            info.SetLocked(4);
            Assert.Equal("4", Text(info, "_points"));
            Assert.True(Shown(info, "_points"));
            // After 0.3 s the craft button is shown with its _active sprite at alpha 0, and the
            // level panel is hidden.
            info.SetCraft(false);
            Engine.Run(0.3f);
            Assert.True(Shown(button));
            Assert.False(Shown(info, "_levelPanel"));
            Assert.Equal(0f, Get<UISprite>(button, "_active").alpha);

            // The first slot reads total over required, 5 and 2, with no red code. The unused
            // third slot's icon is at alpha 0, and the created label reads "+1 Axe".
            info.SetInfo("Axe", "Cuts wood.", "axe", new[] { new CraftInfoPanel.Icon { Sprite = "wood", Require = 2, Total = 5 } });
            var slots = Get<CraftResource[]>(info, "_resources");
            Assert.Equal("5[BBBBBB]/[FFFFFF]2", Text(slots[0], "_label"));
            Assert.Equal(0f, Get<UISprite>(Get<IconAspected>(slots[2], "_icon"), "_icon").alpha);
            Assert.Equal("+1 Axe", created.text);

            var crafted = false;
            // The first delegate is the craft check. While it returns false, a click leaves the
            // created label at alpha 1. Once it returns true, the label drops to 0, fades back to
            // 1 and rises to y = 10 within 2 s, then fades out by the next second.
            info.Listen(() => crafted, () => { });
            Click(button);
            Assert.Equal(1f, created.alpha);
            crafted = true;
            Click(button);
            Assert.Equal(0f, created.alpha);
            Engine.Run(2f);
            Assert.Equal(1f, created.alpha, 3);
            Assert.Equal(10f, created.transform.localPosition.y, 3);
            Engine.Run(1f);
            Assert.Equal(0f, created.alpha, 3);
        }

        [Fact]
        public void RecipesPanelListsSelectsResetsAndCraftingViewAttachesItsPanels()
        {
            var container = Game();
            var panel = Panel<RecipesPanel>(container, x => x.gameObject.AddComponent<UIScrollView>());
            var picked = new List<int>();
            panel.Listen(picked.Add, () => { });
            // Recipes are listed in data order: Axe, Hook, Spear, Bread, Plank.
            panel.SetRecipes(container.Resolve<Items>().Recipes);
            var slots = Cells<RecipeSlot>(panel, "_recipesContainer");

            Assert.Equal(new[] { "Axe", "Hook", "Spear", "Bread", "Plank" }, slots.Select(x => Text(x, "_name")));
            // Of the click on slot 2, the two Select calls and Reset, exactly two report to the
            // listener, both with index 2.
            Click(slots[2]);
            panel.Select(2);
            panel.Select(1);
            Assert.True(Shown(slots[1], "_selection"));
            panel.Deselect();
            Assert.False(Shown(slots[1], "_selection"));
            panel.Reset();
            Assert.Equal(new[] { 2, 2 }, picked);
            // With two recipes, the third slot is hidden rather than removed.
            panel.SetRecipes(container.Resolve<Items>().Recipes.Take(2));
            Assert.False(Shown(slots[2]));

            var view = Placeholder.Create<CraftingView>("CraftingView", Scenes.Root.transform);
            var crafting = container.Resolve<CraftingController>();
            var drag = container.Resolve<DragItem>();
            // AttachRecipes puts the crafting panel under _main and AttachInfo puts the drag item
            // under _secondary; DetachPanel hides the crafting panel.
            view.AttachRecipes(crafting);
            view.AttachInfo(drag);
            Assert.Equal(Get<Transform>(view, "_main"), container.Resolve<CraftingPanel>().transform.parent);
            Assert.Equal(Get<Transform>(view, "_secondary"), drag.transform.parent);
            view.DetachPanel(crafting);
            Assert.False(Shown(container.Resolve<CraftingPanel>()));
        }
    }

    public class MachineStationTests
    {
        private DiContainer _container;
        private MachinePanel _panel;
        private DraggableItemCell[] _cells;

        /// <summary>
        /// Reachability is set before the machine window opens; the offline test then finds the
        /// no-internet notice showing.
        /// </summary>
        private void Start(NetworkReachability internet)
        {
            _container = Game();
            Application.internetReachability = internet;
            _panel = _container.Resolve<MachinePanel>();
            _container.Resolve<WindowsController>().Window<BackpackManager, string>().Fire("Machine");
            Engine.Run(0.1f);
            // The station grid has five cells: the input cells come first, then the two output
            // cells at 3 and 4.
            _cells = Cells<DraggableItemCell>(_panel, "_gridInput");
        }

        [Fact]
        public void StationTakesInputRunsEachSecondSpeedsUpAfterAVideoAndCollects()
        {
            Start(NetworkReachability.ReachableViaLocalAreaNetwork);
            var inventory = _container.Resolve<StackContainer>();
            Assert.Equal(5, _cells.Length);

            inventory.Put("Wood", 5);
            // Selecting inventory cell 0, then clicking station cell 0, moves the whole stack of 5
            // wood into the input.
            _container.Resolve<SelectionManager>().OnClick(0, inventory);
            Click(_cells[0]);
            Assert.Equal("wood 5", Shows(_cells[0]));

            Engine.Run(1f);
            // After one second the timer label "jp" reads 10.
            Assert.Equal("10", Text(_panel, "jp"));

            // A completed video on speed-up sends the boost event. The output stays empty 0.5 s
            // later; by 1.1 s one plank is in cell 3, the wood has gone from 5 to 3, and the timer
            // reads 0.
            _container.Resolve<PaidAdvertise>().SetNextResult(AdvertiseResult.Complete);
            Tap(_panel, "_speedUp");
            Assert.Equal("station.boost {\"name\":\"Machine\"}", _container.Resolve<AdSdk>().Events.Last());
            Engine.Run(0.5f);
            Assert.Equal("", Shows(_cells[3]));
            Engine.Run(0.6f);
            Assert.Equal("plank 1", Shows(_cells[3]));
            Assert.Equal("wood 3", Shows(_cells[0]));
            Assert.Equal("0", Text(_panel, "jp"));
            // An incomplete video sends no second boost event.
            _container.Resolve<PaidAdvertise>().SetNextResult(AdvertiseResult.Incomplete);
            Tap(_panel, "_speedUp");
            Assert.Single(_container.Resolve<AdSdk>().Events, x => x.StartsWith("station.boost"));

            // Tapping _advertise moves the plank into the inventory and empties cell 3.
            Tap(_panel, "_advertise");
            Assert.Equal(1, Count(_container, "Plank"));
            Assert.Equal("", Shows(_cells[3]));
        }

        [Fact]
        public void OutputIsNoTargetCollectStopsAtAGapAndNoSpeedUpOffline()
        {
            Start(NetworkReachability.NotReachable);
            var inventory = _container.Resolve<StackContainer>();
            var selection = _container.Resolve<SelectionManager>();
            var output = _container.Resolve<StationManager>().Current.StorageOutput.Cells;
            // Offline, the notice shows, the video button is hidden, and speed-up sends nothing
            // even with a Complete result queued.
            Assert.True(Shown(_panel, "_noInternet"));
            Assert.False(Shown(_panel, "_videoButton"));
            _container.Resolve<PaidAdvertise>().SetNextResult(AdvertiseResult.Complete);
            Tap(_panel, "_speedUp");
            Assert.DoesNotContain(_container.Resolve<AdSdk>().Events, x => x.StartsWith("station.boost"));

            // Clicking output cell 3 with wood selected places nothing. Wood is placed in input
            // cell 1, and dragging it onto output cell 4 leaves it in cell 1 with output slot 1
            // still empty.
            inventory.Put("Wood", 2);
            selection.OnClick(0, inventory);
            Click(_cells[3]);
            selection.OnClick(0, inventory);
            Click(_cells[1]);
            UICamera.DragDrop(_cells[1].gameObject, _cells[4].gameObject);
            Assert.Equal("wood 2", Shows(_cells[1]));
            Assert.Null(output[1].Thing);

            // A plank put straight into output slot 1, with slot 0 empty. Clicking its cell does
            // not select it, and collecting takes nothing because collection stops at the empty
            // first slot.
            output[1].Thing = _container.Resolve<Items>().Get(new ThingType("Plank"));
            output[1].Quantity = 1;
            Click(_cells[4]);
            Assert.False(output[1].Selected);
            Tap(_panel, "_advertise");
            Assert.Equal(0, Count(_container, "Plank"));
        }
    }

    public class StationPanelsTests
    {
        /// <summary>
        /// Does nothing; it fills both storage callbacks when only the drawn cells matter.
        /// </summary>
        private static readonly Action<int, IStorage> None = (i, s) => { };

        /// <summary>
        /// Hooks the panel to the storage, then returns its input-grid cells, including hidden
        /// ones.
        /// </summary>
        private static DraggableItemCell[] Listen(StationAbstractPanel panel, IStorage storage)
        {
            panel.ContainerListen(None, None, storage);
            return Cells<DraggableItemCell>(panel, "_gridInput");
        }

        [Fact]
        public void StationPanelsShowOutputCellsPerRecipeTheRecipeListAndTheTimer()
        {
            var container = Game();
            var station = container.Resolve<StationManager>().Current;
            var inventory = container.Resolve<StackContainer>();
            var cell = Prefab<DraggableItemCell>().gameObject;

            var fabric = Panel<FabricPanel>(container, x => Inspector.Set(x, "_cellInputPrefab", cell));
            var cells = Listen(fabric, station.StorageOutput);
            // The first recipe gives one output: cell 0 shows a "plank 1" background and cell 1 is
            // hidden. Set(45) writes 45 to the timer; a null recipe hides cell 0.
            fabric.OpenCraftWindow(station.Recipes[0]);
            Assert.Equal("plank 1", Background(cells[0]));
            Assert.False(Shown(cells[1]));
            fabric.Set(45);
            Assert.Equal("45", Text(fabric, "jp"));
            fabric.OpenCraftWindow(null);
            Assert.False(Shown(cells[0]));

            var collector = Panel<CollectorPanel>(container, x => Inspector.Set(x, "_cellInputPrefab", cell));
            cells = Listen(collector, station.StorageOutput);
            // Cell 0 is given a background and cell 1 is hidden first, so the check shows the
            // collector clearing backgrounds and showing every cell.
            cells[0].SetBackground("plank", "1");
            cells[1].gameObject.SetActive(false);
            collector.OpenCraftWindow(station.Recipes[0]);
            Assert.Equal("", Background(cells[0]));
            Assert.True(Shown(cells[1]));

            // The recipe cell prefab gets two resource slots in its grid.
            var recipe = Prefab<RecipieCell>();
            var grid = Get<UIGrid>(recipe, "_resourceGrid").transform;
            Placeholder.Create<IconAspected>("slot0", grid);
            Placeholder.Create<IconAspected>("slot1", grid);
            var panel = Panel<ManufacturePanel>(container, x =>
            {
                Inspector.Set(x, "_cellInputPrefab", cell);
                Inspector.Set(x, "_cellOutputPrefab", cell);
                Inspector.Set(x, "_recieptIcon", recipe.gameObject);
            });
            var chosen = -1;
            Action none = () => { };
            panel.Listen("Machine", inventory, station.Recipes, none, none, none, i => chosen = i, null);
            panel.ContainerListen(None, None, station.StorageInput);
            panel.ContainerListen(None, None, station.StorageOutput);
            inventory.Put("Wood", 2);

            // With 2 wood, Plank is available and Bread (wheat 2, wood 1) is blocked. Clicking the
            // Bread cell reports index 1.
            panel.OpenRecipiesPanel();
            var recipes = Cells<RecipieCell>(panel, "_gridReciepts");
            Assert.Equal(new[] { "Plank", "Bread" }, recipes.Select(x => Text(x, "_recipieLable")));
            Assert.Equal(new[] { false, true }, recipes.Select(x => Shown(x, "_blockedSprite")));
            Click(recipes[1]);
            Assert.Equal(1, chosen);

            // Listening again with Bread alone reuses the cells: the first reads Bread and the
            // second is hidden.
            panel.Listen("Machine", inventory, new[] { station.Recipes[1] }, none, none, none, i => chosen = i, null);
            panel.OpenRecipiesPanel();
            Assert.Equal("Bread", Text(recipes[0], "_recipieLable"));
            Assert.False(Shown(recipes[1]));

            // Opening a recipe closes the recipe list and shows its inputs and its output as
            // backgrounds; the unused third input is hidden.
            panel.OpenCraftWindow(station.Recipes[1]);
            var inputs = Cells<DraggableItemCell>(panel, "_gridInput");
            Assert.False(panel.RecipieWindowOpen);
            Assert.Equal(new[] { "wheat 2", "wood 1" }, inputs.Take(2).Select(Background));
            Assert.False(Shown(inputs[2]));
            Assert.Equal("bread 1", Background(Cells<DraggableItemCell>(panel, "_gridOutput")[0]));
            // 125 s shows as "2:05"; the progress bar takes 0.5 as given.
            panel.Set(125, 0.5f);
            Assert.Equal("2:05", Text(panel, "_timer"));
            Assert.Equal(0.5f, Get<UIProgressBar>(panel, "_progress").value);
        }
    }

    public class InventoryPanelsTests
    {
        // A drag display's grid and the cell prefab's widget, as the art holds them.
        private static void Display(Component panel, params string[] fields)
        {
            foreach (var field in fields)
            {
                var display = Get<Component>(panel, field);
                if (display is DragContainerDisplay)
                {
                    display.gameObject.AddComponent<UIGrid>();
                }

                Get<Component>(display, "_prefab").gameObject.AddComponent<UIWidget>();
            }
        }

        [Fact]
        public void PanelsShowTheirStoragesClicksMoveAndDragsDropAcross()
        {
            var container = Game();
            var inventory = container.Resolve<StackContainer>();
            var selection = container.Resolve<SelectionManager>();
            var drag = container.Resolve<DragItem>();
            // A belt of four slots with an Axe in slot 0, next to 5 wood in the inventory.
            var belt = new Storage("Belt", 4);
            inventory.Put("Wood", 5);
            belt.Put(container.Resolve<Items>().Get(new ThingType("Axe")), 1);

            var panel = Panel<InventoryPanel>(container, x => Display(x, "_inventory", "_belt"));
            panel.SetInventory(inventory);
            panel.SetBelt(belt);
            Action none = () => { };
            // Clicks on either storage go to the selection manager, and a selection change redraws
            // the panel.
            panel.Listen(i => selection.OnClick(i, inventory), i => selection.OnClick(i, belt), none, none, none, selection);
            selection.Listen(panel.Refresh);
            panel.Refresh();
            var cells = Cells<ItemCell>(panel, "_inventory");
            Assert.Equal("axe 1", Shows(Cells<ItemCell>(panel, "_belt")[0]));
            // The first click selects the wood in cell 0; clicking cell 3 moves all 5 there and
            // empties cell 0.
            Click(cells[0]);
            Assert.True(Shown(cells[0], "_select"));
            Click(cells[3]);
            Assert.Equal("", Shows(cells[0]));
            Assert.Equal("wood 5", Shows(cells[3]));

            var drags = Panel<DragInventory>(container, x => Display(x, "_inventory", "_belt"));
            drags.SetInventory(inventory);
            drags.SetBelt(belt);
            Action<int, IStorage> click = selection.OnClick;
            Action<int, IStorage> dropped = selection.OnDrag;
            // Clicks and drops on both storages go to the selection manager.
            drags.Listen(click, dropped, click, dropped, none, none, none, selection, drag);
            selection.Listen(drags.Refresh);
            Engine.Run(0.1f);
            var items = Cells<DraggableItemCell>(drags, "_inventory");
            var belts = Cells<DraggableItemCell>(drags, "_belt");
            // Dropping belt slot 0 on inventory cell 3 swaps them: the axe goes to the inventory
            // and the wood to the belt.
            UICamera.DragDrop(belts[0].gameObject, items[3].gameObject);
            Assert.Equal("axe 1", Shows(items[3]));
            Assert.Equal("wood 5", Shows(belts[0]));
            // Dropping on nothing leaves the axe in place and clears the selection of inventory
            // cell 3.
            UICamera.DragDrop(items[3].gameObject, null);
            Assert.Equal("axe 1", Shows(items[3]));
            Assert.False(inventory.Cells[3].Selected);

            var info = Panel<InventoryInfoPanel>(container, x => Display(x, "_items"));
            // The info panel shows the belt as equipment, now holding the wood; the chest shows
            // the inventory with the axe in cell 3.
            info.SetEquipment(belt);
            info.Refresh();
            Assert.Equal("wood 5", Shows(Cells<DraggableItemCell>(info, "_items")[0]));
            var chest = Panel<ChestPanel>(container, x => Display(x, "_inventory"));
            chest.Set(inventory);
            chest.Refresh();
            Assert.Equal("axe 1", Shows(Cells<DraggableItemCell>(chest, "_inventory")[3]));
        }
    }
}
