/*
 * Plays the building round through input commands and reads the results from LevelController
 * arrays, layer child counts and shown object text. StartBuilding plays a new game into a
 * one-cannon battle, ends the battle by its clock and waits for the board to go. Each test then
 * aims, turns or places the cursor's piece. OnlyTet5 deactivates cursor children, and Piece only
 * reaches active objects, so together they shrink the piece to one cell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BuildTests : GameSession
    {
        /// <summary>Through a battle cut short by its own clock, to the building round with the board gone.</summary>
        void StartBuilding()
        {
            StartGame();
            StartBattle((-8, 7));
            // Setting roundTime to battleTime puts the battle clock at its end, so within the next
            // 0.1 s the mode has moved on to 3.
            Level.roundTime = Level.battleTime;
            Run("wait 0.1");
            Assert.Equal("GameMode = 3", Run("prefs GameMode"));
            Run("wait 4.5");
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so the list holds just the shown piece
        /// cells; names that find nothing give null and are dropped.
        /// </summary>
        static List<GameObject> Piece() => Enumerable.Range(1, 9).Select(i => GameObject.Find("tet" + i)).Where(t => t != null).ToList();

        static void OnlyTet5()
        {
            var cursor = GameObject.Find("TetrisCursor").transform;
            // Only index 4 of the cursor's first nine children stays active, so Piece then returns
            // one object and a placement covers one cell.
            for (int i = 0; i < 9; i++) cursor.GetChild(i).gameObject.SetActive(i == 4);
        }

        [Fact]
        public void APieceOnFreeLandBecomesWallsAndANewPieceIsDealt()
        {
            StartBuilding();
            Assert.Contains("text=\"Build and repair\"", Show("LevelText"));
            var piece = Piece();
            Assert.NotEmpty(piece);
            Assert.Contains(GameObject.Find("tet5"), piece);

            Aim(5, -1);
            Assert.All(piece, t => Assert.Contains("color=(1.00, 1.00, 1.00", Show(t.name)));
            // The cells are taken before the click, so the checks below cover the cells the placed
            // piece sat on.
            var cells = piece.Select(t => Cell(t.transform.position.x, t.transform.position.y)).ToList();
            int walls = Count("WallsLayer");
            Run("click RightButton", "wait 0.1");
            Assert.All(cells, c => Assert.Equal(5, Level.wallArray[c.col, c.row]));
            Assert.Equal(walls + cells.Count, Count("WallsLayer"));
            Assert.Contains("pos=(5.00, -1.00", Show("TetrisCursor"));
        }

        [Fact]
        public void APieceOverWaterOrWallsIsRedAndBuildsNothing()
        {
            StartBuilding();
            Aim(-16, 0);
            Assert.Contains("color=(1.00, 0.00, 0.00", Show("tet5"));
            Assert.False(Level.canBuild);
            int walls = Count("WallsLayer");
            Run("click RightButton", "wait 0.1");
            Assert.Equal(walls, Count("WallsLayer"));

            // tet5 on the ring's west wall (cell 11, 15).
            Aim(-9, 5);
            Assert.Contains("color=(1.00, 0.00, 0.00", Show("tet5"));
            Assert.False(Level.canBuild);
        }

        [Fact]
        public void TurningKeepsTheCentreOnItsCell()
        {
            StartBuilding();
            Aim(5, -1);
            var centre = GameObject.Find("tet5").transform.position;
            // Each pair is a press and the angle expected after it. SmallButton1 adds 90 (0 to 90
            // to 180) and SmallButton2 takes 90 off (180 to 90 to 0 to 270); eulerAngles reports
            // -90 as 270.
            foreach (var (button, angle) in new[] { ("SmallButton1", 90f), ("SmallButton1", 180f), ("SmallButton2", 90f), ("SmallButton2", 0f), ("SmallButton2", 270f) })
            {
                Run("click " + button, "wait 0.05");
                Assert.Equal(angle, GameObject.Find("tet5").transform.eulerAngles.z);
                Assert.Equal(centre.x, GameObject.Find("tet5").transform.position.x, 3);
                Assert.Equal(centre.y, GameObject.Find("tet5").transform.position.y, 3);
            }
        }

        [Fact]
        public void ClosingARingEnclosesASecondCastle()
        {
            StartBuilding();
            // A ring round castle1 (cells 26..27 x 25..26) but for one gap at (23, 25).
            for (int col = 23; col <= 30; col++)
                for (int row = 22; row <= 29; row++)
                    if ((col == 23 || col == 30 || row == 22 || row == 29) && !(col == 23 && row == 25)) Level.wallArray[col, row] = 5;
            // The loop marks the border of columns 23..30 by rows 22..29, leaving (23, 25) open.
            // With fullUpdating set, the 0.1 s wait lets the level recount enclosure, and with the
            // gap open castle1 stays unenclosed.
            Level.fullUpdating = true;
            Run("wait 0.1");
            Assert.DoesNotContain("CastleSost", Show("castle1"));

            OnlyTet5();
            Aim(3, -5);
            Run("click RightButton", "wait 0.1");
            // The single active cell fills exactly the gap, which turns the inside cell (26, 25)
            // to 20 and encloses castle1.
            Assert.Equal(5, Level.wallArray[23, 25]);
            Assert.Equal(20, Level.wallArray[26, 25]);
            Assert.Contains("CastleSost=1", Show("castle1"));
        }

        [Fact]
        public void TheRoundEndsWithCannonsAgainWhileACastleIsEnclosed()
        {
            StartBuilding();
            var fire = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Fire"));
            fire.transform.parent = GameObject.Find("FireLayer").transform;
            fire.transform.position = new Vector3(5.5f, -1.5f, 4);
            // SmallButton3 ends the round early. The fire placed under FireLayer at (5.5, -1.5)
            // stays, and its fireHealth reads 2 afterwards.
            Run("wait 0.1", "click SmallButton3", "wait 0.1");
            Assert.Equal("GameMode = 1", Run("prefs GameMode"));
            Assert.Equal(2, fire.GetComponent<FireController>().fireHealth);
            Assert.Contains("text=\"Place cannons\"", Run("wait 2", "show LevelText"));
        }

        [Fact]
        public void TheRoundEndsInDefeatWhenTimeRunsOutWithNoCastleEnclosed()
        {
            StartBuilding();
            Level.wallArray[11, 15] = 14;
            // raClearRuins turns the ruin on the ring's west wall to 0, so the ring is still
            // broken when buildTime runs out.
            Level.raClearRuins();
            Run($"wait {Level.buildTime}");
            // Mode 10 is the defeat path: four seconds later Border1 sits at the origin and the
            // game-over text shows.
            Assert.Equal("GameMode = 10", Run("prefs GameMode"));
            Assert.Contains("pos=(0.00, 0.00", Run("wait 4", "show Border1"));
            Assert.Contains("text=\"Game over\"", Show("GameOverText"));
        }
    }
}
