/*
 * Exercises the game's model classes directly, without building a scene. Each test works on the
 * shared Items catalogue and an inventory StackContainer created from it. xUnit creates a new
 * class instance for every test, so each test starts with an empty inventory. Recipe picks one
 * recipe by uid. Fill writes an item and a quantity straight into a chosen cell of any storage,
 * which lets a test place items at exact indices without going through Put.
 */
using System.Linq;
using Acme.Cloud.DataService;
using Containers;
using Containers.Controllers;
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
    // The rules of the game's models that the scene tests don't reach: crafting, inventory, selection, station, statistics, quests.
    public class ModelRulesTests
    {
        private readonly Items _items = new Items();
        private readonly StackContainer _inventory;

        public ModelRulesTests()
        {
            // The inventory is built in the constructor because it needs _items.
            _inventory = new StackContainer(_items);
        }

        private Recipe Recipe(string uid)
        {
            // Single throws when no recipe or more than one recipe has the uid.
            return _items.Recipes.Single(x => x.Uid == uid);
        }

        private Cell Fill(IStorage storage, int index, string uid, int quantity)
        {
            var cell = storage.Cells[index];
            // Writing Thing and Quantity separately applies none of Put's stacking or
            // first-empty-cell rules.
            cell.Thing = _items.Get(new ThingType(uid));
            cell.Quantity = quantity;
            return cell;
        }

        // Crafting

        [Fact]
        public void CheckNeedsEveryIngredientTimesQuantityAndTheTool()
        {
            // Check requires every ingredient multiplied by the requested quantity, plus the tool.
            // With 4 wood and 1 stone, one spear fails without the axe and passes once it is
            // added. Two spears fail until a second stone arrives, so that stone is what flips the
            // two-spear check.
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
        public void PutStacksOntoTheSameItemElseTakesTheFirstEmptyCell()
        {
            // Wood 3, then Stone, then Wood 2 gives cell 0 Wood 5 and cell 1 Stone, and leaves
            // cell 2 empty. The second Wood stacks instead of taking a new cell.
            _inventory.Put("Wood", 3);
            _inventory.Put("Stone", 1);
            _inventory.Put("Wood", 2);

            Assert.Equal("Wood", _inventory.Cells[0].Thing.Uid);
            Assert.Equal(5, _inventory.Cells[0].Quantity);
            Assert.Equal("Stone", _inventory.Cells[1].Thing.Uid);
            Assert.Null(_inventory.Cells[2].Thing);
            Assert.Equal(5, _inventory.Count(new ThingType("Wood")));

            // Taking all 5 wood empties cell 0. The new Rope then lands there, since cell 0 is the
            // first empty cell, ahead of the stone in cell 1.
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
            // The listener counts notifications. The expected 3 equals all three clicks, including
            // the click on empty cell 1 that selected nothing.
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
        public void ClickStacksOntoTheSameThingAndSwapsWithAnother()
        {
            var selection = new SelectionManager();
            Fill(_inventory, 0, "Wood", 2);
            Fill(_inventory, 1, "Wood", 3);
            Fill(_inventory, 2, "Stone", 1);

            // Selecting cell 0 and clicking cell 1, which holds the same thing, merges 2 + 3 = 5
            // into cell 1 and empties cell 0.
            selection.OnClick(0, _inventory);
            selection.OnClick(1, _inventory);
            Assert.Null(_inventory.Cells[0].Thing);
            Assert.Equal(5, _inventory.Cells[1].Quantity);

            // Selecting the merged cell and then clicking a cell with a different thing swaps the
            // two contents and quantities.
            selection.OnClick(1, _inventory);
            selection.OnClick(2, _inventory);
            Assert.Equal("Stone", _inventory.Cells[1].Thing.Uid);
            Assert.Equal(1, _inventory.Cells[1].Quantity);
            Assert.Equal("Wood", _inventory.Cells[2].Thing.Uid);
            Assert.Equal(5, _inventory.Cells[2].Quantity);
        }

        [Fact]
        public void StationStopsWhenItsInputIsTakenAway()
        {
            var station = new StationManager(_items).Current;
            var wood = Fill(station.StorageInput, 0, "Wood", 2);

            // With 2 wood in the input, Refresh at 1000 starts production. Emptying the cell and
            // refreshing 10 units later must leave the estimate at 0 and nothing in the output.
            station.Refresh(1000);
            wood.Reset();
            station.Refresh(1010);

            Assert.Equal(0, station.Manufacture.Estimaged);
            Assert.Null(station.StorageOutput.Cells[0].Thing);
        }

        // Statistics

        [Fact]
        public void StatisticsKeepBothCountsThroughTheSave()
        {
            // Reset comes before any LocalDataService use, so the stored statistics start empty.
            Engine.Reset();
            var inc = new StatisticsInc();
            var statistics = new global::Statistics.StatisticsManager(new LocalDataService(), inc);
            inc.Fire("player.death");
            // ClearLocal comes between the two deaths. The global count keeps both deaths (2),
            // while the local total keeps only the one after the clear (1).
            statistics.ClearLocal();
            inc.Fire("player.death");

            // A new manager over new storage objects reads both counts back from what was saved.
            var reloaded = new global::Statistics.StatisticsManager(new LocalDataService(), new StatisticsInc());

            Assert.Equal(2, reloaded.GetGlobalEntry("player.death").Count);
            Assert.Equal(1, reloaded.GetLocalEntry("player.death").Total);
        }

        // Quests

        [Fact]
        public void QuestDoneGivesTheRewardsOnlyForAFinishedQuestAndOnce()
        {
            var signals = new QuestSignals(new QuestStart(), new QuestDone());
            var quests = new QuestManager(signals, new QuestsDatabase(), _inventory);

            // Done on a quest that is not finished grants nothing.
            signals.Done.Fire("FirstAxe");
            Assert.Equal(0, _inventory.Count(new ThingType("Rope")));
            quests.Get("FirstAxe").State = QuestState.Finished;
            // Firing Done twice after the quest is marked Finished still ends with 2 rope, so the
            // reward is granted only once.
            signals.Done.Fire("FirstAxe");
            signals.Done.Fire("FirstAxe");

            Assert.Equal(2, _inventory.Count(new ThingType("Rope")));
        }
    }
}
