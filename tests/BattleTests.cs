/*
 * Plays battle rounds through GameSession's helpers and checks what comes of them. Each test
 * starts a game, opens a battle with one cannon at each position it passes to StartBattle, and
 * calls HoldShips so the ships stay where the test puts them. Time passes only through Run("wait
 * …"). Destroy takes effect at the end of a frame, so checks on sunk ships or removed objects come
 * after a wait. Results are read from component fields, from Level's static arrays, from player
 * prefs printed by the "prefs" command, and from object state printed by Show or "show".
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests : GameSession
    {
        /// <summary>
        /// Gathers the ships of ShipLayer1 through ShipLayer6 (Range(1, 6) gives 1 to 6) and clears
        /// shipEnabled on each, so none of them moves or shoots until a test turns it back on.
        /// </summary>
        ShipController[] HoldShips()
        {
            var ships = Enumerable.Range(1, 6).SelectMany(t => All<ShipController>("ShipLayer" + t)).ToArray();
            foreach (var s in ships) s.shipEnabled = false;
            return ships;
        }

        [Fact]
        public void BattleBringsShipsAndAimedCannonFireSinksThem()
        {
            StartGame();
            StartBattle((-8, 7));
            Assert.Contains("text=\"Prepare for battle!\"", Show("LevelText"));
            Assert.Contains("text=\"Attack\"", Show("RightButtonText"));
            var ships = HoldShips();
            Assert.Equal(2, ships.Length);
            // Every ship starts on a cell where Level.mapArray holds 0; Cell turns a world x and y
            // into the column and row that index Level's arrays.
            Assert.All(ships, s => Assert.Equal(0, Level.mapArray[Cell(s.transform.position.x, s.transform.position.y).col, Cell(s.transform.position.x, s.transform.position.y).row]));
            Assert.NotNull(GameObject.Find(ships[0].name + "Cannon"));
            Assert.NotNull(GameObject.Find(ships[0].name + "Ball").GetComponent<ShipBallController>());
            Assert.True(All<CannonController>("CannonsLayer")[0].cannonEnabled);

            var ship = ships[0];
            ship.transform.position = new Vector3(-8, 14, 4);
            Aim(-8, 14);                       // releasing on the board fires too
            Run("wait 1.5");
            // One ball takes the ship from 10 to 7, so at 3 a hit the three further shots below
            // take it to 4, then 1, then below zero, and it sinks.
            Assert.Equal(7, ship.shipHealth);
            Assert.Contains("text=\"7/10\"", Show(ship.name + "_UnitText"));
            for (int shot = 0; shot < 3; shot++) Run("click RightButton", "wait 1.5");
            // ship == null goes through Object's overloaded ==, which is true for a destroyed
            // object; Assert.Null would test only the plain reference.
            Assert.True(ship == null);
            // The sunk ship is counted in the deadship1 pref, and only that ship is gone: one is
            // left in ShipLayer1 and the second ship can still be found by name.
            Assert.Equal("deadship1 = 1", Run("prefs deadship1"));
            Assert.Equal(1, Count("ShipLayer1"));
            Assert.NotNull(GameObject.Find(ships[1].name));
        }

        [Fact]
        public void ACannonOutsideTheWallsStaysSilent()
        {
            StartGame();
            StartBattle((-8, 7));
            Level.wallArray[11, 15] = 14;      // a breach before the cannons are started
            Level.raWallsCorrection();
            Level.raNavigateCannons(true);
            var ship = HoldShips()[0];
            ship.transform.position = new Vector3(-8, 14, 4);
            Aim(-8, 14);
            Run("click RightButton", "wait 1.5");
            // With the breach in place the cannon does not fire, so the ship keeps its full 10.
            Assert.Equal(10, ship.shipHealth);
        }

        [Fact]
        public void ShipFireBreaksWallsIntoRuinsAndHurtsCastlesAndCannons()
        {
            StartGame();
            StartBattle((-8, 7));
            var ship = HoldShips()[0];
            ship.transform.position = new Vector3(-6, 15, 4);
            // The ship is enabled only around the ShootShipBall call, so it fires once and then
            // stays put for the 3 seconds the ball needs.
            ship.shipEnabled = true;
            int walls = Count("WallsLayer");
            ship.ShootShipBall();
            ship.shipEnabled = false;
            Run("wait 3");
            Assert.Equal(walls - 1, Count("WallsLayer"));
            // The hit wall leaves WallsLayer, and one ruin appears in WallsLayer2; the ruin's cell
            // in Level.wallArray holds 14.
            Assert.Equal(1, Count("WallsLayer2"));
            var ruin = GameObject.Find("WallsLayer2").transform.GetChild(0).position;
            Assert.Equal(14, Level.wallArray[Cell(ruin.x, ruin.y).col, Cell(ruin.x, ruin.y).row]);

            // With no walls left to aim at, the shots go to the cannons.
            Level.raClearWallsLayer(-1000, -1000);
            Run("wait 0.1");
            var cannon = All<CannonController>("CannonsLayer")[0];
            ship.shipEnabled = true;
            ship.ShootShipBall();
            ship.shipEnabled = false;
            Run("wait 3");
            // One ship ball takes 5 from the cannon.
            Assert.Equal(cannon.maxCannonHealth - 5, cannon.cannonHealth);

            // And with no cannons, to the castles.
            cannon.TakeDamage(100);
            Object.Destroy(GameObject.Find("castle1"));
            // TakeDamage(100) sinks the cannon and castle1 is destroyed; after the 0.1 s wait the
            // cannon's label no longer exists, so the next shot goes to castle0.
            Assert.Equal("cannon1_UnitText: not found", Run("wait 0.1", "show cannon1_UnitText"));
            var castle = GameObject.Find("castle0").GetComponent<CastleController>();
            ship.shipEnabled = true;
            ship.ShootShipBall();
            ship.shipEnabled = false;
            Run("wait 3");
            // castle0 is at 45 after the one ball.
            Assert.Equal(45, castle.health);
        }

        [Fact]
        public void AShipBallOnACannonBesideACastleHurtsBoth()
        {
            StartGame();
            StartBattle((-8, 5));
            var ball = GameObject.Find(HoldShips()[0].name + "Ball").GetComponent<ShipBallController>();
            var cannon = All<CannonController>("CannonsLayer")[0];
            // The cannon aims along its row; the ball lands on its collider, 1.1 from its centre
            // and 0.9 from the castle's.
            GameObject.Find("GameCursor").transform.position = new Vector3(10, 5, 0);
            ball.transform.position = ball.targetPosition = new Vector3(-6.9f, 5, 4);
            // Speed 0 keeps the ball where it was placed; newBall and enabled are set only after a
            // first 0.1 s wait.
            ball.ballSpeed = 0;
            Run("wait 0.1");
            ball.newBall = ball.enabled = true;
            Run("wait 0.1");
            // Both the castle and the cannon lose 5, and the ball is switched off after the hit.
            Assert.Equal(45, GameObject.Find("castle0").GetComponent<CastleController>().health);
            Assert.Equal(cannon.maxCannonHealth - 5, cannon.cannonHealth);
            Assert.False(ball.enabled);
        }

        [Fact]
        public void TroopShipsParkAtTheShoreFireShipsBurnLandAndHealersMend()
        {
            StartGame();
            foreach (int t in new[] { 3, 4, 5 })
            {
                // Setting shipborn and shiptotal to 1 for types 3, 4 and 5 before the battle gives
                // one ship each in ShipLayer3, ShipLayer4 and ShipLayer5.
                PlayerPrefs.SetInt("shipborn" + t, 1);
                PlayerPrefs.SetInt("shiptotal" + t, 1);
            }
            StartBattle((-8, 7));
            HoldShips();
            var troops = All<ShipController>("ShipLayer3")[0];
            var fire = All<ShipController>("ShipLayer4")[0];
            var healer = All<ShipController>("ShipLayer5")[0];
            var hurt = All<ShipController>("ShipLayer1")[0];
            troops.transform.position = new Vector3(0, -13.5f, 4);
            troops.transform.eulerAngles = Vector3.zero;
            fire.transform.position = new Vector3(-6, 15, 4);
            healer.transform.position = new Vector3(10, 15, 4);
            hurt.transform.position = new Vector3(11, 16, 4);
            // The ShipLayer1 ship drops from 10 to 4; placed beside the healer at (10, 15), it is
            // back at 5 or 6 after the 4.5 s wait.
            hurt.TakeDamage(6);
            troops.shipEnabled = fire.shipEnabled = true;
            // Both ships run for one short wait before the fire ship shoots, and the fire ship is
            // then stopped so it fires only once.
            Run("wait 0.02");
            fire.ShootShipBall();
            fire.shipEnabled = false;
            Run("wait 4.5");

            // The troop ship parks with its y still at -13.5.
            Assert.True(troops.parking);
            Assert.Equal(new Vector3(0, -13.5f, 4).y, troops.transform.position.y);
            // The fire ship's single ball leaves one FireLayer object and one ruin.
            Assert.Equal(1, Count("FireLayer"));
            Assert.Equal(1, Count("WallsLayer2"));
            Assert.InRange(hurt.shipHealth, 5, 6);

            // The heal zone is no landing ground: a shot at the healer still hurts it.
            Aim(10, 15);
            Run("wait 5");
            Assert.True(healer.shipHealth < healer.shipMaxHealth);
        }

        [Fact]
        public void SkillsNeedAnItemAndEachUsesOne()
        {
            StartGame();
            StartBattle((-8, 7), (-4, 7));
            var ships = HoldShips();
            var cannons = All<CannonController>("CannonsLayer");
            cannons[0].TakeDamage(5);
            cannons[1].TakeDamage(10);

            // With no Skill items the three buttons do nothing: cannons[1] stays at 10 and no ship
            // freezes.
            Run("click SmallButton1", "click SmallButton2", "click SmallButton3");
            Assert.Equal(10, cannons[1].cannonHealth);
            Assert.All(ships, s => Assert.False(s.freezing));

            PlayerPrefs.SetInt("Skill1", 1);
            // With one Skill1 item, cannons[1] goes from 10 to 20 while cannons[0] stays at 15,
            // and the Skill1 pref drops to 0.
            Run("click SmallButton1");
            Assert.Equal(20, cannons[1].cannonHealth);
            Assert.Equal(15, cannons[0].cannonHealth);
            Assert.Equal("Skill1 = 0", Run("prefs Skill1"));

            PlayerPrefs.SetInt("Skill2", 1);
            // Skill2 takes cannons[0] from 15 to 20.
            Run("click SmallButton2");
            Assert.Equal(20, cannons[0].cannonHealth);

            foreach (var s in ships) s.shipEnabled = true;
            PlayerPrefs.SetInt("Skill3", 1);
            // Skill3 stops the ships within a second, and 4.5 s later they are enabled again.
            Run("click SmallButton3", "wait 1");
            Assert.All(ships, s => Assert.False(s.shipEnabled));
            Assert.Equal("Skill3 = 0", Run("prefs Skill3"));
            Run("wait 4.5");
            Assert.All(ships, s => Assert.True(s.shipEnabled));
        }

        [Fact]
        public void TheBattleEndsAfterItsTimeAndTheBuildingStarts()
        {
            StartGame();
            StartBattle((-8, 7));
            // Half a second past battleTime the round is over: GameMode becomes 3, the ships and
            // the cannon are stopped, and 2 s later the build-round text shows.
            Run($"wait {Level.battleTime + 0.5f}");
            Assert.Equal("GameMode = 3", Run("prefs GameMode"));
            Assert.All(All<ShipController>("ShipLayer1"), s => Assert.False(s.shipEnabled));
            Assert.False(All<CannonController>("CannonsLayer")[0].cannonEnabled);
            Assert.Contains("text=\"Build and repair\"", Run("wait 2", "show LevelText"));
        }

        [Fact]
        public void SinkingEveryShipWinsTheLevel()
        {
            StartGame();
            StartBattle((-8, 7));
            foreach (var s in HoldShips()) s.TakeDamage(100);
            // Victory sets GameMode to 20 at once and to 21 after 2 s, and Border3 is at (0, 0) 4
            // s after that.
            Run("wait 0.1");
            Assert.True(Level.gameVictory);
            Assert.Equal("GameMode = 20", Run("prefs GameMode"));
            Run("wait 2");
            Assert.Equal("GameMode = 21", Run("prefs GameMode"));
            Assert.Contains("text=\"Victory!\"", Show("VictoryText1"));
            Assert.Contains("text=\"Next\"", Show("RightButtonText"));
            Assert.Contains("pos=(0.00, 0.00", Run("wait 4", "show Border3"));
        }

        [Fact]
        public void TheLastShipSunkAfterTheBattleTimeStillWins()
        {
            StartGame();
            StartBattle((-8, 7));
            var ships = HoldShips();
            ships[0].TakeDamage(100);
            // Setting roundTime to battleTime uses up the battle time, so after the wait GameMode
            // is 3 even though one ship is still afloat.
            Level.roundTime = Level.battleTime;
            Run("wait 0.1");
            Assert.Equal("GameMode = 3", Run("prefs GameMode"));
            Run("wait 2");                     // the info panel is up for the build round
            ships[1].TakeDamage(100);          // a ball still in flight when the time ran out
            // Sinking the last ship during the build round still ends in victory, with GameMode
            // 21, after 8 s.
            Run("wait 8");
            Assert.True(Level.gameVictory);
            Assert.Equal("GameMode = 21", Run("prefs GameMode"));
            Assert.Contains("text=\"Victory!\"", Show("VictoryText1"));
            Assert.Contains("pos=(0.00, 0.00", Run("show Border3"));
        }

        [Fact]
        public void TwoBallsHittingOneShipInOneFrameSinkOneShip()
        {
            StartGame();
            StartBattle((-8, 7), (-4, 7));
            var ship = HoldShips()[0];
            ship.transform.position = new Vector3(-6, 14, 4);
            // At 3 health one ball is enough; the pref shows the ship counted once even though two
            // balls hit it in the same frame.
            ship.shipHealth = 3;
            Aim(-6, 14);                       // both cannons fire; their balls fly the same distance
            Run("wait 1.5");
            Assert.True(ship == null);
            Assert.Equal("deadship1 = 1", Run("prefs deadship1"));
        }

        [Fact]
        public void TwoWallRedrawsInOneFrameLeaveOneTileACell()
        {
            StartGame();
            StartBattle((-8, 7));
            HoldShips();
            int walls = Count("WallsLayer");
            Level.wallArray[11, 15] = 14;      // two ship balls landing side by side
            // Two redraws of neighbouring cells in one frame must not each leave a ruin: the wall
            // count drops by one and WallsLayer2 holds a single tile.
            Level.raRedrawWalls(11, 15, 2);
            Level.raRedrawWalls(11, 16, 2);
            Run("wait 0.1");
            Assert.Equal(walls - 1, Count("WallsLayer"));
            Assert.Equal(1, Count("WallsLayer2"));
        }

        [Fact]
        public void LosingEveryCastleEndsTheGame()
        {
            StartGame();
            StartBattle((-8, 7));
            // TakeDamage(50) on every castle sets GameMode to 10 and stops the ships; 2 s later
            // the game-over text and a Restart button showing 0 are up, and castle0 reports
            // CastleSost=2.
            foreach (var castle in All<CastleController>("CastlesLayer")) castle.TakeDamage(50);
            Run("wait 0.1");
            Assert.Equal("GameMode = 10", Run("prefs GameMode"));
            Assert.All(All<ShipController>("ShipLayer1"), s => Assert.False(s.shipEnabled));
            Run("wait 2");
            Assert.Contains("text=\"Game over\"", Show("GameOverText"));
            Assert.Contains("text=\"Restart\\n0\"", Show("RightButtonText"));
            Assert.Contains("CastleSost=2", Show("castle0"));
        }
    }
}
