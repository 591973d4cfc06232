/*
 * Drives the level editor and map editor scenes through input commands. It checks painted tiles,
 * castles and shoreline by layer child counts, shown transforms and the files written under
 * UserMaps. Saved maps are read line by line: the first 1600 lines are map cells, and ship
 * settings and castle lines follow. A load into a cleared or already loaded scene must rebuild the
 * same objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EditorTests : Session
    {
        /// <summary>
        /// Reads the child count of whatever Host.FindAny returns for the name. The class derives
        /// from Session rather than GameSession, so it carries its own helper.
        /// </summary>
        static int Count(string name) => Host.FindAny(name).transform.childCount;

        [Fact]
        public void EditorPaintsPlacesACastleOnceAndSavesAndLoadsTheMap()
        {
            Start("Editor");
            Run("wait 0.1", "set BrushSizeSlider 3", "click RightButton", "wait 0.1");
            // Brush size 3 paints 25 ground tiles around the starting cursor, among them
            // gr05_19x18 at (-1.5, 2.5).
            Assert.Equal(25, Count("GroundLayer"));
            Assert.Contains("pos=(-1.50, 2.50", Show("gr05_19x18"));

            // The stick moves the cursor 3 units right; the castle preview sits on the whole-number point.
            Run("click ButtonCastle", "drag Joystick 140 120");
            Assert.Contains("pos=(3.50, 0.50", Show("BuildCursor"));
            Assert.Contains("pos=(4.00, 1.00", Show("cas"));
            // The second click falls on the castle already placed there, so CastlesLayer still
            // holds one.
            Run("click RightButton", "click RightButton", "wait 0.1");
            Assert.Equal(1, Count("CastlesLayer"));

            Run("set LevelName island", "set ShipsLevel1Born 2", "set ShipsLevel1Total 5", "click ButtonSave");
            var saved = File.ReadAllLines(Path.Combine(Data, "UserMaps", "island"));
            Assert.Equal(1600 + 12 + 1 + 3, saved.Length);
            Assert.Equal(25, saved.Take(1600).Count(l => l == "5"));
            Assert.Equal(new[] { "2", "5", "1", "4", "1", "8" }, new[] { saved[1600], saved[1606], saved[1612], saved[1613], saved[1614], saved[1615] });

            // ShipsLevel1Total is zeroed after New, so the 5 shown after Load can only come from
            // the file.
            Run("click ButtonNew", "set ShipsLevel1Total 0", "wait 0.1");
            Assert.Equal(0, Count("GroundLayer") + Count("CastlesLayer"));
            Run("click ButtonLoad", "wait 0.1");
            Assert.Equal(25, Count("GroundLayer"));
            // The loaded castle is named after the cursor point (3.5, 0.5) but stands on (4, 1),
            // like the preview.
            Assert.Contains("pos=(4.00, 1.00", Show("castle_3.5x0.5"));
            Assert.Contains("text=\"5\"", Show("ShipsLevel1Total"));
            // A click on the loaded castle's spot finds it and adds nothing.
            Run("click RightButton", "wait 0.1");
            Assert.Equal(1, Count("CastlesLayer"));

            // Erasing with a single-cell brush takes one tile away.
            Run("set BrushSizeSlider 1", "click ButtonErase", "drag Joystick 100 120", "click RightButton", "wait 0.1");
            Assert.Equal(24, Count("GroundLayer"));
        }

        [Fact]
        public void EditorListsSavedMapsAndGoesOnAfterAFailedSave()
        {
            Start("Editor");
            Run("click ButtonFiles", "set LevelName bay", "click ButtonSave", "set LevelName cove", "click ButtonSave", "click ButtonFiles");
            // The names are sorted before comparing, so the list's own order is not part of the
            // test.
            Assert.Equal(new[] { "bay", "cove" }, Host.FindAny("LevelFileList").transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text).OrderBy(n => n));

            // A save with no name throws in its handler: logged, and the editor goes on.
            Run("set LevelName", "click ButtonSave");
            Assert.Contains("Exception", Errors.ToString());
            // Clearing the captured error text leaves it holding only what later steps log.
            Errors.GetStringBuilder().Clear();
            Run("click ButtonFiles", "wait 0.1");
            Assert.Equal(2, Count("LevelFileList"));
        }

        [Fact]
        public void EditorPanelsAndMenu()
        {
            Start("Editor");
            Run("wait 0.1", "click Tab3");
            Assert.Contains("pos=(400.00, 0.00", Show("WoodWindowRight3"));
            Assert.Contains("pos=(640.00, 0.00", Show("WoodWindowRight1"));
            Assert.Equal("MainMenu", Run("click ButtonMenu", "wait 0.1", "scene"));
        }

        [Fact]
        public void MapEditorDrawsTheShorelineAroundPaintedLand()
        {
            Start("MapEditor");
            Run("wait 0.1", "set BrushSizeSlider 1", "down 1", "up 1", "wait 0.1");
            // One press with brush 1 gives 9 land objects on Map and 16 shoreline pieces on
            // Layer0. Names hold a gr kind and a point, yet gr06_1.5x-0.5 shows at (2.5, -0.5).
            Assert.Equal(9, GameObject.Find("Map").transform.Cast<Transform>().Count(t => t.name.StartsWith("mapObject_")));
            var shore = GameObject.Find("Layer0").transform.Cast<Transform>().Select(t => t.name).ToList();
            Assert.Equal(16, shore.Count);
            Assert.Contains("mapObject_gr02_0.5x1.5", shore);    // straight edge above the top row
            Assert.Contains("mapObject_gr01_-1.5x2.5", shore);   // outer corner, top left
            Assert.Contains("pos=(2.50, -0.50", Show("mapObject_gr06_1.5x-0.5"));

            // Painting water over the middle leaves a lake with inner corners.
            Run("click ButtonMode0", "down 1", "up 1", "wait 0.1");
            // Only the middle object goes, so 9 become 8, and Layer1 takes one child.
            Assert.Equal(8, GameObject.Find("Map").transform.Cast<Transform>().Count(t => t.name.StartsWith("mapObject_")));
            Assert.Equal(1, GameObject.Find("Layer1").transform.childCount);
        }

        [Fact]
        public void MapEditorLoadsOverAPaintedMapWithTheShorelineOfARedraw()
        {
            Start("MapEditor");
            Run("wait 0.1", "set BrushSizeSlider 4", "down 1", "up 1", "mouse 800 300", "down 2", "wait 0.05", "up 2", "set BrushSizeSlider 2", "down 1", "up 1", "wait 0.1");
            // The first Load after Save gives the baseline shoreline count. A second Load over the
            // loaded map and a ReMap redraw must each give the same count, so neither stacks
            // shoreline pieces.
            Run("click Tab2", "set MapFileName bay", "click ButtonSave", "click ButtonLoad", "wait 0.1");
            int shore = Count("Layer0") + Count("Layer1");
            Run("click ButtonLoad", "wait 0.1");
            Assert.Equal(shore, Count("Layer0") + Count("Layer1"));
            Run("click Tab1", "click ButtonReMap", "wait 0.1");
            Assert.Equal(shore, Count("Layer0") + Count("Layer1"));
        }

        [Fact]
        public void MapEditorSavesListsAndLoadsFromUserMaps()
        {
            Start("MapEditor");
            Run("wait 0.1", "set BrushSizeSlider 4", "down 1", "up 1", "wait 0.1");
            // A castle needs an 8 x 8 block of land; the cursor goes to a whole-number point.
            Run("click ButtonMode2", "wait 0.05", "down 1", "up 1", "wait 0.1");
            // The castle object's name keeps the click point (-3.5, -3.5), while its position is
            // (0, 1, 8).
            Assert.Contains("pos=(0.00, 1.00, 8.00)", Show("castleObject_-3.5x-3.5"));
            Run("mouse 820 400", "down 2", "wait 0.05", "up 2", "down 1", "up 1", "wait 0.1");
            // The second placement, after the pointer moves away with button 2, leaves Layer2 with
            // the one castle.
            Assert.Equal(1, GameObject.Find("Layer2").transform.childCount);

            Run("click Tab2", "set MapFileName isle", "set ShipsLevel2Born 3", "click ButtonSave");
            var saved = File.ReadAllLines(Path.Combine(Data, "UserMaps", "isle"));
            // Brush 4 painted 81 land cells, ShipsLevel2Born sits at index 1601, and the tail's 0
            // and 1 match the castle's x and y.
            Assert.Equal(81, saved.Take(1600).Count(l => l == "5"));
            Assert.Equal("3", saved[1601]);
            Assert.Equal(new[] { "1", "0", "1", "8" }, saved.Skip(1612).ToArray());

            Run("click Tab3");
            Assert.Contains("text=\"isle\"", Show("LevelFileText(Clone)"));

            Run("click Tab1", "click ButtonReset", "click Tab2", "wait 0.1", "set ShipsLevel2Born 0", "click ButtonLoad", "wait 0.1");
            // Reset and a zeroed ShipsLevel2Born make these checks depend on the file alone. Names
            // with gr are shoreline and are left out, so 81 counts land only.
            Assert.Equal(81, GameObject.Find("Map").transform.Cast<Transform>().Count(t => t.name.StartsWith("mapObject_") && !t.name.Contains("gr")));
            Assert.Equal(1, GameObject.Find("Layer2").transform.childCount);
            Assert.Equal("castlex0 = 0", Run("prefs castlex0"));
            Run("click ButtonShips");
            Assert.Contains("text=\"3\"", Show("ShipsLevel2Born"));

            // An empty name writes nothing.
            Run("set MapFileName", "click ButtonSave");
            // With an empty name no second file appears, so only isle remains.
            Assert.Single(Directory.GetFiles(Path.Combine(Data, "UserMaps")));
        }
    }
}
