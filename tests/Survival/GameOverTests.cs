/*
 * Drives the game-over flow of the Game scene: the statistics windows, the respawn window and the
 * reward boxes. Each test starts by seeding the player's save through Game. It then bumps
 * statistics counters with Count and fires a window's signal. Engine time is stepped so tweens and
 * animators settle, and private fields are read through Inspector. Scene loads are only recorded
 * in _loaded, not performed, so a restart is checked by that name and by what the save holds
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Containers.Models;
using Example;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Survival.Widgets;
using Survival.Windows;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Survival
{
    // The game-over windows in the installer-built Game scene, opened by their signals.
    public class GameOverTests
    {
        /// <summary>
        /// Container of the scene the current test built. Every helper below resolves from it, so
        /// Game must run first in each test.
        /// </summary>
        private DiContainer _container;
        /// <summary>
        /// Name of the last scene the game asked to load. It stays null while no load was
        /// requested.
        /// </summary>
        private string _loaded;

        // A fresh Game scene with the player's save: Dublon coins, the death reason and one container of cells.
        private IDataService Game(int dublon, params string[] cells)
        {
            Engine.Reset();
            _container = Scenes.Build("Game").Container;
            // Replaces scene loading with a recorder, so a respawn or restart leaves this scene in
            // place and only sets _loaded.
            Engine.SceneBuilder = name => _loaded = name;
            var data = _container.Resolve<IDataService>();
            var container = new SaveGameManager.ContainerJson();
            foreach (var cell in cells)
            {
                // Each cell is written as a uid and a quantity separated by one space. " 0" gives
                // an empty uid with quantity 0, and a string without a space makes parts[1] throw.
                var parts = cell.Split(' ');
                container.C.Add(new CellData { U = parts[0], Q = int.Parse(parts[1]) });
            }
            // The whole save goes under the Player.Data key that the windows read. The Shark death
            // reason is what shows later as the heading "Eaten by a shark".
            data.SetObject("Player.Data", new SaveGameManager.PlayerJson
            {
                Containers = { container }, Death = "Shark", Dublon = dublon
            });
            return data;
        }

        /// <summary>
        /// Fires the statistics increment signal for the key once per iteration, so a counter grows
        /// by the given count.
        /// </summary>
        private void Count(string key, int times)
        {
            var inc = _container.Resolve<StatisticsInc>();
            for (var i = 0; i < times; i++)
            {
                inc.Fire(key);
            }
        }

        /// <summary>
        /// Opens a window through the controller's signal, then runs five seconds of engine time so
        /// its opening animation has finished before the test reads it.
        /// </summary>
        private void Open<T>() where T : global::Acme.Gui.Interfaces.IWindowManager
        {
            _container.Resolve<WindowsController>().Window<T>().Fire();
            Engine.Run(5f);
        }

        private static string Text(object view, string field)
        {
            return Inspector.Get<UILabel>(view, field).text;
        }

        private bool Shown<T>() where T : Component
        {
            return _container.Resolve<T>().gameObject.activeSelf;
        }

        private static void Tap(object view, string field)
        {
            // Clicks through the UI camera, so the button's own handlers run as they do for a
            // player's tap.
            UICamera.Click(Inspector.Get<Component>(view, field).gameObject);
        }

        /// <summary>
        /// Joins a leaderboard row's position, nickname and score with spaces. An empty nickname
        /// therefore gives two spaces, as in "4  0".
        /// </summary>
        private static string Row(LeaderEntry row)
        {
            return Text(row, "_position") + " " + Text(row, "_nickname") + " " + Text(row, "_score");
        }

        /// <summary>
        /// Reads the save back from the data service, so assertions see what the windows persisted.
        /// </summary>
        private static SaveGameManager.PlayerJson Saved(IDataService data)
        {
            return data.GetObject<SaveGameManager.PlayerJson>("Player.Data");
        }

        [Fact]
        public void StatisticsScoreAndSliceWithYouThenNextClearsAndOpensBoxes()
        {
            Game(0, "Wood 5", "Stone 3");
            foreach (var earlier in new[] { 20, 15, 3 })
            {
                _container.Resolve<Leaderboard>().Load(10, earlier);
            }
            Count("player.gameTime", 1800);
            Count("player.sharkKills", 3);
            Count("resource.collected.all", 5);

            Open<StatisticsManager>();

            var view = _container.Resolve<StatisticsView>();
            Assert.Equal("Eaten by a shark", Text(view, "_heading"));
            // The second child of each element holds its value label. The values come in this
            // order: game time, shark kills (3), then collected resources (5).
            var values = Inspector.Get<UIWidget[]>(view, "_elements").Select(x => x.transform.GetChild(1).GetComponent<UILabel>().text);
            Assert.Equal(new[] { "2", "3", "5" }, values);
            Assert.Equal("10", Text(view, "_score"));
            var rows = Inspector.Get<LeaderEntry[]>(view, "_leadersList");
            // The player ranks among the loaded scores: 20 and 15 stay above YOU with 10. Rows 4
            // and 10 show an empty nickname with score 0.
            Assert.Equal(new[] { "1 Player 20", "2 Player 15", "3 YOU 10", "4  0" }, rows.Take(4).Select(Row));
            Assert.Equal("10  0", Row(rows[9]));
            Assert.Contains("nickname: YOU", Scenes.Describe());

            // After Next, the local shark-kill entry is back to 0 while the total stays 3. A
            // banner shows at the bottom and the boxes window is open.
            Tap(view, "_next");
            Engine.Run(5f);

            var statistics = _container.Resolve<global::Statistics.StatisticsManager>();
            Assert.Equal(0, statistics.GetLocalEntry("player.sharkKills").Total);
            Assert.Equal(3, statistics.Get("player.sharkKills"));
            var banner = _container.Resolve<BannerController>();
            Assert.True(banner.Visible);
            Assert.Equal(BannerPosition.AtBottom, banner.Position);
            Assert.True(Shown<BoxesView>());
        }

        [Fact]
        public void EveryLoadedScoreHigherPutsYouInTheLastRow()
        {
            Game(0);
            // Eleven scores from 101 to 111 all beat the player's 4. Rows 0 to 8 hold 111 down to
            // 103, and the last row, row 9, goes to YOU.
            for (var score = 101; score <= 111; score++)
            {
                _container.Resolve<Leaderboard>().Load(10, score);
            }
            Count("player.sharkKills", 4);

            Open<StatisticsManager>();

            var rows = Inspector.Get<LeaderEntry[]>(_container.Resolve<StatisticsView>(), "_leadersList");
            Assert.Equal("111", Text(rows[0], "_score"));
            Assert.Equal("103", Text(rows[8], "_score"));
            Assert.Equal("YOU", Text(rows[9], "_nickname"));
            Assert.Equal("4", Text(rows[9], "_score"));
        }

        [Fact]
        public void ShortStatisticsShowThreeValuesAndReasonThenNextOpensRespawn()
        {
            Game(0);
            // 1799 game-time ticks show as "1" here, while the 1800 of the first test show as "2"
            // in the full window.
            Count("player.gameTime", 1799);
            Count("player.sharkKills", 2);
            Count("resource.collected.all", 7);

            Open<StatisticsSimpleManager>();

            var view = _container.Resolve<StatisticsSimpleView>();
            Assert.Equal("Eaten by a shark", Text(view, "_heading"));
            Assert.Equal(new[] { "1", "2", "7" }, new[] { Text(view, "_gameTime"), Text(view, "_sharkKills"), Text(view, "_resource") });

            // Next on the short window leads to the respawn window. Unlike the full window, it
            // leaves the local shark-kill entry at 2.
            Tap(view, "_next");
            Engine.Run(2f);

            Assert.True(Shown<RespawnWindowView>());
            Assert.Equal(2, _container.Resolve<global::Statistics.StatisticsManager>().GetLocalEntry("player.sharkKills").Total);
        }

        [Fact]
        public void RespawnForCoinsWhenTheyCoverThePriceElseTheCoinButtonShakes()
        {
            // With 140 coins and three deaths, the respawn price reads 150.
            var data = Game(140);
            Count("player.death", 3);
            Open<RespawnManager>();

            var view = _container.Resolve<RespawnWindowView>();
            Assert.Equal("150", Text(view, "_dublonRespawn"));
            Assert.Equal("140", Text(view, "_dublonPlayer"));
            Assert.True(Inspector.Get<Animator>(view, "_anim").GetBool("Main"));
            Assert.False(Inspector.Get<Animator>(view, "_anim").GetBool("Tutorial"));

            var coins = Inspector.Get<RealSimpleButton>(view, "_respawnByDublon").transform;
            // 140 is short of 150, so the coin button only shakes: no scene load happens and the
            // balance stays 140.
            Tap(view, "_respawnByDublon");
            Assert.True(DG.Tweening.DOTween.IsTweening(coins));
            Engine.Run(1f);
            Assert.Null(_loaded);
            Assert.Equal(140, Saved(data).Dublon);

            // Raises the balance to 175, then reaches the respawn window as a player does, through
            // the short statistics window and its Next button.
            var player = Saved(data);
            player.Dublon = 175;
            data.SetObject("Player.Data", player);
            _container.Resolve<WindowsController>().Window<StatisticsSimpleManager>().Fire();
            Engine.Run(1f);
            Tap(_container.Resolve<StatisticsSimpleView>(), "_next");
            Engine.Run(1f);
            // Now 175 covers 150. Game reloads, 175 - 150 leaves 25 coins, and the save records a
            // coin respawn.
            Tap(view, "_respawnByDublon");
            Engine.Run(0.1f);

            Assert.Equal("Game", _loaded);
            Assert.Equal(25, Saved(data).Dublon);
            Assert.Equal(RespawnType.Dublon, Saved(data).RespawnType);
        }

        [Fact]
        public void VideoRespawnNeedsACompletedAdElseTheVideoButtonShakes()
        {
            var data = Game(0);
            Count("player.death", 2);
            Open<RespawnManager>();
            var view = _container.Resolve<RespawnWindowView>();
            var video = Inspector.Get<RealSimpleButton>(view, "_respawnByVideo").transform;
            var ad = _container.Resolve<PaidAdvertise>();

            // An incomplete ad only shakes the video button; the respawn type stays NewGame and
            // the boxes stay hidden.
            ad.SetNextResult(AdvertiseResult.Incomplete);
            Tap(view, "_respawnByVideo");
            Assert.True(DG.Tweening.DOTween.IsTweening(video));
            Engine.Run(1f);
            Assert.False(Shown<BoxesView>());
            Assert.Equal(RespawnType.NewGame, Saved(data).RespawnType);

            // A completed ad records a video respawn and opens the boxes window in place, without
            // a scene load.
            ad.SetNextResult(AdvertiseResult.Complete);
            Tap(view, "_respawnByVideo");
            Engine.Run(2f);

            Assert.Equal(RespawnType.Video, Saved(data).RespawnType);
            Assert.True(Shown<BoxesView>());
            Assert.Null(_loaded);
        }

        [Fact]
        public void NewGameOnTheFirstDeathSavesClearsTheFlagAndOpensBoxes()
        {
            var data = Game(500);
            // The flag and a Video respawn type are set first, so the test can see New Game
            // overwrite both.
            data.SetBool("SaveGameIs", true);
            var player = Saved(data);
            player.RespawnType = RespawnType.Video;
            data.SetObject("Player.Data", player);
            Count("player.death", 1);
            Open<RespawnManager>();
            var view = _container.Resolve<RespawnWindowView>();
            // With one death the price reads 100, and the animator's Tutorial bool is on.
            Assert.Equal("100", Text(view, "_dublonRespawn"));
            Assert.True(Inspector.Get<Animator>(view, "_anim").GetBool("Tutorial"));

            Tap(view, "_newGame");
            Engine.Run(2f);

            // New Game stores NewGame and keeps the 500 coins. Reading the flag with default true
            // and getting false proves a false value was stored.
            Assert.Equal(RespawnType.NewGame, Saved(data).RespawnType);
            Assert.Equal(500, Saved(data).Dublon);
            Assert.False(data.GetBool("SaveGameIs", true));
            Assert.True(Shown<BoxesView>());
        }

        private List<Box> Boxes()
        {
            // The manager's private list of box components, in its own order.
            return Inspector.Get<List<Box>>(_container.Resolve<BoxesManager>(), "_boxes");
        }

        private static string Item(Box box)
        {
            // A box's item is identified by its sprite name, which the tests compare with
            // lowercased cell uids.
            return Inspector.Get<UISprite>(box, "_item").spriteName;
        }

        [Fact]
        public void AFreeBoxOpensOverFramesAndRestartSavesItsItemAndLoadsGame()
        {
            // Seven cells, one of them a hook. The boxes must show four distinct items, all taken
            // from the six other uids in lowercase.
            var data = Game(0, "Wood 5", "Hook 1", "Stone 3", "Rope 2", "Axe 1", "Spear 1", "Bread 2");
            var player = Saved(data);
            player.RespawnType = RespawnType.Video;
            data.SetObject("Player.Data", player);
            // Restart is hidden and its alpha zeroed, so the test can watch it appear and fade in.
            var restart = Inspector.Get<GameObject>(_container.Resolve<BoxesView>(), "_restart");
            restart.GetComponent<UISprite>().alpha = 0f;
            restart.SetActive(false);
            _container.Resolve<WindowsController>().Window<BoxesManager>().Fire();
            Engine.Run(1f);

            var boxes = Boxes();
            var items = boxes.Select(Item).ToList();
            Assert.Equal(4, items.Distinct().Count());
            Assert.All(items, x => Assert.Contains(x, new[] { "wood", "stone", "rope", "axe", "spear", "bread" }));
            var free = boxes.First(x => !x.Video);

            // The free box switches to its open sprite at once and fades its item in over about
            // two seconds. Restart appears afterwards and reaches full alpha half a second later.
            UICamera.Click(free.gameObject);
            Engine.Run(0.5f);
            Assert.Equal("box_open", Inspector.Get<UISprite>(free, "_box").spriteName);
            Assert.True(Inspector.Get<UISprite>(free, "_item").alpha < 1f);
            Engine.Run(2f);
            Assert.Equal(1f, Inspector.Get<UISprite>(free, "_item").alpha, 3);
            Assert.True(restart.activeSelf);
            Engine.Run(0.5f);
            Assert.Equal(1f, restart.GetComponent<UISprite>().alpha, 3);
            // A second click on the opened box adds nothing: only one saved item is found below.
            UICamera.Click(free.gameObject);

            UICamera.Click(restart);
            Engine.Run(0.1f);

            Assert.Equal("Game", _loaded);
            var saved = Saved(data).SavedItems.Single();
            // The saved thing's uid, lowercased, must match the opened box's sprite.
            Assert.Equal(Item(free), saved.Thing.Uid.ToLower());
        }

        [Fact]
        public void AnInventoryOfHooksOnlyTakesTheSettingsList()
        {
            Game(0, "Hook 1", "Hook 2");
            // With only hooks, opening must finish within ten seconds on a task. The boxes then
            // fall back to the settings list.
            Assert.True(System.Threading.Tasks.Task.Run(() => Open<BoxesManager>()).Wait(10000));
            Assert.All(Boxes().Select(Item), x => Assert.Contains(x, new[] { "wood", "rope", "bread" }));

            // A hook counts toward "more than one": the other cell is offered first.
            Game(0, "Hook 1", "Axe 1");
            Open<BoxesManager>();
            // The axe cell is offered first, labelled with its quantity 1.
            Assert.Equal("axe", Item(Boxes()[0]));
            Assert.Equal("1", Text(Boxes()[0], "_label"));
            Assert.All(Boxes().Skip(1).Select(Item), x => Assert.Contains(x, new[] { "wood", "rope", "bread" }));
        }

        [Fact]
        public void AVideoBoxOpensOnlyAfterASuccessfulRewardedAd()
        {
            Game(0, "Wood 5", "Stone 3", "Rope 2", "Axe 1", "Spear 1");
            Open<BoxesManager>();
            var video = Boxes().First(x => x.Video);
            var ad = _container.Resolve<PaidAdvertise>();

            // The first click runs with no ad result set, the second with Incomplete. After three
            // seconds the box is still closed.
            UICamera.Click(video.gameObject);
            ad.SetNextResult(AdvertiseResult.Incomplete);
            UICamera.Click(video.gameObject);
            Engine.Run(3f);
            Assert.Equal("box_close", Inspector.Get<UISprite>(video, "_box").spriteName);

            // Two ads loading at once: each one that ends resolves its own box.
            var other = Boxes().Last(x => x.Video);
            ad.SetNextResult(AdvertiseResult.Loading);
            UICamera.Click(video.gameObject);
            ad.SetNextResult(AdvertiseResult.Loading);
            UICamera.Click(other.gameObject);
            // The finishes resolve the pending requests in the order they were made. The first box
            // gets Success and opens; the second gets Incomplete and stays closed.
            ad.Finish(AdvertiseResult.Success);
            ad.Finish(AdvertiseResult.Incomplete);
            Engine.Run(3f);
            Assert.Equal("box_open", Inspector.Get<UISprite>(video, "_box").spriteName);
            Assert.Equal("box_close", Inspector.Get<UISprite>(other, "_box").spriteName);
            // Only the successful box adds an item to the manager's save object, and its Icon
            // equals that box's sprite.
            var kept = Inspector.Get<SaveGameManager.PlayerJson>(_container.Resolve<BoxesManager>(), "_playerJson").SavedItems;
            Assert.Equal(Item(video), kept.Single().Item.Icon);
        }

        [Fact]
        public void OneCellLeftTakesTheSettingsListAndANewGameKeepsConversionsAndTheNewbieBonus()
        {
            // Stone 3 plus an empty zero-quantity cell counts as one cell left, so the items come
            // from the settings list.
            var data = Game(0, "Stone 3", " 0");
            var player = Saved(data);
            player.RespawnType = RespawnType.NewGame;
            data.SetObject("Player.Data", player);
            data.SetInt("conversions", 3);
            data.SetString("Builder.Data", "{}");
            Count("Shark.buildDestroy", 4);
            var settings = _container.Resolve<BoxesManager.Settings>();
            // Moves Hook to the front of the settings ingredients, since false sorts before true.
            // The boxes still show only wood, rope or bread.
            settings.Ingredients = settings.Ingredients.OrderBy(x => x.Thing.Uid != "Hook").ToArray();
            Open<BoxesManager>();

            Assert.All(Boxes().Select(Item), x => Assert.Contains(x, new[] { "wood", "rope", "bread" }));

            UICamera.Click(Inspector.Get<GameObject>(_container.Resolve<BoxesView>(), "_restart"));
            Engine.Run(0.1f);

            // After a NewGame respawn, restart does the following: loads Game, empties
            // Builder.Data, keeps conversions at 3, saves Axe and Spear, and clears the
            // containers.
            Assert.Equal("Game", _loaded);
            Assert.Equal("", data.GetString("Builder.Data"));
            Assert.Equal(3, data.GetInt("conversions", 0));
            Assert.Equal(new[] { "Axe", "Spear" }, Saved(data).SavedItems.Select(x => x.Thing.Uid));
            Assert.Empty(Saved(data).Containers);
        }

        [Fact]
        public void RestartAfterACoinRespawnLoadsMapWithoutTheBonusPastFour()
        {
            var data = Game(0, "Wood 5", "Stone 3");
            var player = Saved(data);
            player.RespawnType = RespawnType.Dublon;
            data.SetObject("Player.Data", player);
            data.SetString("Builder.Data", "{}");
            // The same restart after a coin respawn, with this counter at 5. Map loads,
            // Builder.Data stays "{}" and no items are saved.
            Count("Shark.buildDestroy", 5);
            Open<BoxesManager>();

            UICamera.Click(Inspector.Get<GameObject>(_container.Resolve<BoxesView>(), "_restart"));
            Engine.Run(0.1f);

            Assert.Equal("Map", _loaded);
            Assert.Equal("{}", data.GetString("Builder.Data"));
            Assert.Empty(Saved(data).SavedItems);
        }

        [Fact]
        public void NoInternetShowsTheNoticeAndALaterClickHidesIt()
        {
            Game(0, "Wood 5", "Stone 3", "Rope 2", "Axe 1", "Spear 1");
            // Reachability is set before opening, so the view starts without a network.
            Application.internetReachability = NetworkReachability.NotReachable;
            Open<BoxesManager>();
            var notice = Inspector.Get<UIWidget>(_container.Resolve<BoxesView>(), "_noInternet").gameObject;
            var video = Boxes().First(x => x.Video);

            _container.Resolve<PaidAdvertise>().SetNextResult(AdvertiseResult.NetworkUnavailable);
            UICamera.Click(video.gameObject);
            Engine.Run(1f);
            // A NetworkUnavailable ad result shows the no-internet notice.
            Assert.True(notice.activeSelf);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Once the network is back, a click on any box hides the notice at once, without
            // stepping time.
            UICamera.Click(Boxes().First(x => !x.Video).gameObject);
            Assert.False(notice.activeSelf);
        }
    }
}
