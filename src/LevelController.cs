/*
 * Runs a match on the game camera. Start either resumes from a "continue" marker or seeds
 * PlayerPrefs for a new game, then raStartLevel clears the layers, loads the level file into
 * mapArray and castles, writes savegame and enters mode 0. Update counts round time only while
 * Board4 is hidden, and switches mode on victory, timeout or loss. The button handlers act on
 * GameMode, read from PlayerPrefs. raWallsCorrection flood-fills wallArray to mark enclosed land,
 * and raRedrawAll rebuilds the wall, ruin and fill tiles from the two grids. Most lasting state
 * lives in PlayerPrefs keys.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Правила игры (на GameCamera). Cells (col,row) run 1..40 with centres at x = col - 20.5,
/// y = 20.5 - row; castles and cannons stand on whole-number points and cover the four cells around
/// them. GameMode: 0 choose home castle, 1 place cannons, 2 battle, 3 build and repair, 4 market,
/// 5 results, 10 game over, 20/21 all ships destroyed. Each change of mode shows the info board.
/// </summary>
public class LevelController : MonoBehaviour {

	/// <summary>
	/// Indexed [col, row]. raStartLevel allocates both grids at 45 x 45. Cells 1..40 are the field,
	/// and indices 0 and 41 form the empty border that the flood fill starts from.
	/// </summary>
	public int[,] mapArray;		// 5 суша, 0 вода
	public int[,] wallArray;	// 0 пусто, 5 стена, 14 руины, 20 огороженная суша

	/// <summary>
	/// Every placement resets it to false, so each placement needs a fresh positive check.
	/// </summary>
	public bool canBuild;		// GameTouch решает, можно ли строить под курсором
	/// <summary>
	/// Update clears the flag and then redraws, so the full rebuild runs once, on the frame after
	/// the flag is raised.
	/// </summary>
	public bool fullUpdating;	// перерисовать стены и заливку целиком
	public bool gameOver;
	public bool gameVictory;

	// Числа, которых нет в остальном коде
	public float battleTime = 30f;		// длительность боя
	public float buildTime = 25f;		// длительность стройки
	public float freezeTime = 5f;		// заморозка кораблей (Skill3)
	public int startMoney = 300;
	public int startCannons = 3;		// запас пушек в новой игре
	public int ringSize = 3;			// стена вокруг выбранного замка, клеток от замка
	public int lastLevel = 17;

	/// <summary>
	/// raSetMode resets it to 0. Update adds to it only in modes 2 and 3 while the info board is
	/// hidden.
	/// </summary>
	public float roundTime;

	/// <summary>
	/// Indexed 1..6 by ship type, with slot 0 unused. Counts the ships spawned this level and is
	/// reset in raStartLevel.
	/// </summary>
	int[] shipsBorn = new int[7];
	/// <summary>
	/// Shared by cannons and ships and never reset, so names such as "cannon3" and "ship7" stay
	/// unique across levels.
	/// </summary>
	int unitNumber;
	/// <summary>
	/// Always one of 0, 90, 180 or 270 degrees.
	/// </summary>
	int tetrisAngle;

	// Фигуры стен на сетке tet1..tet9 (tet5 - центр поворота); чем выше сложность, тем больше фигур
	static readonly string[] pieces = {
		"000010000", "000011000", "000111000", "010011000", "000011010",
		"000111010", "110011000", "010010011", "000011011",
		"010111010", "101111000", "111010010", "111110000"
	};

	static readonly string[] levelLayers = {
		"GroundLayer", "CastlesLayer", "CannonsLayer", "WallsLayer", "WallsLayer2", "FillLayer",
		"ShipLayer1", "ShipLayer2", "ShipLayer3", "ShipLayer4", "ShipLayer5", "ShipLayer6",
		"ShipBallsLayer", "BallsLayer", "TextLayer", "GroundBoomLayer", "WaterBoomLayer", "FireLayer", "TanksLayer"
	};

	void Start () {
		// файл continue - продолжение сохранённой игры
		if (File.Exists (Application.persistentDataPath + "/continue")) {
			// The marker is deleted before resuming, so a game resumes only once per marker.
			File.Delete (Application.persistentDataPath + "/continue");
			raReadSaveGame ();
		} else {
			PlayerPrefs.SetInt ("LevelNum", 1);
			PlayerPrefs.SetInt ("Money", startMoney);
			PlayerPrefs.SetInt ("MaxCannons", startCannons);
			PlayerPrefs.SetInt ("Skill1", 0);
			PlayerPrefs.SetInt ("Skill2", 0);
			PlayerPrefs.SetInt ("Skill3", 0);
			PlayerPrefs.SetInt ("Restart", 0);
		}
		// Both paths start the level that LevelNum now names.
		raStartLevel ();
	}

	void Update () {
		if (fullUpdating) {
			fullUpdating = false;
			raRedrawAll ();
		}

		// The mode is read from PlayerPrefs every frame, so anything that writes GameMode steers
		// this loop.
		int mode = PlayerPrefs.GetInt ("GameMode");

		// все замки разрушены
		if (gameOver && mode >= 1 && mode <= 3) {
			raGameOver ();
			return;
		}

		// время раунда идёт, пока инфопанель убрана
		bool hiding = GameObject.Find ("Border4").GetComponent<Board4Controller> ().hiding;
		if ((mode == 2 || mode == 3) && hiding) {
			roundTime += Time.deltaTime;
		}

		// ядро, выпущенное в бою, может потопить последний корабль уже в стройке;
		// победа ждёт, пока инфопанель убрана, чтобы её следующий показ открыл табло победы
		if ((mode == 2 || mode == 3) && hiding && raAllShipsBorn () && raShipsAlive ().Count == 0) {
			gameVictory = true;
			raStopBattle ();
			raSetMode (20);
		} else if (mode == 2 && roundTime > battleTime) {
			raStopBattle ();
			raSetMode (3);
		} else if (mode == 3 && roundTime > buildTime) {
			raEndBuilding ();
		}
	}

	// ПРАВАЯ КНОПКА: Выбрать, Построить, Атака, Строить, Старт, Ок, Рестарт, Далее
	public void raRightButtonClick () {
		// mode is read once. A handler that changes GameMode, such as mode 0 moving to 1, does not
		// also trigger the next if in the same click.
		int mode = PlayerPrefs.GetInt ("GameMode");
		if (mode == 0) {
			raSelectCastle ();
		}
		if (mode == 1) {
			raBuildCannon ();
		}
		if (mode == 2) {
			foreach (Transform cannon in raChildren ("CannonsLayer")) {
				cannon.GetComponent<CannonController> ().ShootCannonBall ();
			}
		}
		if (mode == 3) {
			raBuildWalls ();
		}
		if (mode == 4) {
			raNextLevel ();
		}
		if (mode == 5) {
			if (gameVictory) {
				raSetMode (4);
			} else {
				// On defeat the savegame that raReadSaveGame reads is removed before returning to
				// the menu.
				File.Delete (Application.persistentDataPath + "/savegame");
				raGoToMainMenu ();
			}
		}
		if (mode == 10) {
			// Each restart spends one "Restart" charge and re-reads the level number and cannon
			// stock that raStartLevel saved, then replays that level.
			if (PlayerPrefs.GetInt ("Restart") > 0) {
				PlayerPrefs.SetInt ("Restart", PlayerPrefs.GetInt ("Restart") - 1);
				raReadSaveGame ();
				raStartLevel ();
			} else {
				raShowResults ();
			}
		}
		if (mode == 20 || mode == 21) {
			raShowResults ();
		}
	}

	// МАЛЫЕ КНОПКИ: Готово (1, 3), умения (2), повороты (3)
	public void raSmallButtonClick (int button) {
		int mode = PlayerPrefs.GetInt ("GameMode");
		// In mode 1, button 3 starts the battle. In mode 2, button n uses skill n. In mode 3,
		// button 3 ends building.
		if (mode == 1 && button == 3) {
			raSetMode (2);
		}
		if (mode == 2) {
			raUseSkill (button);
		}
		if (mode == 3) {
			if (button == 3) {
				raEndBuilding ();
			} else {
				// Button 1 adds 90 degrees and button 2 adds 270, which is 90 the other way:
				// starting from 0, button 2 gives 270, and pressing it again gives 540 % 360 =
				// 180.
				tetrisAngle = (tetrisAngle + (button == 1 ? 90 : 270)) % 360;
				GameObject.Find ("TetrisCursor").transform.eulerAngles = new Vector3 (0, 0, tetrisAngle);
			}
		}
	}

	public void raGoToMainMenu () {
		PlayerPrefs.Save ();
		// Saves PlayerPrefs before Application.LoadLevel switches scenes.
		Application.LoadLevel ("MainMenu");
	}

	// НАЧАЛО УРОВНЯ
	void raStartLevel () {
		// Removing units detaches them at once, so every layer is empty before the new level's
		// tiles and castles go in.
		foreach (string layer in levelLayers) {
			raClearLayer (layer);
		}
		mapArray = new int[45, 45];
		wallArray = new int[45, 45];
		shipsBorn = new int[7];
		gameOver = false;
		gameVictory = false;
		for (int t = 1; t <= 6; t++) {
			PlayerPrefs.SetInt ("deadship" + t, 0);
		}
		PlayerPrefs.SetInt ("livecastle", 0);
		PlayerPrefs.SetInt ("deadcastle", 0);
		PlayerPrefs.SetInt ("TotalResult", 0);
		PlayerPrefs.SetInt ("SelectedCastle", 0);
		// Integer division sets the difficulty: levels 1..6 give 1, levels 7..12 give 2 and levels
		// 13..17 give 3.
		PlayerPrefs.SetInt ("TetrisDifficultLevel", 1 + (PlayerPrefs.GetInt ("LevelNum") - 1) / 6);

		raLoadLevel (PlayerPrefs.GetInt ("LevelNum"));

		// The level and the cannon stock are written as they stand at the start of the level, so a
		// restart or resume re-enters this level with the same cannons.
		StreamWriter sw = new StreamWriter (Application.persistentDataPath + "/savegame");
		sw.WriteLine (PlayerPrefs.GetInt ("LevelNum"));
		sw.WriteLine (PlayerPrefs.GetInt ("MaxCannons"));
		sw.Close ();

		// Mode 0 comes last, so the info board shows once everything is in place.
		raSetMode (0);
	}

	// Уровень в формате EditorController.raSaveMap: 1600 клеток, 6 born, 6 total, замки (x, y, z)
	void raLoadLevel (int level) {
		// int.Parse and Convert.ToSingle accept trailing whitespace, so a '\r' left by CRLF line
		// ends does not break parsing.
		string[] lines = ((TextAsset)Resources.Load ("Levels/level" + level)).text.Split ('\n');
		int line = 0;
		for (int row = 1; row <= 40; row++) {
			for (int col = 1; col <= 40; col++) {
				mapArray[col, row] = int.Parse (lines[line++]);
				if (mapArray[col, row] == 5) {
					GameObject land = Instantiate (Resources.Load ("Prefabs/gr05")) as GameObject;
					land.name = "Map";
					land.transform.parent = GameObject.Find ("GroundLayer").transform;
					// Only land cells (5) get a tile. Its centre follows the cell formula at z 5,
					// in front of the water.
					land.transform.position = new Vector3 (col - 20.5f, 20.5f - row, 5);
				}
			}
		}
		for (int t = 1; t <= 6; t++) {
			PlayerPrefs.SetInt ("shipborn" + t, int.Parse (lines[line++]));
		}
		for (int t = 1; t <= 6; t++) {
			PlayerPrefs.SetInt ("shiptotal" + t, int.Parse (lines[line++]));
		}
		PlayerPrefs.SetInt ("castlecount", int.Parse (lines[line++]));
		for (int i = 0; i < PlayerPrefs.GetInt ("castlecount"); i++) {
			float x = System.Convert.ToSingle (lines[line++]);
			float y = System.Convert.ToSingle (lines[line++]);
			float z = System.Convert.ToSingle (lines[line++]);
			// Castle positions are also kept in PlayerPrefs as castlex/castley/castlez plus the
			// index.
			PlayerPrefs.SetFloat ("castlex" + i, x);
			PlayerPrefs.SetFloat ("castley" + i, y);
			PlayerPrefs.SetFloat ("castlez" + i, z);
			GameObject castle = Instantiate (Resources.Load ("Prefabs/Castle")) as GameObject;
			castle.name = "castle" + i;
			castle.transform.parent = GameObject.Find ("CastlesLayer").transform;
			castle.transform.position = new Vector3 (x, y, z);
		}
		PlayerPrefs.Save ();
	}

	void raReadSaveGame () {
		StreamReader sr = new StreamReader (Application.persistentDataPath + "/savegame");
		PlayerPrefs.SetInt ("LevelNum", int.Parse (sr.ReadLine ()));
		PlayerPrefs.SetInt ("MaxCannons", int.Parse (sr.ReadLine ()));
		sr.Close ();
	}

	void raSetMode (int mode) {
		PlayerPrefs.SetInt ("GameMode", mode);
		// Every mode change restarts the round timer and shows the info board.
		roundTime = 0f;
		if (mode != 3) {
			// The tetris cursor is parked off the field outside mode 3, and raBuildWalls refuses
			// while it is parked.
			GameObject.Find ("TetrisCursor").transform.position = new Vector3 (-1000, -1000, 1);
		}
		GameObject.Find ("Border4").GetComponent<Board4Controller> ().visible = true;
	}

	// РЕЖИМ 0: стена вокруг выбранного замка
	void raSelectCastle () {
		Transform castles = GameObject.Find ("CastlesLayer").transform;
		int selected = PlayerPrefs.GetInt ("SelectedCastle");
		// A stored index past the last castle falls back to castle 0.
		if (selected >= castles.childCount) {
			selected = 0;
		}
		// A castle at a whole-number point (x, y) covers cells c..c+1 and r..r+1. For a castle at
		// (3, -2), c = 23 and r = 22, with cell centres 2.5/3.5 and -1.5/-2.5.
		int c = Mathf.RoundToInt (castles.GetChild (selected).position.x) + 20;
		int r = 20 - Mathf.RoundToInt (castles.GetChild (selected).position.y);
		// The box spans c - ringSize to c + 1 + ringSize, which is columns 20..27 for c = 23. Only
		// its border is walled, and only on land cells inside 1..40.
		for (int col = c - ringSize; col <= c + 1 + ringSize; col++) {
			for (int row = r - ringSize; row <= r + 1 + ringSize; row++) {
				bool ring = col == c - ringSize || col == c + 1 + ringSize || row == r - ringSize || row == r + 1 + ringSize;
				if (ring && col >= 1 && col <= 40 && row >= 1 && row <= 40 && mapArray[col, row] == 5) {
					wallArray[col, row] = 5;
				}
			}
		}
		// Enclosure is recomputed, and the full redraw runs on the next frame before cannon
		// placement begins.
		raWallsCorrection ();
		fullUpdating = true;
		raSetMode (1);
	}

	// РЕЖИМ 1: пушка из запаса под курсором
	void raBuildCannon () {
		Vector3 spot = GameObject.Find ("BuildCursor").transform.position;
		// Nothing is built if GameTouch has not approved the spot, the cursor is parked, or the
		// cannon stock is empty.
		if (!canBuild || spot.x <= -100 || PlayerPrefs.GetInt ("MaxCannons") <= 0) {
			return;
		}
		GameObject cannon = Instantiate (Resources.Load ("Prefabs/Cannon")) as GameObject;
		cannon.name = "cannon" + (++unitNumber);
		cannon.transform.parent = GameObject.Find ("CannonsLayer").transform;
		cannon.transform.position = new Vector3 (spot.x, spot.y, 4);
		PlayerPrefs.SetInt ("MaxCannons", PlayerPrefs.GetInt ("MaxCannons") - 1);
		canBuild = false;
	}

	// Пушки работают только внутри крепости
	public void raNavigateCannons (bool on) {
		foreach (Transform cannon in raChildren ("CannonsLayer")) {
			cannon.GetComponent<CannonController> ().cannonNavigate = on;
			// A cannon is enabled only while battle is on and its four cells are enclosed.
			cannon.GetComponent<CannonController> ().cannonEnabled = on && raEnclosed (cannon);
		}
	}

	// РЕЖИМ 2: корабли каждого типа выходят раундами по shipborn, пока не наберётся shiptotal
	public void raEnableShips (bool on) {
		if (on) {
			for (int t = 1; t <= 6; t++) {
				// Each battle spawns min(shipborn, what is left of shiptotal). For example, born 2
				// and total 5 give rounds of 2, 2, 1 and then 0.
				int count = Mathf.Min (PlayerPrefs.GetInt ("shipborn" + t), PlayerPrefs.GetInt ("shiptotal" + t) - shipsBorn[t]);
				for (int k = 0; k < count; k++) {
					raBornShip (t);
				}
			}
		}
		// Runs after spawning, so new ships are enabled too. Passing false disables every ship
		// without spawning any.
		foreach (ShipController ship in raShipsAlive ()) {
			ship.shipEnabled = on;
		}
	}

	void raBornShip (int type) {
		shipsBorn[type]++;
		GameObject ship = Instantiate (Resources.Load ("Prefabs/ShipLevel" + type)) as GameObject;
		ship.name = "ship" + (++unitNumber);
		ship.transform.parent = GameObject.Find ("ShipLayer" + type).transform;
		ship.transform.position = raFindWater ();
		ship.transform.eulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
		// палуба ищется по имени (BallController)
		foreach (Transform part in ship.transform) {
			if (part.name == "Deploy") part.name = ship.name + "Deploy";
		}

		GameObject cannon = Instantiate (Resources.Load ("Prefabs/ShipCannon")) as GameObject;
		cannon.name = ship.name + "Cannon";
		cannon.transform.parent = ship.transform;
		cannon.transform.position = ship.transform.position;

		GameObject ball = Instantiate (Resources.Load ("Prefabs/ShipBall")) as GameObject;
		ball.name = ship.name + "Ball";
		ball.transform.parent = GameObject.Find ("ShipBallsLayer").transform;
		// Each ship's ball is parked far off the field in ShipBallsLayer, named after its ship.
		ball.transform.position = new Vector3 (-1000, -1000, -1000);
	}

	// Свободная вода: без суши и кораблей в двух клетках вокруг; z = 4, как у целей выстрелов (ShipController)
	Vector3 raFindWater () {
		// Tries up to 500 random water spots. If none passes, the last one tried is returned
		// anyway.
		Vector3 spot = new Vector3 (0, 0, 4);
		for (int attempt = 0; attempt < 500; attempt++) {
			// Random.Range with ints excludes the maximum, so col and row are 3..38, and the ±2
			// check stays inside cells 1..40.
			int col = Random.Range (3, 39);
			int row = Random.Range (3, 39);
			spot = new Vector3 (col - 20.5f, 20.5f - row, 4);
			bool free = true;
			for (int i = col - 2; i <= col + 2; i++) {
				for (int j = row - 2; j <= row + 2; j++) {
					if (mapArray[i, j] != 0) free = false;
				}
			}
			foreach (ShipController ship in raShipsAlive ()) {
				// A spot must also be at least 3 units from every live ship.
				if (Vector2.Distance (ship.transform.position, spot) < 3) free = false;
			}
			if (free) break;
		}
		return spot;
	}

	/// <summary>
	/// Collects every child of ShipLayer1..6 as a ship.
	/// </summary>
	List<ShipController> raShipsAlive () {
		List<ShipController> ships = new List<ShipController> ();
		for (int t = 1; t <= 6; t++) {
			foreach (Transform ship in raChildren ("ShipLayer" + t)) {
				ships.Add (ship.GetComponent<ShipController> ());
			}
		}
		return ships;
	}

	bool raAllShipsBorn () {
		for (int t = 1; t <= 6; t++) {
			// True once every type has spawned its total. A level with all totals at 0 counts as
			// fully spawned at once.
			if (shipsBorn[t] < PlayerPrefs.GetInt ("shiptotal" + t)) return false;
		}
		return true;
	}

	void raStopBattle () {
		raNavigateCannons (false);
		raEnableShips (false);
	}

	void raGameOver () {
		gameOver = true;
		raStopBattle ();
		raSetMode (10);
	}

	// Умения: 1 - починить самую повреждённую пушку, 2 - все пушки, 3 - заморозить корабли
	void raUseSkill (int skill) {
		if (PlayerPrefs.GetInt ("Skill" + skill) <= 0) {
			return;
		}
		List<Transform> cannons = raChildren ("CannonsLayer");
		List<ShipController> ships = raShipsAlive ();
		// Skills 1 and 2 need a cannon and skill 3 needs a ship. These early returns leave the
		// charge unspent.
		if ((skill < 3 && cannons.Count == 0) || (skill == 3 && ships.Count == 0)) {
			return;
		}
		if (skill == 1) {
			CannonController worst = cannons[0].GetComponent<CannonController> ();
			foreach (Transform cannon in cannons) {
				CannonController cc = cannon.GetComponent<CannonController> ();
				// Picks the cannon missing the most health. On a tie the earlier one in the layer
				// stays.
				if (cc.maxCannonHealth - cc.cannonHealth > worst.maxCannonHealth - worst.cannonHealth) worst = cc;
			}
			worst.RestorationCannon ();
		}
		if (skill == 2) {
			foreach (Transform cannon in cannons) {
				cannon.GetComponent<CannonController> ().RestorationCannon ();
			}
		}
		if (skill == 3) {
			foreach (ShipController ship in ships) {
				ship.freezingTime = freezeTime;
				ship.Freeze ();
			}
		}
		// The charge is spent only after the skill has acted.
		PlayerPrefs.SetInt ("Skill" + skill, PlayerPrefs.GetInt ("Skill" + skill) - 1);
	}

	// РЕЖИМ 3: случайная фигура на tet1..tet9
	public void raRandomizeTetris (int difficult) {
		// Difficulty 1 or less draws from the first 5 pieces, 2 from the first 9, and anything
		// higher from all 13.
		int count = difficult <= 1 ? 5 : difficult == 2 ? 9 : pieces.Length;
		string piece = pieces[Random.Range (0, count)];
		Transform cursor = GameObject.Find ("TetrisCursor").transform;
		tetrisAngle = 0;
		cursor.eulerAngles = Vector3.zero;
		for (int i = 0; i < 9; i++) {
			// Each of tet1..tet9 is active only where the piece string has '1'.
			cursor.GetChild (i).gameObject.SetActive (piece[i] == '1');
		}
	}

	void raBuildWalls () {
		if (!canBuild || GameObject.Find ("TetrisCursor").transform.position.x <= -100) {
			return;
		}
		for (int i = 1; i < 10; i++) {
			GameObject tet = GameObject.Find ("tet" + i);
			if (tet != null) {
				// GameObject.Find skips the inactive tets of a piece. A tet centred at (2.5, -1.5)
				// maps to col (int)23.4 = 23 and row (int)(40 - 17.4) = 22. The 0.4 margin absorbs
				// float error after rotation.
				wallArray[(int)(tet.transform.position.x + 20.9f), (int)(40 - (tet.transform.position.y + 18.9f))] = 5;
			}
		}
		canBuild = false;
		fullUpdating = true;
		// A new piece is drawn at once, which also resets its rotation.
		raRandomizeTetris (PlayerPrefs.GetInt ("TetrisDifficultLevel"));
	}

	// Конец стройки: без огороженного замка - поражение
	void raEndBuilding () {
		// Every fire loses one health at the end of each building round.
		foreach (Transform fire in raChildren ("FireLayer")) {
			fire.GetComponent<FireController> ().fireHealth -= 1;
		}
		raWallsCorrection ();
		fullUpdating = true;
		bool enclosed = false;
		foreach (Transform castle in raChildren ("CastlesLayer")) {
			// At least one living castle that is enclosed keeps the game going into cannon
			// placement. Otherwise the game is lost.
			if (castle.GetComponent<CastleController> ().health > 0 && raEnclosed (castle)) enclosed = true;
		}
		if (enclosed) {
			raSetMode (1);
		} else {
			raGameOver ();
		}
	}

	public void raClearRuins () {
		for (int col = 1; col <= 40; col++) {
			for (int row = 1; row <= 40; row++) {
				// Ruins (14) return to empty.
				if (wallArray[col, row] == 14) wallArray[col, row] = 0;
			}
		}
	}

	// Четыре клетки вокруг точки замка или пушки огорожены
	bool raEnclosed (Transform unit) {
		// Uses the same point-to-cell mapping as raSelectCastle, so it tests the four cells that
		// the unit covers.
		int c = Mathf.RoundToInt (unit.position.x) + 20;
		int r = 20 - Mathf.RoundToInt (unit.position.y);
		return wallArray[c, r] == 20 && wallArray[c + 1, r] == 20 && wallArray[c, r + 1] == 20 && wallArray[c + 1, r + 1] == 20;
	}

	// ОГОРОЖЕННАЯ ЗЕМЛЯ: суша, до которой не дойти от края поля, не переходя стену, становится 20
	public void raWallsCorrection () {
		// Breadth-first fill from every border cell at 0..41. Only walls (5) block it, so ruins
		// let it pass. Old 20s are cleared first so land no longer enclosed loses its mark.
		bool[,] reached = new bool[42, 42];
		Queue<int> queue = new Queue<int> ();
		for (int col = 0; col <= 41; col++) {
			for (int row = 0; row <= 41; row++) {
				if (wallArray[col, row] == 20) wallArray[col, row] = 0;
				if (col == 0 || row == 0 || col == 41 || row == 41) {
					reached[col, row] = true;
					// Packs a cell as col * 42 + row: (3, 7) becomes 133, and 133 / 42 = 3 and 133
					// % 42 = 7 unpack it.
					queue.Enqueue (col * 42 + row);
				}
			}
		}
		int[] dc = { -1, 1, 0, 0 };
		int[] dr = { 0, 0, -1, 1 };
		while (queue.Count > 0) {
			int cell = queue.Dequeue ();
			for (int k = 0; k < 4; k++) {
				int col = cell / 42 + dc[k];
				int row = cell % 42 + dr[k];
				if (col < 0 || col > 41 || row < 0 || row > 41 || reached[col, row] || wallArray[col, row] == 5) continue;
				reached[col, row] = true;
				queue.Enqueue (col * 42 + row);
			}
		}
		for (int col = 1; col <= 40; col++) {
			for (int row = 1; row <= 40; row++) {
				// Only unreached land with no wall or ruin becomes 20. Unreached water keeps its
				// value.
				if (!reached[col, row] && mapArray[col, row] == 5 && wallArray[col, row] == 0) wallArray[col, row] = 20;
			}
		}
	}

	void raRedrawAll () {
		raWallsCorrection ();
		raClearFillLayer ();
		// The -1000 sentinel clears both the wall and the ruin layers before every cell is
		// redrawn.
		raClearWallsLayer (-1000f, -1000f);
		for (int col = 1; col <= 40; col++) {
			for (int row = 1; row <= 40; row++) {
				raDrawWall (col, row);
				if (wallArray[col, row] == 20) {
					raTile ("Prefabs/Fill", "wall_gr20_" + col + "x" + row, "FillLayer", col, row);
				}
			}
		}
	}

	// Стены и руины вокруг клетки
	public void raRedrawWalls (int x, int y, int radius) {
		// Clamps the square to the field and redraws only walls and ruins. Fill tiles are left
		// alone.
		for (int col = x - radius; col <= x + radius; col++) {
			for (int row = y - radius; row <= y + radius; row++) {
				if (col < 1 || col > 40 || row < 1 || row > 40) continue;
				raClearWallsLayer (col - 20.5f, 20.5f - row);
				raDrawWall (col, row);
			}
		}
	}

	void raDrawWall (int col, int row) {
		if (wallArray[col, row] == 5) {
			raTile ("Prefabs/Wall", "wall_" + col + "x" + row, "WallsLayer", col, row);
		}
		if (wallArray[col, row] == 14) {
			raTile ("Prefabs/Ruin", "ruin_" + col + "x" + row, "WallsLayer2", col, row);
		}
	}

	void raTile (string prefab, string name, string layer, int col, int row) {
		GameObject tile = Instantiate (Resources.Load (prefab)) as GameObject;
		// Names carry "col x row" so raClearWallsLayer can find a single tile again.
		tile.name = name;
		tile.transform.parent = GameObject.Find (layer).transform;
		tile.transform.position = new Vector3 (col - 20.5f, 20.5f - row, 4);
	}

	public void raClearFillLayer () {
		raClearLayer ("FillLayer");
	}

	// Стена и руина в клетке с центром (x, y); x не больше -100 - все стены и руины
	public void raClearWallsLayer (float x, float y) {
		if (x <= -100) {
			raClearLayer ("WallsLayer");
			raClearLayer ("WallsLayer2");
			return;
		}
		// Reverses the cell-centre formula: x = col - 20.5 gives col = x + 20.5.
		int col = Mathf.RoundToInt (x + 20.5f);
		int row = Mathf.RoundToInt (20.5f - y);
		raRemove (GameObject.Find ("wall_" + col + "x" + row));
		raRemove (GameObject.Find ("ruin_" + col + "x" + row));
	}

	void raClearLayer (string layer) {
		foreach (Transform child in raChildren (layer)) {
			raRemove (child.gameObject);
		}
	}

	// Отцепляем и гасим перед Destroy, чтобы слой сразу стал короче, а Find больше не находил
	void raRemove (GameObject unit) {
		if (unit != null) {
			unit.transform.parent = null;
			unit.SetActive (false);
			Destroy (unit);
		}
	}

	List<Transform> raChildren (string layer) {
		// A snapshot list, so detaching children during a loop over it does not shift the indices.
		List<Transform> children = new List<Transform> ();
		Transform parent = GameObject.Find (layer).transform;
		for (int i = 0; i < parent.childCount; i++) {
			children.Add (parent.GetChild (i));
		}
		return children;
	}

	// Новая прочность пушек после покупки в магазине
	public void raReHealtCannons () {
		foreach (Transform cannon in raChildren ("CannonsLayer")) {
			CannonController cc = cannon.GetComponent<CannonController> ();
			// Health grows by 2 per market level above 1: pr1 = 3 gives 20 + 4 = 24, and the
			// cannon is fully healed.
			cc.maxCannonHealth = 20 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 - 1) * 2;
			cc.cannonHealth = cc.maxCannonHealth;
		}
	}

	// ИТОГИ: 15..65 за корабль по типу, 75 за целый замок, -15 за разрушенный, 1 за секцию стены
	void raShowResults () {
		int live = 0;
		int dead = 0;
		foreach (Transform castle in raChildren ("CastlesLayer")) {
			if (castle.GetComponent<CastleController> ().health > 0) live++; else dead++;
		}
		PlayerPrefs.SetInt ("livecastle", live);
		PlayerPrefs.SetInt ("deadcastle", dead);
		// Example: two type-1 kills (15 each), one type-6 kill (65) and one lost castle give 30 +
		// 65 - 15 = 80.
		int total = -15 * dead;
		for (int t = 1; t <= 6; t++) {
			total += PlayerPrefs.GetInt ("deadship" + t) * (5 + 10 * t);
		}
		// Board5 показывает замки и стены только после победы
		if (gameVictory) {
			// Only after a win are 75 per standing castle and one per wall or ruin tile added.
			total += 75 * live + raChildren ("WallsLayer").Count + raChildren ("WallsLayer2").Count;
		}
		// The score never goes below 0, and it is added to Money.
		total = Mathf.Max (0, total);
		PlayerPrefs.SetInt ("TotalResult", total);
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + total);
		raSetMode (5);
	}

	// Следующий уровень в той же сцене: улучшения рынка сохраняются, уцелевшие пушки - в запас
	void raNextLevel () {
		// After the last level the savegame is deleted and play returns to the menu.
		if (PlayerPrefs.GetInt ("LevelNum") >= lastLevel) {
			File.Delete (Application.persistentDataPath + "/savegame");
			raGoToMainMenu ();
			return;
		}
		// Surviving cannons go back into the stock before raStartLevel clears their layer.
		PlayerPrefs.SetInt ("MaxCannons", PlayerPrefs.GetInt ("MaxCannons") + GameObject.Find ("CannonsLayer").transform.childCount);
		PlayerPrefs.SetInt ("LevelNum", PlayerPrefs.GetInt ("LevelNum") + 1);
		raStartLevel ();
	}
}
