/*
 * Checks the start of a game reached through GameSession's path from the main menu. It covers the
 * prefs and savegame file a new game writes, castle selection ringing walls round a castle,
 * enclosure depending on an unbroken ring, cursor dragging, the frame counter across a scene load,
 * and where cannons may go. Tests write LevelController arrays directly, then set fullUpdating or
 * call its ra methods to make the level react.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameStartTests : GameSession
    {
        [Fact]
        public void NewGameLoadsLevelOne()
        {
            StartGame();
            Assert.Equal("LevelNum = 1", Run("prefs LevelNum"));
            Assert.Equal("MaxCannons = 3", Run("prefs MaxCannons"));
            Assert.Equal("GameMode = 0", Run("prefs GameMode"));
            Assert.Equal("castlecount = 2", Run("prefs castlecount"));
            Assert.Equal("castlex1 = 6", Run("prefs castlex1"));
            Assert.Equal("shiptotal1 = 2", Run("prefs shiptotal1"));
            // The savegame file holds the level and the cannon reserve, matching LevelNum 1 and
            // MaxCannons 3.
            Assert.Equal(new[] { "1", "3" }, File.ReadAllLines(Path.Combine(Data, "savegame")));
            Assert.Contains("text=\"Level  1\"", Show("LevelText"));
            Assert.Contains("text=\"Select\"", Show("RightButtonText"));

            // Land tiles are named Map and carry a trigger collider; the level's land is 26 x 26.
            Assert.Equal(5, Level.mapArray[8, 8]);
            Assert.Equal(0, Level.mapArray[7, 8]);
            Assert.Equal(26 * 26, Count("GroundLayer"));
            var tile = GameObject.Find("GroundLayer").transform.GetChild(0);
            Assert.Equal("Map", tile.name);
            Assert.NotNull(tile.GetComponent<BoxCollider2D>());
            Assert.Contains("pos=(6.00, -5.00", Show("castle1"));
        }

        [Fact]
        public void SelectRingsTheChosenCastleWithWallsAndEnclosesIt()
        {
            StartGame();
            // Aim(6, -5) puts the pointer at screen (760, 300), over castle1, which selects it and
            // snaps BuildCursor to the castle.
            Aim(6, -5);
            Assert.Equal("SelectedCastle = 1", Run("prefs SelectedCastle"));
            Assert.Contains("pos=(6.00, -5.00", Show("BuildCursor"));
            Run("click RightButton", "wait 0.1");

            Assert.Equal("GameMode = 1", Run("prefs GameMode"));
            Assert.Contains("text=\"Place cannons\"", Run("wait 2", "show LevelText"));
            Assert.Contains("text=\"Build\"", Show("RightButtonText"));
            // castle1 covers cells 26..27 x 25..26; the ring runs three cells out.
            Assert.Equal(5, Level.wallArray[23, 22]);
            Assert.Equal(5, Level.wallArray[30, 29]);
            Assert.Equal(20, Level.wallArray[24, 23]);
            Assert.Equal(0, Level.wallArray[22, 22]);
            Assert.Contains("active=True", Show("wall_gr20_26x25"));
            Assert.Contains("active=True", Show("wall_gr20_27x26"));
            Assert.Contains("CastleSost=1", Show("castle1"));
            Assert.DoesNotContain("CastleSost", Show("castle0"));
            // 28 is the border of an 8 by 8 ring: 8 + 8 + 6 + 6.
            Assert.Equal(28, Count("WallsLayer"));
        }

        [Fact]
        public void EnclosureNeedsAnUnbrokenRingAndRedrawsItsTiles()
        {
            StartGame();
            Aim(-6, 5);
            Run("click RightButton", "wait 0.1");

            // A ruin in the ring lets the outside in: nothing is enclosed, fill tiles go.
            Level.wallArray[11, 15] = 14;
            // raRedrawWalls shows a ruin object at (11, 15) at once, while wall_11x15 is checked
            // as gone only after the 0.1 s wait.
            Level.raRedrawWalls(11, 15, 2);
            Assert.Contains("active=True", Show("ruin_11x15"));
            Assert.Equal("wall_11x15: not found", Run("wait 0.1", "show wall_11x15"));
            // With fullUpdating set, the wait lets enclosure be recounted: inside cell (14, 15)
            // falls back to 0 and every fill tile is removed.
            Level.fullUpdating = true;
            Run("wait 0.1");
            Assert.Equal(0, Level.wallArray[14, 15]);
            Assert.Equal(0, Count("FillLayer"));
            Assert.DoesNotContain("CastleSost", Show("castle0"));

            // Ruins clear to open ground; a wall closes the ring again.
            Level.raClearRuins();
            Assert.Equal(0, Level.wallArray[11, 15]);
            Level.wallArray[11, 15] = 5;
            Level.fullUpdating = true;
            Run("wait 0.1");
            Assert.Equal(36, Count("FillLayer"));
            Assert.Contains("CastleSost=1", Show("castle0"));
            Level.raClearFillLayer();
            Level.raClearWallsLayer(-1000, -1000);
            Assert.Equal(0, Count("FillLayer") + Count("WallsLayer"));
        }

        [Fact]
        public void TheCursorMovesOnlyWithAHeldDrag()
        {
            StartGame();
            // A drag that runs on into the right half leaves the cursor near the pointer.
            Run("mouse 520 500", "down", "mouse 560 500", "mouse 700 500", "wait 1");
            Assert.InRange(GameObject.Find("GameCursor").transform.position.x, 2, 4);

            // Released under the info board: once it has gone, the pointer alone moves nothing.
            Run("up", "mouse 520 500", "down", "wait 1", "click RightButton", "wait 0.5", "up", "wait 5");
            var at = GameObject.Find("GameCursor").transform.position;
            Run("mouse 400 300", "wait 1");
            // With no button held, the pointer move to (400, 300) must leave the cursor exactly
            // where it was.
            Assert.Equal(at, GameObject.Find("GameCursor").transform.position);
        }

        [Fact]
        public void TheFrameCounterKeepsCountingAfterASceneLoad()
        {
            StartGame();
            // The reference is taken in the Game scene and read nine seconds after MainMenu loads,
            // so a reading of 55..65 shows the same component kept counting.
            var fps = GameObject.Find("FPSDisplay").GetComponent<FPSDisplayScript>();
            Run("click ButtonExit", "wait 9");
            Assert.Equal("MainMenu", Run("scene"));
            Assert.InRange(fps.lastFPS, 55, 65);
        }

        [Fact]
        public void CannonsGoOnlyOnFreeEnclosedGroundAndOnlyFromTheReserve()
        {
            StartGame();
            Aim(-6, 5);
            Run("click RightButton", "wait 4.5");

            // Outside the walls: red, nothing built.
            Aim(-12, 5);
            // The cursor parts cur1a, cur1b and cur1d are judged by colour: red (1, 0, 0) refuses
            // a spot and green (0, 1, 0) accepts it.
            Assert.Contains("color=(1.00, 0.00, 0.00", Show("cur1a"));
            Run("click RightButton");
            Assert.Equal(0, Count("CannonsLayer"));

            // On the castle itself: red.
            Aim(-6, 6);
            Assert.Contains("color=(1.00, 0.00, 0.00", Show("cur1d"));
            Run("click RightButton");
            Assert.Equal(0, Count("CannonsLayer"));

            // Inside: green, built from the reserve.
            Aim(-8, 7);
            Assert.Contains("color=(0.00, 1.00, 0.00", Show("cur1a"));
            Run("click RightButton", "wait 0.1");
            Assert.Equal(1, Count("CannonsLayer"));
            // Each cannon built takes one from MaxCannons, here 3 to 2.
            Assert.Equal("MaxCannons = 2", Run("prefs MaxCannons"));

            // Next to that cannon: red; with the reserve empty nothing more is built.
            Aim(-7, 7);
            Assert.Contains("color=(1.00, 0.00, 0.00", Show("cur1b"));
            // Zeroing MaxCannons empties the reserve, so a click on a free inside spot builds
            // nothing.
            PlayerPrefs.SetInt("MaxCannons", 0);
            Aim(-4, 7);
            Run("click RightButton");
            Assert.Equal(1, Count("CannonsLayer"));
        }
    }
}
