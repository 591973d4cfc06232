/*
 * Builds each scene's object tree when Host loads it. Register maps scene names to builder
 * methods. Each builder creates named objects with Kit's helpers, attaches the game's components
 * and wires buttons to controller methods. Names and nesting matter because scripts look objects
 * up by name, for example LevelController's layers, "Border4" and "TetrisCursor". Inside a
 * builder, a controller is created before the buttons whose lambdas capture it.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The scenes as the scripts expect them: every object they look up by name or that carries their
    /// components, the fields a scene would set, and each button wired to the handler its caption
    /// names. UI positions are pixels from the screen's centre (the screen is 1280 x 800).
    /// </summary>
    static class Scenes
    {
        public static void Register()
        {
            // Only delegates are stored here. A builder runs when Host loads its scene, so each
            // load rebuilds the scene from scratch.
            Host.Scenes["MainMenu"] = MainMenu;
            Host.Scenes["Game"] = Game;
            Host.Scenes["Editor"] = Editor;
            Host.Scenes["MapEditor"] = MapEditor;
        }

        static void MainMenu()
        {
            var canvas = Obj("Canvas");
            // The purchase manager is created first because the donate buttons below call it.
            var pm = Obj("PurchaseManager").With<PurchaseManager>().Get<PurchaseManager>();

            var menu = Obj("MainMenuBorder", canvas).With<MainMenuController>().With<AudioSource>();
            var mm = menu.Get<MainMenuController>();
            Label("MainMenuText", menu, 0, 300);
            Label("PremiumText", menu, 0, 250, "Premium").Get<Text>().color = new Color(1, 0.85f, 0, 0.3f);
            // The menu buttons are 75 px apart, from y = 150 down to -150. Button5 sits between
            // Button3 and Button4.
            Button("Button1", menu, 0, 150, "ButtonText1", mm.raNewGameAnim);
            Button("Button2", menu, 0, 75, "ButtonText2", mm.raContinueGameAnim);
            Button("Button3", menu, 0, 0, "ButtonText3", mm.raShowOptions);
            Button("Button5", menu, 0, -75, "ButtonText5", mm.raShowDonate);
            Button("Button4", menu, 0, -150, "ButtonText4", mm.raQuitGame);
            Label("TextExit", menu, 0, -300);

            // Border6 sits 800 px below the centre. The screen edge is only 400 px from the
            // centre, so the panel starts off screen.
            var loading = Obj("Border6", canvas, 0, -800).With<Board6Controller>();
            Obj("WoodWindowLeft", loading, -1040, 0).With<Image>();
            Obj("WoodWindowRight", loading, 800, 0).With<Image>();
            Label("LoadingText", loading);

            var options = Obj("Border7", canvas, 0, -800);
            Label("OptionsText", options, 0, 320);
            Label("Option1", options, -200, 240);
            Label("Option2", options, -200, 170);
            Label("Option3", options, -200, 100);
            Label("Option4", options, -200, 30);
            // The nav toggle starts switched on.
            var navToggle = Obj("NavToggle", options, 0, -40).With<Image>().With<Toggle>(t => t.isOn = true);
            Label("NavToggleLabel", navToggle, 100, 0);
            Label("Option6", options, -200, -110);
            // The sliders, toggle and dropdown are created inside the initializer, so each is
            // assigned to an OptionsController field as it is made.
            var oc = options.With<OptionsController>(o =>
            {
                o.option1 = Slider("Slider1", options, 200, 240, 0, 1, 1);
                o.option2 = Slider("Slider2", options, 200, 170, 0, 1, 1);
                o.option3 = Slider("Slider3", options, 200, 100, 0.1f, 2, 1);
                o.option4 = Slider("Slider4", options, 200, 30, 0.1f, 2, 1);
                o.navCursor = navToggle.Get<Toggle>();
                o.language = Obj("LanguageSelect", options, 200, -110).With<Image>().With<Dropdown>().Get<Dropdown>();
            }).Get<OptionsController>();
            // The Save, Cancel and Reset buttons are created after oc exists, because they bind
            // its methods.
            Button("Button6", options, -250, -250, "TextOptions1", oc.raSaveOptions);
            Button("Button7", options, 0, -250, "TextOptions2", oc.raCancelOptions);
            Button("Button8", options, 250, -250, "TextOptions3", oc.raResetOptions);

            var donate = Obj("Border8", canvas, 0, -800).With<Board8Controller>();
            var b8 = donate.Get<Board8Controller>();
            Button("Button11", donate, 0, 100, "DonateText1", () => pm.BuyNonConsumable(0), "Remove ads");
            Button("Button12", donate, 0, 0, "DonateText2", b8.raOpenURL, "Rate the game");
            Button("Button13", donate, 0, -100, "DonateText3", b8.raCancel, "Back");

            Obj("MenuTexts").With<MainMenuTextController>();
        }

        static void Game()
        {
            // Camera, LevelController, TextController and GameTouch all sit on this one object.
            // LevelController is on the object the summary calls GameCamera. An orthographic size
            // of 20 shows 40 world units vertically, matching the 40-row field.
            var cam = Obj("GameCamera", null, 0, 0, -10);
            cam.tag = "MainCamera";
            cam.With<Camera>(c => c.orthographicSize = 20).With<ViewportCorrector>().With<LevelController>();
            var level = cam.Get<LevelController>();
            Obj("FPSDisplay").With<FPSDisplayScript>(f => f.textStyle = new GUIStyle());
            // Water is placed at z 6, behind the land tiles that LevelController places at z 5.
            Sprite("Water", null, 0, 0, 6).With<WaterController>();

            // These names must match LevelController.levelLayers and its GameObject.Find calls. A
            // missing layer makes Find return null, and reading .transform on it throws.
            foreach (var layer in new[] { "GroundLayer", "CastlesLayer", "CannonsLayer", "WallsLayer", "WallsLayer2", "FillLayer",
                "ShipLayer1", "ShipLayer2", "ShipLayer3", "ShipLayer4", "ShipLayer5", "ShipLayer6", "ShipBallsLayer", "BallsLayer",
                "TextLayer", "GroundBoomLayer", "WaterBoomLayer", "FireLayer", "TanksLayer" })
                Obj(layer);
            // The four barriers stand at ±20.5, just outside the field that spans -20..20, and
            // each is 42 units long.
            Obj("BarrierN", null, 0, 20.5f).With<BoxCollider2D>(c => c.size = new Vector2(42, 1));
            Obj("BarrierS", null, 0, -20.5f).With<BoxCollider2D>(c => c.size = new Vector2(42, 1));
            Obj("BarrierW", null, -20.5f, 0).With<BoxCollider2D>(c => c.size = new Vector2(1, 42));
            Obj("BarrierE", null, 20.5f, 0).With<BoxCollider2D>(c => c.size = new Vector2(1, 42));

            Sprite("GameCursor", null);
            // The build cursor starts parked at -1000. LevelController treats x <= -100 as "not on
            // the field".
            var build = Obj("BuildCursor", null, -1000, -1000, -1000);
            // The four quarter sprites sit ±0.5 around the cursor point, one on each of the four
            // cells that a castle or cannon covers.
            Sprite("cur1a", build, -0.5f, 0.5f);
            Sprite("cur1b", build, 0.5f, 0.5f);
            Sprite("cur1c", build, -0.5f, -0.5f);
            Sprite("cur1d", build, 0.5f, -0.5f);
            Sprite("placeCur", build);
            // tet5, the piece's centre, sits half a cell up and left of the cursor point, so the
            // offsets GameTouch takes from tet5's angle keep it on its cell through each turn.
            var tetris = Obj("TetrisCursor", null, -1000, -1000, 1);
            // Lays tet1..tet9 out as a 3 x 3 grid. Integer division gives the row: i = 0 lands at
            // (-1.5, 1.5), i = 4 (tet5) at (-0.5, 0.5) and i = 8 at (0.5, -0.5).
            for (int i = 0; i < 9; i++) Sprite("tet" + (i + 1), tetris, i % 3 - 1.5f, 1.5f - i / 3);
            Sprite("NavGameCursor", null);
            Sprite("NavArrow", Host.FindAny("NavGameCursor"));
            Obj("Money", null, 26, 17);
            Obj("MoneyText", Host.FindAny("Money")).With<TextMesh>();

            var canvas = Obj("Canvas");
            var pm = Obj("PurchaseManager").With<PurchaseManager>().Get<PurchaseManager>();
            var right = Button("RightButton", canvas, 540, -320, "RightButtonText", level.raRightButtonClick);
            // The right button's first child is its caption Text, which TextController gets.
            // GameTouch is added after it.
            cam.With<TextController>(t => t.rightButtonText = right.transform.GetChild(0).GetComponent<Text>()).With<GameTouch>();
            var arrows = new[] { Sprite("button"), Sprite("skill"), Sprite("rotate") };
            // The small buttons sit at x = 480, 540 and 600. The index is copied so that each
            // click passes its own 1..3 to raSmallButtonClick.
            for (int n = 1; n <= 3; n++)
            {
                int button = n;
                Button("SmallButton" + n, canvas, 420 + 60 * n, -220, "SmallButtonText" + n, () => level.raSmallButtonClick(button))
                    .With<SmallButtonController>(s => { s.sp1 = arrows[0]; s.sp2 = arrows[1]; s.sp3 = arrows[2]; });
            }
            Button("ButtonExit", canvas, 540, 340, "TextExit", level.raGoToMainMenu);
            var joystick = Obj("Joystick", canvas, -520, -280).With<Image>(i => i.rectTransform.sizeDelta = new Vector2(200, 200));
            Obj("JoystickKnob", joystick).With<Image>();
            joystick.With<GameJoystick>();

            // The game-over, market and victory boards start 800 px above the centre, off screen.
            // The info and results boards start 800 px below.
            var over = Obj("Border1", canvas, 0, 800).With<GameOverController>();
            Label("GameOverText", over);

            var market = Obj("Border2", canvas, 0, 800).With<AudioSource>().With<MarketController>();
            var mc = market.Get<MarketController>();
            Label("MarketText1", market, 0, 320);
            Label("ProductText", market, 300, 0);
            // Products 0..6 go along a row at x = -400 + 90n, y = 100. Product 10 wraps through n
            // % 7 = 3 to x = -130, y = -100.
            foreach (int n in new[] { 0, 1, 2, 3, 4, 5, 6, 10 })
            {
                int product = n;
                Button("Product" + n, market, -400 + 90 * (n % 7), n == 10 ? -100 : 100, "ProductCount" + n, () => mc.SelectProduct(product));
            }
            Button("ButtonBuy", market, 300, -250, "BuyText", mc.BuyProduct).With<AudioSource>();
            Button("ButtonCoins", market, -300, -250, "CoinsText", () => pm.BuyConsumable(0), "+5000");

            var victory = Obj("Border3", canvas, 0, 800).With<AudioSource>().With<VictoryController>();
            Label("VictoryText1", victory, 0, 100);
            Label("VictoryText2", victory, 0, 0);

            // LevelController reads Board4Controller.hiding every frame and sets visible on every
            // mode change, so this object must be active and named exactly "Border4".
            var info = Obj("Border4", canvas, 0, -800).With<Board4Controller>();
            Label("LevelText", info, 0, 50);
            Label("BriefText", info, 0, -50);

            var results = Obj("Border5", canvas, 0, -800).With<Board5Controller>();
            Label("ResultsText", results, 0, 320);
            // Result1..Result9 run from y = 230 down to y = -170, 50 px apart.
            for (int n = 1; n <= 9; n++) Label("Result" + n, results, 0, 280 - 50 * n);
            Label("TotalText", results, 0, -250);
            Obj("Castle1IconResult", results, -100, -70).With<Image>();
            Obj("Wall1IconResult", results, -100, -170).With<Image>();
        }

        /// <summary>Cursors and the on-screen stick that both map editors move the cursor with.</summary>
        static GameObject EditorBase(string camera, GameObject canvas)
        {
            // Both editors' cameras sit at z -10 and are tagged MainCamera, with the same 20-unit
            // orthographic size as the game.
            var cam = Obj(camera, null, 0, 0, -10).With<Camera>(c => c.orthographicSize = 20).With<ViewportCorrectorBox>();
            cam.tag = "MainCamera";
            Sprite("GameCursor", null);
            Sprite("BuildCursor", null, 0.5f, 0.5f, 1);
            Obj("Garbage");
            var joystick = Obj("Joystick", canvas, -520, -280).With<Image>(i => i.rectTransform.sizeDelta = new Vector2(200, 200));
            Obj("JoystickKnob", joystick).With<Image>();
            // The knob child is created first, so the stick already has it when VirtualJoystick is
            // attached.
            joystick.With<VirtualJoystick>();
            return cam;
        }

        static void Editor()
        {
            var canvas = Obj("Canvas");
            EditorBase("EditorCamera", canvas);
            // EditorController sits on its own "Controllers" object and is created before the
            // buttons whose lambdas capture ec.
            var ec = Obj("Controllers").With<EditorController>().Get<EditorController>();
            Obj("GroundLayer");
            Obj("CastlesLayer");

            var tools = Obj("WoodWindowRight1", canvas, 400, 0);
            Button("ButtonErase", tools, 0, 200, "EraseText", () => ec.raSetEditorMode(0), "Erase");
            Button("ButtonLand", tools, 0, 140, "LandText", () => ec.raSetEditorMode(1), "Land");
            Button("ButtonCastle", tools, 0, 80, "CastleText", () => ec.raSetEditorMode(2), "Castle");
            // The brush size runs 1..5 in whole steps.
            Slider("BrushSizeSlider", tools, 0, 0, 1, 5, 1).wholeNumbers = true;

            var files = Obj("WoodWindowRight2", canvas, 640, 0);
            Field("LevelName", files, 0, 200);
            Button("ButtonSave", files, 0, 140, "SaveText", ec.raSaveMap, "Save");
            Button("ButtonLoad", files, 0, 80, "LoadText", ec.raLoadMap, "Load");
            Button("ButtonNew", files, 0, 20, "NewText", ec.raNewMap, "New map");
            Button("ButtonFiles", files, 0, -40, "FilesText", ec.raShowSavedFiles, "Saved maps");
            Obj("LevelFileList", files, 0, -150).With<RectTransform>();

            var ships = Obj("WoodWindowRight3", canvas, 640, 0);
            for (int t = 1; t <= 6; t++)
            {
                // Fields for ship types 1..6 run from y = 190 down to -110. The born count is on
                // the left, the total on the right, and both start at "0".
                Field("ShipsLevel" + t + "Born", ships, -60, 250 - 60 * t, "0");
                Field("ShipsLevel" + t + "Total", ships, 60, 250 - 60 * t, "0");
            }

            for (int n = 0; n < 3; n++)
            {
                int border = n;
                // Tabs pass 0..2 to raShowRightBorder. The caption is chosen by the same index.
                Button("Tab" + (n + 1), canvas, 300 + 100 * n, 350, "TabText" + (n + 1), () => ec.raShowRightBorder(border), new[] { "Tools", "Map", "Ships" }[n]);
            }
            Button("RightButton", canvas, 540, -320, "RightButtonText", ec.raRightButtonClick, "Paint");
            Button("ButtonMenu", canvas, -540, 350, "MenuText", ec.raGoToMainMenu, "Main Menu");
        }

        static void MapEditor()
        {
            var canvas = Obj("Canvas");
            // EditorBase returns the camera so that MapLoadSave can be added to it.
            var cam = EditorBase("MapCamera", canvas);
            // VirtualJoystick takes its brush and castle previews from EditorController's mode.
            var ec = Obj("Controllers").With<EditorController>().Get<EditorController>();
            Sprite("BuildCursor2", null);
            Obj("LevelMap");
            Label("LoadLevelNameText", canvas, 0, 350);

            var tools = Obj("WoodWindowRight1", canvas, 400, 0);
            var save = Obj("WoodWindowRight2", canvas, 400, 0);
            var list = Obj("WoodWindowRight3", canvas, 400, 0);
            var fileName = Field("MapFileName", save, 0, 200);
            var saves = Obj("UserSavesList", list, 0, 0).With<RectTransform>().Get<RectTransform>();
            cam.With<MapLoadSave>(m =>
            {
                // MapLoadSave's non-public instance fields are filled by reflection. Each name
                // looked up here must exist on it, because Array.Find yields null for a missing
                // name and SetValue on null throws.
                var f = typeof(MapLoadSave).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // Copies Prefabs.Shore[1..18] into the fields gr01..gr18, so Prefabs.Register must
                // have run first.
                for (int i = 1; i <= 18; i++) System.Array.Find(f, x => x.Name == "gr" + i.ToString("00")).SetValue(m, Prefabs.Shore[i]);
                System.Array.Find(f, x => x.Name == "castle").SetValue(m, Prefabs.Castle);
                // textObject receives the prefab's Transform, not the GameObject.
                System.Array.Find(f, x => x.Name == "textObject").SetValue(m, Prefabs.TextObject.transform);
                m.mapFileName = fileName;
                m._rect = saves;
            });
            var ml = cam.Get<MapLoadSave>();
            var loadName = Host.FindAny("LoadLevelNameText").Get<Text>();

            for (int n = 0; n < 3; n++)
            {
                int mode = n;
                // Each mode button sets the same index 0..2 on both MapLoadSave and
                // EditorController, so the two stay in step.
                Button("ButtonMode" + n, tools, 0, 200 - 60 * n, "ModeText" + n, () => { ml.raSetBuildMode(mode); ec.raSetEditorMode(mode); }, new[] { "Water", "Land", "Castle" }[n]);
            }
            // On the canvas: VirtualJoystick looks the slider up while raShowPanel hides the tools.
            Slider("BrushSizeSlider", canvas, 400, -300, 0, 4, 0).onValueChanged.AddListener(ml.raSetBrushSize);
            Button("ButtonReMap", tools, 0, -60, "ReMapText", ml.raReMap, "Redraw");
            Button("ButtonGenerate", tools, 0, -120, "GenerateText", ml.raMapGenerate, "All land");
            Button("ButtonDeleteCastles", tools, 0, -180, "DeleteCastlesText", ml.raDeleteCastles, "Remove castles");
            Button("ButtonReset", tools, 0, -240, "ResetText", ml.raMapReset, "Clear map");
            // The edited string is ignored. MapLoadSave is given the field's text component
            // instead.
            fileName.onEndEdit.AddListener(v => ml.raSetFileName(fileName.textComponent));
            Button("ButtonSave", save, 0, 140, "SaveText", ml.raMapSaver, "Save");
            Button("ButtonLoad", save, 0, 80, "LoadText", () => ml.raMapLoader(loadName), "Load");

            var ships = Obj("ShipsPanel", canvas, -400, 0);
            for (int t = 1; t <= 6; t++)
            {
                var born = Field("ShipsLevel" + t + "Born", ships, -60, 250 - 60 * t, "0");
                var total = Field("ShipsLevel" + t + "Total", ships, 60, 250 - 60 * t, "0");
                // The listener types are resolved by name at run time from the assembly named
                // Game, as SetShipBornListener1..6 and SetShipTotalListener1..6.
                var bornListener = System.Type.GetType("SetShipBornListener" + t + ", Game");
                var totalListener = System.Type.GetType("SetShipTotalListener" + t + ", Game");
                born.gameObject.AddComponent(bornListener);
                total.gameObject.AddComponent(totalListener);
                // raBorn1..6 and raTotal1..6 are found by name among MapLoadSave's public methods.
                var raBorn = typeof(MapLoadSave).GetMethod("raBorn" + t);
                var raTotal = typeof(MapLoadSave).GetMethod("raTotal" + t);
                // born, total, raBorn and raTotal are declared inside the loop, so each listener
                // invokes the method for its own ship type with its own field's text component.
                born.onEndEdit.AddListener(v => raBorn.Invoke(ml, new object[] { born.textComponent }));
                total.onEndEdit.AddListener(v => raTotal.Invoke(ml, new object[] { total.textComponent }));
            }
            Button("ButtonShips", ships, 0, -200, "ShipsText", ml.raUdpateShipNumbersText, "Show counts");

            for (int n = 1; n <= 3; n++)
            {
                int panel = n;
                // Panels 1..3 go to raShowPanel. The caption comes from index n - 1.
                Button("Tab" + n, canvas, 200 + 100 * n, 350, "TabText" + n, () => ml.raShowPanel(panel), new[] { "Tools", "Save", "Maps" }[n - 1]);
            }
        }
    }
}
