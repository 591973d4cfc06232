/*
 * Edits a 40 by 40 tile map whose cell centres run from −19.5 to 19.5 on both axes. No grid array
 * is kept: the map is the set of tile objects under Map, and each method reads it back with
 * raycasts at cell centres. UI handlers pick the tool, brush size, panel, save name and per-type
 * ship counts, and the counts are kept in PlayerPrefs. Releasing the right mouse button starts a
 * staged run that FixedUpdate drives through the field i: raBuild edits cells at the build cursor,
 * raClearMap empties the edge layers and raRedrawMap rebuilds edge tiles from the full cells.
 * raMapSaver and raMapLoader write and read a text file of cell values, ship counts and castle
 * positions in one fixed order, and raMapReset, called from Start, must build Map and its layers
 * before any of them runs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every cell query here casts a ray from z = 11 along the negative of this object's forward axis
/// at a cell centre. The factor 2 on the direction does not limit the ray, as the overload used
/// takes no distance. A cell counts as full when the hit collider's SpriteRenderer shows the sprite
/// named grass2x2_4; any other sprite, or no hit at all, is treated as not full.
/// </summary>
public class MapLoadSave : MonoBehaviour
{
    /// <summary>
    /// i is the step counter for the staged rebuild run from FixedUpdate. j is never read.
    /// </summary>
    int i, j;
    /// <summary>
    /// Set by raBro and raReMap. While it is true, each FixedUpdate raises i, and FixedUpdate
    /// clears it once i reaches 4.
    /// </summary>
    bool updating = false;

    /// <summary>
    /// Prefabs assigned in the Inspector. raBuild, raMapLoader and raMapGenerate fill a cell with
    /// gr05, raRedrawMap chooses among the other numbered tiles for edges, and raBuild and
    /// raMapLoader clone castle into Layer2.
    /// </summary>
    [SerializeField]
    GameObject gr01, gr02, gr03, gr04, gr05, gr06, gr07, gr08, gr09, gr10, gr11, gr12, gr13, gr14, gr15, gr16, gr17, gr18, castle;

    /// <summary>
    /// Cloned once per save file by raShowUserSaves; the clone must carry a Text component.
    /// </summary>
    [SerializeField]
    RectTransform textObject;
    /// <summary>
    /// Holds the name raMapSaver writes to. Start and raShowPanel(2) refill it from
    /// UserLevelFileName.txt.
    /// </summary>
    public InputField mapFileName;
    /// <summary>
    /// Content rect of the save list. raShowUserSaves empties it and sets its height to 40 units
    /// per file.
    /// </summary>
    public RectTransform _rect;
    RectTransform _rect2;

    /// <summary>
    /// Read by raBuild and raSetBrushSize. 0, 1 and 2 select a tool, and other values select none.
    /// </summary>
    public int buildMode = 0;
    /// <summary>
    /// Brush radius in whole cells after rounding. In modes 0 and 1, raBuild covers a square 2 ×
    /// curSize + 1 cells on each side.
    /// </summary>
    public float curSize;

    /// <summary>
    /// grass holds the object most recently instantiated, and raMapGenerate runs only while it is
    /// null. map is the root under LevelMap: full tiles from raBuild, raMapLoader and raMapGenerate
    /// sit directly under it, Layer0 and Layer1 hold tiles made by raRedrawMap, and Layer2 holds
    /// castles. _garbage receives old save-list entries before they are destroyed.
    /// </summary>
    GameObject grass, _levelMap, map, layer0, layer1, layer2,
        _cursor, _bcursor, _bcursor2, rightMenu1, rightMenu2, rightMenu3, dobj, _inputFieldObject, obj, _garbage;

    Text txt;

    Camera _camera;

    // Use this for initialization
    void Start()
    {
        _camera = GetComponent<Camera>();

        // GameObject.Find skips inactive objects, so these must be active when Start runs. This is
        // why _bcursor2 is hidden only after its lookup.
        _cursor = GameObject.Find("GameCursor");
        _bcursor = GameObject.Find("BuildCursor");
        _bcursor2 = GameObject.Find("BuildCursor2");
        _bcursor2.SetActive(false);

        rightMenu1 = GameObject.Find("WoodWindowRight1");
        rightMenu2 = GameObject.Find("WoodWindowRight2");
        rightMenu3 = GameObject.Find("WoodWindowRight3");

        _garbage = GameObject.Find("Garbage");

        // Если файла с текущим именем сохраняемого уровня нет, то создаем его с дефолтным значением
        if (!File.Exists(Application.persistentDataPath + "/UserLevelFileName.txt"))
        {
            StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/UserLevelFileName.txt");
            sw.WriteLine("MyLevel000");
            sw.Close();
        }

        // The name read back is either one stored earlier by raSetFileName or the default written
        // just above.
        StreamReader sr = new StreamReader(Application.persistentDataPath + "/UserLevelFileName.txt");
        mapFileName.text = sr.ReadLine();
        sr.Close();

        // Order matters here. raCheckPrefs gives every ship key a value before anything reads it,
        // and raMapReset builds Map and the three layers that raBuild, raRedrawMap and raMapSaver
        // use.
        raCheckPrefs();
        raShowPanel(1);
        raMapReset();
        // raSetBuildMode(1) calls raSetBrushSize(0), so after these two lines the brush is size 0
        // with a 1 × 1 cursor.
        raSetBrushSize(2.0f);
        raSetBuildMode(1);

        // Обнуление карты
        string key;
        // cntr1 runs from 0 to 41 before cntr2 advances, so 42 × 42 = 1764 keys are set, from
        // map0x0 to map41x41. That is one cell wider on each side than the 1 to 40 range
        // raMapLoader writes. No PlayerPrefs.Save is called here.
        int cntr1 = 0, cntr2 = 0;
        while (cntr2 < 42)
        {
            key = "map" + cntr1 + "x" + cntr2;
            PlayerPrefs.SetInt(key, 0);
            cntr1++;
            if (cntr1 > 41) { cntr1 = 0; cntr2++; }
        }
    }

    /// <summary>
    /// i is raised before it is tested. A run started by raBro (i = 0) therefore executes raBuild,
    /// raClearMap and raRedrawMap on three successive fixed steps, and one started by raReMap (i =
    /// 1) begins at raClearMap. At 4, updating is cleared and i stays at 4, so no stage repeats
    /// until one of those methods resets it. Calling raBro during a run restarts it at the build
    /// stage.
    /// </summary>
    void FixedUpdate()
    {
        if (updating == true)
        {
            i = i + 1;
        }

        if (i == 1)
            raBuild();
        if (i == 2)
            raClearMap();
        if (i == 3)
            raRedrawMap();

        if (i >= 4)
            updating = false;

        //===============================
        if (Input.GetMouseButton(2))
        {
            // While the middle button is held, the game cursor follows the mouse's world point on
            // every fixed step. The conversion uses Camera.main.
            _cursor.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    void Update()
    {
        // Releasing the right mouse button applies the current tool at the build cursor and then
        // rebuilds the shoreline. Read once a frame, as the release is a one-frame event.
        if (Input.GetMouseButtonUp(1))
        {
            raBro();
        }
    }

    // Проверка на наличие нужных строк в реестре
    public void raCheckPrefs()
    {
        // Only keys that do not yet exist are created, with 0, and stored values are kept. The
        // single Save at the end writes them out.
        if (!PlayerPrefs.HasKey("shipborn1"))
            PlayerPrefs.SetInt("shipborn1", 0);
        if (!PlayerPrefs.HasKey("shipborn2"))
            PlayerPrefs.SetInt("shipborn2", 0);
        if (!PlayerPrefs.HasKey("shipborn3"))
            PlayerPrefs.SetInt("shipborn3", 0);
        if (!PlayerPrefs.HasKey("shipborn4"))
            PlayerPrefs.SetInt("shipborn4", 0);
        if (!PlayerPrefs.HasKey("shipborn5"))
            PlayerPrefs.SetInt("shipborn5", 0);
        if (!PlayerPrefs.HasKey("shipborn6"))
            PlayerPrefs.SetInt("shipborn6", 0);

        if (!PlayerPrefs.HasKey("shiptotal1"))
            PlayerPrefs.SetInt("shiptotal1", 0);
        if (!PlayerPrefs.HasKey("shiptotal2"))
            PlayerPrefs.SetInt("shiptotal2", 0);
        if (!PlayerPrefs.HasKey("shiptotal3"))
            PlayerPrefs.SetInt("shiptotal3", 0);
        if (!PlayerPrefs.HasKey("shiptotal4"))
            PlayerPrefs.SetInt("shiptotal4", 0);
        if (!PlayerPrefs.HasKey("shiptotal5"))
            PlayerPrefs.SetInt("shiptotal5", 0);
        if (!PlayerPrefs.HasKey("shiptotal6"))
            PlayerPrefs.SetInt("shiptotal6", 0);

        if (!PlayerPrefs.HasKey("castlecount"))
            PlayerPrefs.SetInt("castlecount", 0);

        PlayerPrefs.Save();
    }

    // Broadcast обновления кол-ва кораблей на цифрах горна
    public void raUdpateShipNumbersText()
    {
        // Sends the six built counts and six total counts under upper-case event names. It only
        // reads PlayerPrefs, so listeners get the values stored at the moment of the call.
        Messenger<int>.Broadcast("SHIPBORN1", PlayerPrefs.GetInt("shipborn1"));
        Messenger<int>.Broadcast("SHIPBORN2", PlayerPrefs.GetInt("shipborn2"));
        Messenger<int>.Broadcast("SHIPBORN3", PlayerPrefs.GetInt("shipborn3"));
        Messenger<int>.Broadcast("SHIPBORN4", PlayerPrefs.GetInt("shipborn4"));
        Messenger<int>.Broadcast("SHIPBORN5", PlayerPrefs.GetInt("shipborn5"));
        Messenger<int>.Broadcast("SHIPBORN6", PlayerPrefs.GetInt("shipborn6"));

        Messenger<int>.Broadcast("SHIPTOTAL1", PlayerPrefs.GetInt("shiptotal1"));
        Messenger<int>.Broadcast("SHIPTOTAL2", PlayerPrefs.GetInt("shiptotal2"));
        Messenger<int>.Broadcast("SHIPTOTAL3", PlayerPrefs.GetInt("shiptotal3"));
        Messenger<int>.Broadcast("SHIPTOTAL4", PlayerPrefs.GetInt("shiptotal4"));
        Messenger<int>.Broadcast("SHIPTOTAL5", PlayerPrefs.GetInt("shiptotal5"));
        Messenger<int>.Broadcast("SHIPTOTAL6", PlayerPrefs.GetInt("shiptotal6"));
    }
    // =======================================================================================
    /// <summary>
    /// Запись реестра произведения кораблей конкретного типа
    /// </summary>
    /// <param name="text"></param>
    public void raBorn1(Text text)
    {
        // Each raBornN stores the given Text as key shipbornN and saves at once. int.Parse throws
        // on empty or non-numeric text, and the key then keeps its old value.
        PlayerPrefs.SetInt("shipborn1", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raBorn2(Text text)
    {
        PlayerPrefs.SetInt("shipborn2", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raBorn3(Text text)
    {
        PlayerPrefs.SetInt("shipborn3", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raBorn4(Text text)
    {
        PlayerPrefs.SetInt("shipborn4", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raBorn5(Text text)
    {
        PlayerPrefs.SetInt("shipborn5", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raBorn6(Text text)
    {
        PlayerPrefs.SetInt("shipborn6", int.Parse(text.text));
        PlayerPrefs.Save();
    }
    // =======================================================================================
    /// <summary>
    /// Запись реестра кол-ва кораблей конкретного типа
    /// </summary>
    /// <param name="text"></param>
    public void raTotal1(Text text)
    {
        // Each raTotalN works like raBornN, but for key shiptotalN, with the same parse rule for
        // bad text.
        PlayerPrefs.SetInt("shiptotal1", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raTotal2(Text text)
    {
        PlayerPrefs.SetInt("shiptotal2", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raTotal3(Text text)
    {
        PlayerPrefs.SetInt("shiptotal3", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raTotal4(Text text)
    {
        PlayerPrefs.SetInt("shiptotal4", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raTotal5(Text text)
    {
        PlayerPrefs.SetInt("shiptotal5", int.Parse(text.text));
        PlayerPrefs.Save();
    }

    public void raTotal6(Text text)
    {
        PlayerPrefs.SetInt("shiptotal6", int.Parse(text.text));
        PlayerPrefs.Save();
    }



    // Запись сохраняемого файла
    public void raSetFileName(Text LevelFileNameText)
    {
        // An empty name is ignored. Otherwise the file is overwritten to hold just this one line,
        // which Start and raShowPanel(2) read back into mapFileName, and the LoadLevelNameText
        // label is set to match.
        if (LevelFileNameText.text != string.Empty)
        {
            StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/UserLevelFileName.txt");
            sw.WriteLine(LevelFileNameText.text);
            sw.Close();

            GameObject.Find("LoadLevelNameText").GetComponent<Text>().text = LevelFileNameText.text;
        }
    }

    // Режим работы: (0 - трава; 1 - рельеф; 2 - строения)
    public void raSetBuildMode(int bm)
    {
        // buildMode is assigned first because raSetBrushSize reads it. Each of the three modes
        // resets the brush through raSetBrushSize(0), and any other value is stored without
        // touching the cursor or the brush.
        buildMode = bm;

        if (buildMode == 0)
        {
            _bcursor.GetComponent<SpriteRenderer>().color = new Color(0.0f, 150.0f / 255.0f, 1.0f);
            raSetBrushSize(0.0f);
            _bcursor2.SetActive(false);
        }
        if (buildMode == 1)
        {
            _bcursor.GetComponent<SpriteRenderer>().color = new Color(0.0f, 255.0f, 0.0f);
            raSetBrushSize(0.0f);
            _bcursor2.SetActive(false);
        }
        if (buildMode == 2)
        {
            // In mode 2 the call below is forced to size 1 and gives the cursor a 2 × 2 scale.
            // _bcursor2 is shown only in this mode.
            _bcursor.GetComponent<SpriteRenderer>().color = new Color(255.0f, 255.0f, 255.0f);
            _bcursor2.SetActive(true);
            raSetBrushSize(0.0f);
        }
    }

    // Изменение размера курсора
    public void raSetBrushSize(float brushSize)
    {
        // Mathf.Round sends halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4. In
        // mode 2 the size is fixed at 1, as the castle check in raBuild uses its own 8 × 8 area
        // rather than curSize.
        curSize = Mathf.Round(brushSize);
        if (buildMode > 1) curSize = 1.0f;

        // The cursor scale is 2 × curSize + 1 cells, matching the square raBuild scans: size 2
        // gives a 5 × 5 cursor and a scan from x − 2 to x + 2. Sizes outside 0 to 4 leave the
        // scale unchanged, while curSize still takes the new value.
        if (curSize == 0.0f) _bcursor.transform.localScale = new Vector3(1, 1, 1);
        if (curSize == 1.0f && buildMode <= 1) _bcursor.transform.localScale = new Vector3(3, 3, 1);
        if (curSize == 1.0f && buildMode == 2) _bcursor.transform.localScale = new Vector3(2, 2, 1);
        if (curSize == 2.0f) _bcursor.transform.localScale = new Vector3(5, 5, 1);
        if (curSize == 3.0f) _bcursor.transform.localScale = new Vector3(7, 7, 1);
        if (curSize == 4.0f) _bcursor.transform.localScale = new Vector3(9, 9, 1);
    }

    // Управление справа
    public void raShowPanel(int _panel)
    {
        // 0 hides every panel and 1 to 3 show exactly one. Any other value changes nothing.
        if (_panel == 0)
        {
            rightMenu1.SetActive(false);
            rightMenu2.SetActive(false);
            rightMenu3.SetActive(false);
        }

        if (_panel == 1)
        {
            rightMenu1.SetActive(true);
            rightMenu2.SetActive(false);
            rightMenu3.SetActive(false);
        }

        if (_panel == 2)
        {
            rightMenu1.SetActive(false);
            rightMenu2.SetActive(true);
            rightMenu3.SetActive(false);

            // Opening the second panel reloads the stored save name, replacing whatever was typed
            // into mapFileName since it was last loaded.
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/UserLevelFileName.txt");
            mapFileName.text = sr.ReadLine();
            sr.Close();
        }

        if (_panel == 3)
        {
            // The list is rebuilt before the panel appears, so it reflects the UserMaps folder at
            // the moment of opening.
            raShowUserSaves();
            rightMenu1.SetActive(false);
            rightMenu2.SetActive(false);
            rightMenu3.SetActive(true);
        }
    }

    // Запуск построения и перерисовки карты
    public void raBro()
    {
        // i starts at 0 because FixedUpdate raises it before testing, so the first stage it
        // reaches is raBuild.
        i = 0;
        updating = true;
    }

    // Перерисовка карты
    public void raReMap()
    {
        // Starting at 1 makes the next fixed step land on 2. This skips raBuild and runs only the
        // clear and redraw stages.
        i = 1;
        updating = true;
    }

    // Инструмент построения            
    public void raBuild()
    {
        // Mode 0 scans the brush square around the build cursor and destroys every full tile it
        // finds. Points with nothing under them are skipped, and there is no map-bounds test as in
        // modes 1 and 2.
        if (buildMode == 0)
        {
            float _cx = _bcursor.transform.position.x - curSize, _cy = _bcursor.transform.position.y + curSize;

            while (_cy >= (_bcursor.transform.position.y - curSize))
            {
                RaycastHit hit;
                if (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                {
                    // The tile is found again by its collider's name. Destroy only takes effect at
                    // the end of the frame, so the tile still answers raycasts for the rest of
                    // this call.
                    dobj = GameObject.Find(hit.collider.name);

                    if (hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
                        Destroy(dobj);
                }

                // Each step moves one cell right; past the square's right edge, it goes back to
                // the left edge one row down. The loop ends once the row falls below cursor y −
                // curSize. For curSize 1 with the cursor at (0.5, 0.5), the nine points run from
                // (−0.5, 1.5) to (1.5, −0.5).
                _cx = _cx + 1.0f;
                if (_cx > (_bcursor.transform.position.x + curSize))
                {
                    _cx = _bcursor.transform.position.x - curSize;
                    _cy = _cy - 1.0f;
                }
            }
        }

        // Mode 1 puts a gr05 at z = 10 directly under map on every point of the brush square that
        // lies within −19.5 to 19.5 on both axes and is not already full.
        if (buildMode == 1)
        {
            float _cx = _bcursor.transform.position.x - curSize, _cy = _bcursor.transform.position.y + curSize;

            while (_cy >= (_bcursor.transform.position.y - curSize))
            {
                RaycastHit hit;


                if ((_cx >= -19.5f) && (_cx <= 19.5f) && (_cy >= -19.5f) && (_cy <= 19.5f) && Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                {
                    // A hit on a tile with another sprite, such as an edge tile in Layer0 or
                    // Layer1, still gets a gr05 placed there. In a raBro run, those layers are
                    // rebuilt by the clear and redraw stages that follow.
                    if (hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")
                    {
                        Debug.Log(_cx.ToString() + "   " + (-19.5f + curSize));

                        grass = Instantiate(gr05);
                        grass.transform.position = new Vector3(_cx, _cy, 10.0f);
                        grass.name = "mapObject_" + _cx + "x" + _cy;
                        grass.transform.parent = map.transform;
                    }
                }

                // This second test covers points with nothing under them. It cannot fire after the
                // first branch has placed a tile, because that branch needs a hit at the same
                // point.
                if ((_cx >= -19.5f) && (_cx <= 19.5f) && (_cy >= -19.5f) && (_cy <= 19.5f) && !Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                {
                    grass = Instantiate(gr05);
                    grass.transform.position = new Vector3(_cx, _cy, 10.0f);
                    grass.name = "mapObject_" + _cx + "x" + _cy;
                    grass.transform.parent = map.transform;
                }

                _cx = _cx + 1.0f;
                if (_cx > (_bcursor.transform.position.x + curSize))
                {
                    _cx = _bcursor.transform.position.x - curSize;
                    _cy = _cy - 1.0f;
                }
            }
        }

        // Mode 2 checks the 8 × 8 points at cursor ± 3.5 on both axes; with the cursor at (0, 0)
        // they run from (−3.5, 3.5) to (3.5, −3.5). Any failing point returns at once without
        // placing a castle. A point fails if it lies outside the map, is empty, shows another
        // sprite, or holds an existing castle's position.
        if (buildMode == 2)
        {
            float _cx = _bcursor.transform.position.x - 3.5f, _cy = _bcursor.transform.position.y + 3.5f;

            while (_cy >= (_bcursor.transform.position.y - 3.5f))
            {
                RaycastHit hit;

                // Inside the map, every point must hit a full tile. Another sprite or no hit at
                // all both cancel the placement.
                if ((_cx >= -19.5f) && (_cx <= 19.5f) && (_cy >= -19.5f) && (_cy <= 19.5f) && Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                {
                    if (hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")
                        return;
                }

                if ((_cx >= -19.5f) && (_cx <= 19.5f) && (_cy >= -19.5f) && (_cy <= 19.5f) && !Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                {
                    return;
                }

                // Rearranged, the test asks whether an existing castle's position lies within half
                // a cell of this point on both axes, edges included: cx − 0.5 ≤ px ≤ cx + 0.5 and
                // cy − 0.5 ≤ py ≤ cy + 0.5. Only castle positions are compared. The loop's i is a
                // local that hides the step counter field.
                if (layer2.transform.childCount > 0)
                    for (int i = 0; i < layer2.transform.childCount; i++)
                    {
                        if ((_cx - 0.5f >= (layer2.transform.GetChild(i).position.x - 1.0f)) && (_cx - 0.5f <= layer2.transform.GetChild(i).position.x) && (_cy + 0.5f <= (layer2.transform.GetChild(i).position.y + 1.0f)) && (_cy + 0.5f >= layer2.transform.GetChild(i).position.y))
                        {
                            Debug.Log(i + ".  " + layer2.transform.GetChild(i).position.x + "x" + layer2.transform.GetChild(i).position.y + " - - - " + (_cx - 0.5f) + "x" + (_cy + 0.5f));
                            return;
                        }
                    }

                // Предел по границам карты
                if ((_cx < -19.5f) || (_cx > 19.5f) || (_cy < -19.5f) || (_cy > 19.5f)) return;

                // Stepping is the same as in the brush loops, with the fixed half-width 3.5 in
                // place of curSize.
                _cx = _cx + 1.0f;
                if (_cx > (_bcursor.transform.position.x + 3.5f))
                {
                    _cx = _bcursor.transform.position.x - 3.5f;
                    _cy = _cy - 1.0f;
                }
            }

            // This is reached only when all 64 points pass. The castle takes the cursor's x and y
            // with z = 8 under Layer2, which raMapSaver writes out and raDeleteCastles clears.
            grass = Instantiate(castle);
            grass.transform.position = new Vector3(_bcursor.transform.position.x, _bcursor.transform.position.y, 8.0f);
            grass.name = "castleObject_" + _cx + "x" + _cy;
            grass.transform.parent = layer2.transform;
        }

        // Modes 0 and 1 and unknown modes also reach this line, and an early return in mode 2
        // skips it. In either case, the surrounding raBro run still goes on to the clear and
        // redraw stages.
        Debug.Log("raBuild выполнен");
    }

    // Начало генерации уровня
    public void raMapGenerate()
    {
        // The test uses Unity's null comparison. Generation therefore runs only before anything
        // has been instantiated into grass, or after that last object has been destroyed.
        if (grass == null)
        {
            Debug.Log("Генерация уровня...");

            float _cx, _cy;
            int _rndTile = 5;

            // The loop walks cell corners: x from −20 to 19 and y from 20 down to −19, giving 40
            // rows of 40. Each tile is shifted half a cell to the centre, so corner (−20, 20)
            // gives a tile at (−19.5, 19.5, 10), the same centres the raycasts use. Names keep the
            // corner values.
            _cx = -20.0f;
            _cy = 20.0f;

            int counter = 0;
            while (_cy > -20.0f)
            {
                // _rndTile is set to 5 on every pass, so only the gr05 branch of the chain below
                // runs. The grid is filled with 1600 gr05 tiles under map.
                _rndTile = 5;
                if (_rndTile == 1)
                {
                    grass = Instantiate(gr01);
                }
                if (_rndTile == 2)
                {
                    grass = Instantiate(gr02);
                }
                if (_rndTile == 3)
                {
                    grass = Instantiate(gr03);
                }
                if (_rndTile == 4)
                {
                    grass = Instantiate(gr04);
                }
                if (_rndTile == 5)
                {
                    grass = Instantiate(gr05);
                }
                if (_rndTile == 6)
                {
                    grass = Instantiate(gr06);
                }
                if (_rndTile == 7)
                {
                    grass = Instantiate(gr07);
                }
                if (_rndTile == 8)
                {
                    grass = Instantiate(gr08);
                }
                if (_rndTile == 9)
                {
                    grass = Instantiate(gr09);
                }
                if (_rndTile == 10)
                {
                    grass = Instantiate(gr10);
                }
                if (_rndTile == 11)
                {
                    grass = Instantiate(gr11);
                }
                if (_rndTile == 12)
                {
                    grass = Instantiate(gr12);
                }
                if (_rndTile == 13)
                {
                    grass = Instantiate(gr13);
                }

                grass.transform.position = new Vector3(_cx + 0.5f, _cy - 0.5f, 10.0f);
                grass.name = "mapObject_" + _cx + "x" + _cy;
                grass.transform.parent = map.transform;

                counter++;
                _cx++;
                if (_cx > 19.0f)
                {
                    _cx = -20.0f;
                    _cy--;
                }
            }
        }
    }

    // Очистка основного уровня
    public void raClearMap()
    {
        // Only the two edge layers are replaced; full tiles directly under map and castles in
        // Layer2 stay. Destroy is deferred to the end of the frame, but the new, empty layers
        // exist at once for raRedrawMap to fill.
        Destroy(layer0);
        Destroy(layer1);

        layer0 = new GameObject();
        layer0.name = "Layer0";
        layer0.transform.parent = map.transform;

        layer1 = new GameObject();
        layer1.name = "Layer1";
        layer1.transform.parent = map.transform;

        Debug.Log("raClearMap выполнен");
    }

    // Перерисовка карты с учетом всех спрайтов
    public void raRedrawMap()
    {
        // Layer0 is switched off for the whole redraw, which disables the colliders of every tile
        // under it. Edge tiles it holds or gains during the passes below are therefore not seen by
        // these raycasts, while Layer1 stays active. It is switched back on at the end.
        layer0.SetActive(false);
        float _cx, _cy;

        // Pass 1 visits each cell centre row by row from the top left. For a full cell, it places
        // a straight edge on each side whose three cells are all empty: gr02 one cell above, gr08
        // below, gr04 left and gr06 right. Each is placed only if that cell lies inside the map.
        _cx = -19.5f;
        _cy = 19.5f;

        while (_cy >= -19.5f)
        {
            // Every && chain short-circuits and all its raycasts share hit. The sprite test reads
            // the hit at the cell itself only because that raycast comes directly before it, so
            // reordering the terms would test a neighbour's hit instead.
            RaycastHit hit;

            // ===================================================================
            if (!Physics.Raycast(new Vector3(_cx - 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx + 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4" &&
                (_cy + 1.0f <= 19.5f))
            {
                grass = Instantiate(gr02);
                grass.name = "mapObject_gr02_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy + 1, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx - 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx + 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4" &&
                (_cy - 1.0f >= -19.5f))
            {
                grass = Instantiate(gr08);
                grass.name = "mapObject_gr08_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy - 1, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx - 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx - 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4" &&
                (_cx - 1.0f >= -19.5f))
            {
                grass = Instantiate(gr04);
                grass.name = "mapObject_gr04_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx - 1, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx + 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) &&
                !Physics.Raycast(new Vector3(_cx + 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4" &&
                (_cx + 1.0f <= 19.5f))
            {
                grass = Instantiate(gr06);
                grass.name = "mapObject_gr06_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx + 1, _cy, 10.0f);
            }
            // ===================================================================

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        // ===================================================

        _cx = -19.5f;
        // Pass 2 fills outer corners. A cell that is not full gets a corner tile when its two
        // neighbours toward one corner are not full but the diagonal cell between them is: gr01
        // for right and down, gr03 for left and down, gr09 for left and up, gr07 for right and up.
        // Points outside the map hit nothing, so they count as not full.
        _cy = 19.5f;
        while (_cy >= -19.5f)
        {
            // For example, a lone full cell at (0.5, 0.5) gets gr02, gr08, gr04 and gr06 from pass
            // 1 at (0.5, 1.5), (0.5, −0.5), (−0.5, 0.5) and (1.5, 0.5). Because those sit in the
            // disabled Layer0, this pass then adds gr01 at (−0.5, 1.5), gr03 at (1.5, 1.5), gr09
            // at (1.5, −0.5) and gr07 at (−0.5, −0.5).
            RaycastHit hit;

            // ===================================================================
            if ((!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                Physics.Raycast(new Vector3(_cx + 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
            {
                grass = Instantiate(gr01);
                grass.name = "mapObject_gr01_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if ((!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                Physics.Raycast(new Vector3(_cx - 1, _cy - 1, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
            {
                grass = Instantiate(gr03);
                grass.name = "mapObject_gr03_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if ((!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                Physics.Raycast(new Vector3(_cx - 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
            {
                grass = Instantiate(gr09);
                grass.name = "mapObject_gr09_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if ((!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                (!Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) ||
                (Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")) &&
                Physics.Raycast(new Vector3(_cx + 1, _cy + 1, 11.0f), -transform.forward * 2, out hit) &&
                hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
            {
                grass = Instantiate(gr07);
                grass.name = "mapObject_gr07_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }
            // ===================================================================

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        // ===================================================================

        _cx = -19.5f;
        // Pass 3 puts gr14 into Layer1 on a cell with no hit at all whose four orthogonal
        // neighbours are all full, such as a one-cell hole.
        _cy = 19.5f;
        while (_cy >= -19.5f)
        {
            RaycastHit hit;

            // ===================================================================
            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy + 0.0f, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy + 0.0f, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr14);
                grass.name = "mapObject_gr14_" + _cx + "x" + _cy;
                grass.transform.parent = layer1.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }
            // ===================================================================

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        // ===================================================================

        _cx = -19.5f;
        // Pass 4 puts tiles into Layer1 on cells with no hit and three full orthogonal neighbours.
        // gr15 needs left, below and above; gr16 right, below and above; gr17 above, left and
        // right; gr18 below, left and right. Unlike pass 2, the cell must have no hit at all, not
        // just a sprite other than grass2x2_4.
        _cy = 19.5f;
        while (_cy >= -19.5f)
        {
            RaycastHit hit;

            // ===================================================================
            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr15);
                grass.name = "mapObject_gr15_" + _cx + "x" + _cy;
                grass.transform.parent = layer1.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr16);
                grass.name = "mapObject_gr16_" + _cx + "x" + _cy;
                grass.transform.parent = layer1.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr17);
                grass.name = "mapObject_gr17_" + _cx + "x" + _cy;
                grass.transform.parent = layer1.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy - 0.0f, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy - 0.0f, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr18);
                grass.name = "mapObject_gr18_" + _cx + "x" + _cy;
                grass.transform.parent = layer1.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            // ===================================================================

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        // ===================================================================

        _cx = -19.5f;
        // Pass 5 puts inner corners into Layer0 on cells with no hit and two full orthogonal
        // neighbours: gr10 for right and below, gr12 for left and below, gr11 for left and above,
        // gr13 for right and above. With (1.5, 0.5) and (0.5, −0.5) full and (0.5, 0.5) empty,
        // gr10 goes to (0.5, 0.5).
        _cy = 19.5f;
        while (_cy >= -19.5f)
        {
            RaycastHit hit;

            // ===================================================================
            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr10);
                grass.name = "mapObject_gr10_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy - 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr12);
                grass.name = "mapObject_gr12_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx - 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr11);
                grass.name = "mapObject_gr11_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit) &&
                (Physics.Raycast(new Vector3(_cx + 1, _cy, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4") &&
                (Physics.Raycast(new Vector3(_cx + 0.0f, _cy + 1, 11.0f), -transform.forward * 2, out hit) && hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4"))
            {
                grass = Instantiate(gr13);
                grass.name = "mapObject_gr13_" + _cx + "x" + _cy;
                grass.transform.parent = layer0.transform;
                grass.transform.position = new Vector3(_cx, _cy, 10.0f);
            }

            // ===================================================================

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        // Re-enabling Layer0 lets its tiles show and be hit by later raycasts again.
        layer0.SetActive(true);
        Debug.Log("raRedrawMap выполнен");
    }

    // Сохранение карты в файл
    public void raMapSaver()
    {
        // An empty name cancels the save before anything is created. Otherwise UserMaps is created
        // if it does not exist, and UserMaps/<name> is overwritten, with no extension added.
        if (mapFileName.text == string.Empty)
        {
            Debug.Log("Запись в файл отменена! Пустое имя файла.");
            return;
        }

        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/UserMaps"))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/UserMaps");
        }

        string path = Application.persistentDataPath + "/UserMaps/" + mapFileName.text;

        StreamWriter saver = new StreamWriter(path);



        // The file holds one value per line. First come 1600 cells in row order from (−19.5, 19.5)
        // rightwards then down, written as 5 for a full cell and 0 for any other sprite or none.
        // Then come shipborn1–6, shiptotal1–6, the castle count, and x, y and z for each castle.
        // With two castles that makes 1600 + 12 + 1 + 6 = 1619 lines, and raMapLoader reads them
        // back in the same order.
        float _cx = -19.5f, _cy = 19.5f;

        while (_cy >= -19.5f)
        {
            RaycastHit hit;

            // Both raycasts give the same answer within this call. Each cell therefore writes
            // exactly one line, which keeps the 1600-line block aligned for the loader.
            if (Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
            {
                if (hit.collider.GetComponent<SpriteRenderer>().sprite.name == "grass2x2_4")
                    saver.WriteLine(5);
                if (hit.collider.GetComponent<SpriteRenderer>().sprite.name != "grass2x2_4")
                    saver.WriteLine(0);
            }

            if (!Physics.Raycast(new Vector3(_cx, _cy, 11.0f), -transform.forward * 2, out hit))
                saver.WriteLine(0);

            _cx++;
            if (_cx > 19.5f)
            {
                _cx = -19.5f;
                _cy--;
            }
        }

        saver.WriteLine(PlayerPrefs.GetInt("shipborn1"));
        saver.WriteLine(PlayerPrefs.GetInt("shipborn2"));
        saver.WriteLine(PlayerPrefs.GetInt("shipborn3"));
        saver.WriteLine(PlayerPrefs.GetInt("shipborn4"));
        saver.WriteLine(PlayerPrefs.GetInt("shipborn5"));
        saver.WriteLine(PlayerPrefs.GetInt("shipborn6"));

        saver.WriteLine(PlayerPrefs.GetInt("shiptotal1"));
        saver.WriteLine(PlayerPrefs.GetInt("shiptotal2"));
        saver.WriteLine(PlayerPrefs.GetInt("shiptotal3"));
        saver.WriteLine(PlayerPrefs.GetInt("shiptotal4"));
        saver.WriteLine(PlayerPrefs.GetInt("shiptotal5"));
        saver.WriteLine(PlayerPrefs.GetInt("shiptotal6"));

        // The writer formats these floats in the current culture, and raMapLoader parses them with
        // Convert.ToSingle, which also uses the current culture.
        saver.WriteLine(layer2.transform.childCount);
        if (layer2.transform.childCount > 0)
            for (int i = 0; i < layer2.transform.childCount; i++)
            {
                saver.WriteLine(layer2.transform.GetChild(i).transform.position.x);
                saver.WriteLine(layer2.transform.GetChild(i).transform.position.y);
                saver.WriteLine(layer2.transform.GetChild(i).transform.position.z);
            }

        saver.Close();
        Debug.Log("Файл записан. " + path);
    }

    // Загрузка карты из файла
    public void raMapLoader(Text filename)
    {
        // An empty name returns before anything changes. Otherwise raMapReset runs before the
        // existence check, so a name with no matching file leaves an empty map.
        if (filename.text == string.Empty)
        {
            Debug.Log("Загрузка из файла отменена! Пустое имя файла.");
            return;
        }

        raMapReset();
        string path = Application.persistentDataPath + "/UserMaps/" + filename.text;

        if (File.Exists(path))
        {
            // _x and _y run from 1 to 40 in the saver's row order, and each value is also stored
            // as the PlayerPrefs key map<x>x<y>. Cell (1, 1) becomes the tile position (1 − 20.5,
            // −1 + 20.5) = (−19.5, 19.5).
            int _x = 1, _y = 1;

            using StreamReader loader = new StreamReader(path);

            while (_y < 41)
            {
                // int.Parse throws if the file ends early, because ReadLine then returns null, or
                // if a line is not an integer. The load then stops with the map only partly
                // rebuilt.
                int k = int.Parse(loader.ReadLine());

                string pn = "map" + _x + "x" + _y;
                PlayerPrefs.SetInt(pn, k);

                // Only 5 creates a tile, placed at z = 0. Any other number leaves the cell empty,
                // though it is still stored in PlayerPrefs.
                if (k == 5)
                {
                    grass = Instantiate(gr05);
                    grass.transform.position = new Vector3(_x - 20.5f, -_y + 20.5f, 0);
                    grass.name = "mapObject_" + _x + "x" + _y;
                    grass.transform.parent = map.transform;
                }

                _x++;
                if (_x > 40)
                {
                    _x = 1;
                    _y++;
                }
            }

            // The shoreline is rebuilt in the next fixed steps (raReMap), once the old map's tiles
            // destroyed by raMapReset are gone. The remaining lines hold only counts and castles.
            raReMap();

            // The next twelve lines replace the stored ship counts in the order the saver wrote
            // them. raUdpateShipNumbersText is not called here, so listeners see the new values
            // only when it next runs.
            PlayerPrefs.SetInt("shipborn1", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shipborn2", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shipborn3", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shipborn4", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shipborn5", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shipborn6", int.Parse(loader.ReadLine()));

            PlayerPrefs.SetInt("shiptotal1", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shiptotal2", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shiptotal3", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shiptotal4", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shiptotal5", int.Parse(loader.ReadLine()));
            PlayerPrefs.SetInt("shiptotal6", int.Parse(loader.ReadLine()));

            // This Save writes the cell keys and counts set so far. castlecount and the castle
            // keys below are set after it.
            PlayerPrefs.Save();

            // castlecount is read again on each pass of the loop below. Each castle takes three
            // lines, x, y and z, which are stored as castlex<i>, castley<i> and castlez<i> and
            // used to rebuild it under Layer2 at that exact position. The name uses _x and _y,
            // which are 1 and 41 once the cell loop has ended.
            PlayerPrefs.SetInt("castlecount", int.Parse(loader.ReadLine()));
            if (PlayerPrefs.GetInt("castlecount") > 0)
            {
                float castlex, castley, castlez;
                for (int i = 0; i < PlayerPrefs.GetInt("castlecount"); i++)
                {
                    castlex = System.Convert.ToSingle(loader.ReadLine());
                    castley = System.Convert.ToSingle(loader.ReadLine());
                    castlez = System.Convert.ToSingle(loader.ReadLine());
                    PlayerPrefs.SetFloat("castlex" + i, castlex);
                    PlayerPrefs.SetFloat("castley" + i, castley);
                    PlayerPrefs.SetFloat("castlez" + i, castlez);

                    grass = Instantiate(castle);
                    grass.transform.position = new Vector3(castlex, castley, castlez);
                    grass.name = "castleObject_" + _x + "x" + _y;
                    grass.transform.parent = layer2.transform;
                }
            }

            loader.Close();
            Debug.Log("Файл загружен. " + path);
        }
    }

    // Показать пользовательские сохранения
    public void raShowUserSaves()
    {
        // Old entries are moved under _garbage before that holder is destroyed. Reparenting takes
        // effect at once while Destroy is deferred, so the while loop sees childCount fall to 0
        // and the new list starts from an empty content rect. A fresh Garbage holder is then made
        // for the next call.
        int childCount = _rect.childCount;
        if (childCount > 0)
        {
            while (_rect.childCount > 0)
            {
                _rect.GetChild(0).transform.parent = _garbage.transform;
            }

            Destroy(_garbage);
            _garbage = new GameObject();
            _garbage.name = "Garbage";
        }

        if (!Directory.Exists(Application.persistentDataPath + "/UserMaps"))
        {
            Debug.Log("Директория с сохранениями не найдена!");
            return;
        }

        // Every file in UserMaps is listed, each adding 40 units of content height (three files
        // give 120), and the content is moved back to its origin. Labels show the file name
        // without its extension. SetParent with false keeps the prefab's local layout rather than
        // its world position.
        string[] files = Directory.GetFiles(Application.persistentDataPath + "/UserMaps", "*.*");
        _rect.sizeDelta = new Vector2(0, files.Length * 40);
        _rect.localPosition = new Vector3(0, 0, 0);

        for (int f = 0; f < files.Length; f++)
        {
            txt = Instantiate(textObject).GetComponent<Text>();
            txt.text = Path.GetFileNameWithoutExtension(files[f]);
            txt.transform.SetParent(_rect, false);
        }
    }

    public void raMapReset()
    {
        // Destroying map takes all its children with it, including the full tiles and the three
        // layers. The new Map is placed under the scene object LevelMap. The layers are created
        // after it because each is parented to it, and raBuild, raClearMap, raRedrawMap and
        // raMapSaver all expect them to exist.
        Destroy(map);

        _levelMap = GameObject.Find("LevelMap");
        map = new GameObject();
        map.name = "Map";
        map.transform.parent = _levelMap.transform;

        Destroy(layer0);
        Destroy(layer1);
        Destroy(layer2);

        layer0 = new GameObject();
        layer0.name = "Layer0";
        layer0.transform.parent = map.transform;

        layer1 = new GameObject();
        layer1.name = "Layer1";
        layer1.transform.parent = map.transform;

        layer2 = new GameObject();
        layer2.name = "Layer2";
        layer2.transform.parent = map.transform;
    }

    public void raDeleteCastles()
    {
        // Layer2 is replaced with an empty holder under the current map, while tiles, edge layers
        // and the castle keys in PlayerPrefs stay. raMapSaver reads the new, empty layer at once,
        // so a save made right after records 0 castles.
        Destroy(layer2);

        layer2 = new GameObject();
        layer2.name = "Layer2";
        layer2.transform.parent = map.transform;
    }
}
