/*
 * Drives the game past a win or a defeat by running text commands against a player, then checks
 * PlayerPrefs, shown widget text and the save file. Each test reaches the end of a battle through
 * WinLevel or StartBattle and clicks RightButton to move on one screen at a time, with a short
 * wait after each click before the new mode is read. The GameMode values checked are 21 on the
 * victory board, 5 on results, 4 at the market and 0 when a level starts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ResultsTests : GameSession
    {
        /// <summary>
        /// Deals 100 damage to every ship on the layers ShipLayer1 to ShipLayer6, and WinLevel
        /// waits on the sinking that follows.
        /// </summary>
        static void SinkAllShips()
        {
            foreach (int t in Enumerable.Range(1, 6))
                foreach (var s in All<ShipController>("ShipLayer" + t)) s.TakeDamage(100);
        }

        /// <summary>Level won with one cannon standing, the victory board up.</summary>
        void WinLevel()
        {
            StartGame();
            StartBattle((-8, 7));
            SinkAllShips();
            // Four seconds is enough for the victory board to come up, and GameMode 21 is how the
            // other tests recognise it.
            Run("wait 4");
            Assert.Equal("GameMode = 21", Run("prefs GameMode"));
        }

        [Fact]
        public void ResultsScoreShipsCastlesAndWallsIntoMoney()
        {
            WinLevel();
            Run("click RightButton", "wait 0.1");
            Assert.Equal("GameMode = 5", Run("prefs GameMode"));
            Assert.Equal("livecastle = 2", Run("prefs livecastle"));
            Assert.Equal("deadcastle = 0", Run("prefs deadcastle"));
            Assert.Equal("TotalResult = 208", Run("prefs TotalResult"));   // 2 ships x 15, 2 castles x 75, 28 walls
            // The 508 is the 208 earned plus 300 already held.
            Assert.Equal("Money = 508", Run("prefs Money"));
            Run("wait 6");
            // Each row shows the value, then the count in brackets: 30 (2) is 2 ships at 15 each.
            Assert.Contains("text=\"30 (2)\"", Show("Result1"));
            Assert.Contains("text=\"150 (2)\"", Show("Result7"));
            Assert.Contains("text=\"28 (28)\"", Show("Result9"));
            Assert.Contains("text=\"208\"", Show("TotalText"));
            Assert.Contains("text=\"Ok\"", Show("RightButtonText"));
        }

        [Fact]
        public void TheMarketSellsWhatTheMoneyCoversAndCoinsStayUnpaid()
        {
            WinLevel();
            Run("click RightButton", "wait 0.1", "click RightButton", "wait 4");
            Assert.Equal("GameMode = 4", Run("prefs GameMode"));
            Assert.Contains("text=\"Market\"", Show("MarketText1"));

            // Cannon: (reserve 2 + 1 standing + 1) x 100.
            Run("click Product0", "click ButtonBuy");
            // Paying 400 from 508 leaves 108. The second buy is refused, so MaxCannons stays 3.
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));
            Assert.Equal("Money = 108", Run("prefs Money"));
            Run("click ButtonBuy");
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));

            // Cannon strength: every cannon to the new maximum.
            Run("click Product1", "click ButtonBuy");
            var cannon = All<CannonController>("CannonsLayer")[0];
            Assert.Equal(22, cannon.maxCannonHealth);
            Assert.Equal(22, cannon.cannonHealth);
            // The strength upgrade cost 100, so 108 - 100 = 8, and both the current and the
            // maximum health now read 22.
            Assert.Equal("Money = 8", Run("prefs Money"));

            // Clicking for coins adds nothing until StoreStandIn.Approve confirms the purchase,
            // which adds 5000 and takes 8 to 5008.
            Run("click ButtonCoins");
            Assert.Equal("Money = 8", Run("prefs Money"));
            StoreStandIn.Approve("coins");
            Assert.Equal("Money = 5008", Run("prefs Money"));
            // Buying Product10 grants one restart, read back as Restart = 1.
            Run("click Product10", "click ButtonBuy");
            Assert.Equal("Restart = 1", Run("prefs Restart"));
        }

        [Fact]
        public void StartPlaysTheNextLevelInTheSameSceneAndContinueResumesIt()
        {
            WinLevel();
            // The clicks go to results, then the market, buy Product1, and RightButton then starts
            // level 2.
            Run("click RightButton", "wait 0.1", "click RightButton", "wait 4", "click Product1", "click ButtonBuy", "click RightButton", "wait 0.1");
            Assert.Equal("LevelNum = 2", Run("prefs LevelNum"));
            Assert.Equal("GameMode = 0", Run("prefs GameMode"));
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));
            Assert.Equal(0, Count("CannonsLayer"));
            // The save file's two lines match the LevelNum and MaxCannons checked above.
            Assert.Equal(new[] { "2", "3" }, File.ReadAllLines(Path.Combine(Data, "savegame")));
            Assert.Contains("text=\"Level  2\"", Show("LevelText"));

            // The market's upgrades stay with the scene: a new cannon is stronger.
            Run("wait 7.5");
            Aim(-6, 5);
            Run("click RightButton", "wait 4.5");
            Aim(-8, 7);
            Run("click RightButton", "wait 0.1");
            Assert.Equal(22, All<CannonController>("CannonsLayer")[0].maxCannonHealth);

            // ButtonExit goes to MainMenu, and Button2 there reloads Game with the saved level and
            // cannon count.
            Run("click ButtonExit", "wait 0.1");
            Assert.Equal("MainMenu", Run("scene"));
            Run("wait 0.1", "click Button2", "wait 3");
            Assert.Equal("Game", Run("scene"));
            Assert.Equal("LevelNum = 2", Run("prefs LevelNum"));
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));
        }

        [Fact]
        public void ARestartReplaysTheLevelAndWithoutOneTheDefeatEndsAtTheMenu()
        {
            StartGame();
            StartBattle((-8, 7));
            // Setting Restart directly lets the defeat offer a replay, and 50 damage to each
            // castle brings that defeat.
            PlayerPrefs.SetInt("Restart", 1);
            foreach (var castle in All<CastleController>("CastlesLayer")) castle.TakeDamage(50);
            Run("wait 2");
            Assert.Contains("text=\"Restart\\n1\"", Show("RightButtonText"));
            Run("click RightButton", "wait 0.1");
            Assert.Equal("GameMode = 0", Run("prefs GameMode"));
            Assert.Equal("Restart = 0", Run("prefs Restart"));
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));
            Assert.Equal(0, Count("CannonsLayer"));
            // The replay uses up the restart: Restart drops from 1 to 0, the cannons are cleared
            // and each castle reads 50 health.
            Assert.All(All<CastleController>("CastlesLayer"), c => Assert.Equal(50, c.health));

            // Without a restart the second defeat scores 0 with both castles dead, and RightButton
            // returns to MainMenu and deletes the save file.
            Run("wait 7.5");
            StartBattle((-8, 7));
            foreach (var castle in All<CastleController>("CastlesLayer")) castle.TakeDamage(50);
            Run("wait 2", "click RightButton", "wait 0.1");
            Assert.Equal("GameMode = 5", Run("prefs GameMode"));
            Assert.Equal("deadcastle = 2", Run("prefs deadcastle"));
            Assert.Equal("TotalResult = 0", Run("prefs TotalResult"));
            Run("click RightButton", "wait 0.1");
            Assert.Equal("MainMenu", Run("scene"));
            Assert.False(File.Exists(Path.Combine(Data, "savegame")));
        }

        [Fact]
        public void TheLastLevelCongratulatesAndStartReturnsToTheMenu()
        {
            // Writes a save holding 17 and 3, in the two-line form the next-level test reads back,
            // before MainMenu loads, and Button2 resumes it.
            File.WriteAllText(Path.Combine(Data, "savegame"), "17\n3\n");
            Start("MainMenu");
            Run("wait 0.1", "click Button2", "wait 3", "wait 7.5");
            Assert.Equal("castlecount = 4", Run("prefs castlecount"));
            // Each layer's shiptotal is set to its shipborn count before the battle, so sinking
            // the ships present brings up the victory board checked below.
            foreach (int t in Enumerable.Range(1, 6)) PlayerPrefs.SetInt("shiptotal" + t, PlayerPrefs.GetInt("shipborn" + t));
            StartBattle((-8, 7));
            SinkAllShips();
            Run("wait 4");
            Assert.Contains("text=\"Congratulations!\"", Show("VictoryText1"));
            // Three RightButton clicks, each followed by a short wait, lead from the
            // congratulations to MainMenu.
            Run("click RightButton", "wait 0.1", "click RightButton", "wait 0.1", "click RightButton", "wait 0.1");
            Assert.Equal("MainMenu", Run("scene"));
        }
    }
}
