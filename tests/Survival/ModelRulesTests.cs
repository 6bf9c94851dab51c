using System.Linq;
using Acme.Cloud.DataService;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Quests;
using Quests.Enums;
using Quests.Signals;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Things;
using Things.Models;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The rules of the game's models: crafting, inventory, selection, station, statistics, quests, save.
    public class ModelRulesTests
    {
        private readonly Items _items = new Items();
        private readonly StackContainer _inventory;

        public ModelRulesTests()
        {
            _inventory = new StackContainer(_items);
        }

        private Recipe Recipe(string uid)
        {
            return _items.Recipes.Single(x => x.Uid == uid);
        }

        private Cell Fill(IStorage storage, int index, string uid, int quantity)
        {
            var cell = storage.Cells[index];
            cell.Thing = _items.Get(new ThingType(uid));
            cell.Quantity = quantity;
            return cell;
        }

        // Crafting

        [Fact]
        public void CheckNeedsEveryIngredientTimesQuantityAndTheTool()
        {
            var queue = new CraftingQueue(_inventory, new ItemCrafted());
            var spear = Recipe("Spear");
            _inventory.Put("Wood", 4);
            _inventory.Put("Stone", 1);

            Assert.False(queue.Check(spear, 1));
            _inventory.Put("Axe", 1);
            Assert.True(queue.Check(spear, 1));
            Assert.False(queue.Check(spear, 2));
            _inventory.Put("Stone", 1);
            Assert.True(queue.Check(spear, 2));
        }

        [Fact]
        public void ApplyTakesTheIngredientsKeepsTheToolAndGivesTheItem()
        {
            var crafted = new ItemCrafted();
            var fired = 0;
            crafted.Listen(() => fired++);
            var queue = new CraftingQueue(_inventory, crafted);
            _inventory.Put("Wood", 5);
            _inventory.Put("Stone", 2);
            _inventory.Put("Axe", 1);

            queue.Apply(Recipe("Spear"), 2);

            Assert.Equal(1, _inventory.Count(new ThingType("Wood")));
            Assert.Equal(0, _inventory.Count(new ThingType("Stone")));
            Assert.Equal(1, _inventory.Count(new ThingType("Axe")));
            Assert.Equal(2, _inventory.Count(new ThingType("Spear")));
            Assert.Equal(1, fired);
        }

        [Fact]
        public void ItemsFillEachRecipeIngredientWithItsItem()
        {
            var ingredient = Recipe("Bread").Ingredients[0];

            Assert.Equal("Wheat", ingredient.Item.Uid);
            Assert.Equal("wheat", ingredient.Item.Icon);
        }

        // Inventory

        [Fact]
        public void PutStacksOntoTheSameItemElseTakesTheFirstEmptyCell()
        {
            _inventory.Put("Wood", 3);
            _inventory.Put("Stone", 1);
            _inventory.Put("Wood", 2);

            Assert.Equal("Wood", _inventory.Cells[0].Thing.Uid);
            Assert.Equal(5, _inventory.Cells[0].Quantity);
            Assert.Equal("Stone", _inventory.Cells[1].Thing.Uid);
            Assert.Null(_inventory.Cells[2].Thing);
            Assert.Equal(5, _inventory.Count(new ThingType("Wood")));

            _inventory.Take(new ThingType("Wood"), 5);
            _inventory.Put("Rope", 1);

            Assert.Equal("Rope", _inventory.Cells[0].Thing.Uid);
            Assert.Equal(1, _inventory.Cells[0].Quantity);
        }

        // Selection

        [Fact]
        public void ClickSelectsAFilledCellAndASecondClickOnItDeselects()
        {
            var selection = new SelectionManager();
            var changes = 0;
            selection.Listen(() => changes++);
            Fill(_inventory, 0, "Wood", 2);

            selection.OnClick(1, _inventory);
            Assert.False(_inventory.Cells[1].Selected);
            selection.OnClick(0, _inventory);
            Assert.True(_inventory.Cells[0].Selected);
            selection.OnClick(0, _inventory);

            Assert.False(_inventory.Cells[0].Selected);
            Assert.Equal("Wood", _inventory.Cells[0].Thing.Uid);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void ClickMovesTheSelectedCellIntoAnEmptyCell()
        {
            var selection = new SelectionManager();
            Fill(_inventory, 0, "Wood", 2);

            selection.OnClick(0, _inventory);
            selection.OnClick(3, _inventory);

            Assert.Null(_inventory.Cells[0].Thing);
            Assert.Equal("Wood", _inventory.Cells[3].Thing.Uid);
            Assert.Equal(2, _inventory.Cells[3].Quantity);
            Assert.False(_inventory.Cells[3].Selected);
        }

        [Fact]
        public void ClickStacksOntoTheSameThingAndSwapsWithAnother()
        {
            var selection = new SelectionManager();
            Fill(_inventory, 0, "Wood", 2);
            Fill(_inventory, 1, "Wood", 3);
            Fill(_inventory, 2, "Stone", 1);

            selection.OnClick(0, _inventory);
            selection.OnClick(1, _inventory);
            Assert.Null(_inventory.Cells[0].Thing);
            Assert.Equal(5, _inventory.Cells[1].Quantity);

            selection.OnClick(1, _inventory);
            selection.OnClick(2, _inventory);
            Assert.Equal("Stone", _inventory.Cells[1].Thing.Uid);
            Assert.Equal(1, _inventory.Cells[1].Quantity);
            Assert.Equal("Wood", _inventory.Cells[2].Thing.Uid);
            Assert.Equal(5, _inventory.Cells[2].Quantity);
        }

        [Fact]
        public void FiltersRefuseASelectionAndATarget()
        {
            var station = new StationManager(_items).Current;
            var selection = new SelectionManager();
            selection.Register(station.StorageOutput);
            selection.Filter((cell, index, storage) => storage.Storage.Uid != station.StorageOutput.Uid);
            selection.PutFilter((cell, index, storage) => storage.Storage.Uid != station.StorageOutput.Uid);
            Fill(station.StorageOutput, 0, "Plank", 1);
            Fill(_inventory, 0, "Wood", 2);

            selection.OnClick(0, station.StorageOutput);
            Assert.False(station.StorageOutput.Cells[0].Selected);

            selection.OnClick(0, _inventory);
            selection.OnClick(1, station.StorageOutput);
            Assert.Null(station.StorageOutput.Cells[1].Thing);
            Assert.Equal(2, _inventory.Cells[0].Quantity);
            Assert.False(_inventory.Cells[0].Selected);
        }

        [Fact]
        public void DragDropsTheDraggedCellIntoAnotherStorage()
        {
            var station = new StationManager(_items).Current;
            var selection = new SelectionManager();
            Fill(_inventory, 4, "Wood", 2);

            selection.OnClick(4, _inventory);
            selection.OnDrag(0, station.StorageInput);

            Assert.Null(_inventory.Cells[4].Thing);
            Assert.Equal("Wood", station.StorageInput.Cells[0].Thing.Uid);
            Assert.Equal(2, station.StorageInput.Cells[0].Quantity);
        }

        // Station

        [Fact]
        public void StationTurnsItsInputIntoTheResultWhenTheTimeHasPassed()
        {
            var station = new StationManager(_items).Current;
            Fill(station.StorageInput, 0, "Wood", 3);

            station.Refresh(1000);
            Assert.Equal(10, station.Manufacture.Estimaged);
            station.Refresh(1006);
            Assert.Equal(4, station.Manufacture.Estimaged);
            Assert.Null(station.StorageOutput.Cells[0].Thing);

            station.Refresh(1010);
            Assert.Equal(0, station.Manufacture.Estimaged);
            Assert.Equal(1, station.StorageInput.Cells[0].Quantity);
            Assert.Equal("Plank", station.StorageOutput.Cells[0].Thing.Uid);
            Assert.Equal(1, station.StorageOutput.Cells[0].Quantity);
        }

        [Fact]
        public void StationStopsWhenItsInputIsTakenAway()
        {
            var station = new StationManager(_items).Current;
            var wood = Fill(station.StorageInput, 0, "Wood", 2);

            station.Refresh(1000);
            wood.Reset();
            station.Refresh(1010);

            Assert.Equal(0, station.Manufacture.Estimaged);
            Assert.Null(station.StorageOutput.Cells[0].Thing);
        }

        // Statistics

        [Fact]
        public void StatisticsCountEachIncrementAndClearOnlyThisLife()
        {
            Engine.Reset();
            var inc = new StatisticsInc();
            var statistics = new global::Statistics.StatisticsManager(new LocalDataService(), inc);

            Assert.Null(statistics.GetGlobalEntry("player.death"));
            Assert.Equal(0, statistics.GetLocalEntry("player.death").Total);
            inc.Fire("player.death");
            inc.Fire("player.death");
            Assert.Equal(2, statistics.Get("player.death"));
            Assert.Equal(2, statistics.GetLocalEntry("player.death").Total);

            statistics.ClearLocal();
            inc.Fire("player.death");
            var reloaded = new global::Statistics.StatisticsManager(new LocalDataService(), new StatisticsInc());

            Assert.Equal(3, reloaded.GetGlobalEntry("player.death").Count);
            Assert.Equal(1, reloaded.GetLocalEntry("player.death").Total);
        }

        // Quests

        [Fact]
        public void QuestStartStartsItAndDoneGivesTheRewardsOnce()
        {
            var signals = new QuestSignals(new QuestStart(), new QuestDone());
            var quests = new QuestManager(signals, new QuestsDatabase(), _inventory);

            signals.Start.Fire("FirstAxe");
            Assert.Equal(QuestState.Started, quests.Get("FirstAxe").State);
            signals.Done.Fire("FirstAxe");
            Assert.Equal(0, _inventory.Count(new ThingType("Rope")));

            quests.Get("FirstAxe").State = QuestState.Finished;
            signals.Done.Fire("FirstAxe");
            signals.Done.Fire("FirstAxe");

            Assert.Equal(QuestState.Closed, quests.Get("FirstAxe").State);
            Assert.Equal(2, _inventory.Count(new ThingType("Rope")));
            Assert.Equal(3, _inventory.Count(new ThingType("Stone")));
        }

        // Save

        [Fact]
        public void PlayerSaveSurvivesAJsonRoundTrip()
        {
            var player = new SaveGameManager.PlayerJson
            {
                RespawnType = RespawnType.Video,
                Death = "Shark",
                Dublon = 120
            };
            var container = new SaveGameManager.ContainerJson();
            container.C.Add(new CellData { U = "Wood", Q = 4 });
            container.C.Add(new CellData { U = string.Empty, Q = 0 });
            player.Containers.Add(container);
            player.SavedItems.Add(new Ingredient { Thing = new ThingType("Hook"), Amount = 1 });

            var loaded = JsonUtility.FromJson<SaveGameManager.PlayerJson>(JsonUtility.ToJson(player));

            Assert.Equal(RespawnType.Video, loaded.RespawnType);
            Assert.Equal("Shark", loaded.Death);
            Assert.Equal(120, loaded.Dublon);
            Assert.Equal("Wood", loaded.Containers[0].C[0].U);
            Assert.Equal(4, loaded.Containers[0].C[0].Q);
            Assert.Equal(string.Empty, loaded.Containers[0].C[1].U);
            Assert.Equal("Hook", loaded.SavedItems[0].Thing.Uid);
            Assert.Equal(1, loaded.SavedItems[0].Amount);
        }
    }
}
