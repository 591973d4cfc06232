/*
 * Runs a map editor on a 40 by 40 cell grid. Clicks erase or paint ground in mapArray or place
 * castle objects, and raRedrawMap then makes the scene's tile objects match the array. Each tile
 * and castle is a scene object whose name encodes its cell or cursor position, so the code finds
 * and checks objects by name instead of keeping references. State lives in mapArray, editorMode
 * and the children of CastlesLayer. Maps are saved to and loaded from plain text files in a
 * UserMaps folder under the persistent data path, in a fixed line order that raSaveMap and
 * raLoadMap must share.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;


public class EditorController : MonoBehaviour 
{
    /// <summary>
    /// Selects what a right click does: 0 erases ground, 1 paints ground, 2 places a castle, and
    /// any other value does nothing. Start sets it to 1.
    /// </summary>
    public int editorMode = 0;

    /// <summary>
    /// Cell values are 0 for empty and 5 for ground. The array is 45 by 45, but the loops here
    /// cover only indices 1 through 40 on each axis.
    /// </summary>
    public int[,] mapArray;

    void Start()
    {
        mapArray = new int[45, 45];
        editorMode = 1; // начальный режим редактора - суша
        // Creates the folder that saving, loading and the file list use; a folder that already
        // exists is left as it is.
        Directory.CreateDirectory(Application.persistentDataPath + "/UserMaps");
    }

    void Update()
    {

    }


    public void raRightButtonClick()
    {
        // нажатие на игровое поле правой кнопкой мыши
        // в зависимости от режима редактирования, выполняем разные действия

        if (editorMode == 0)
        {
            // размер кисти
            float m_x = GameObject.Find("BuildCursor").transform.position.x + 40;
            float m_y = GameObject.Find("BuildCursor").transform.position.y + 40;

            // Adding 40 first keeps the value positive for any cursor right of -40, so the int
            // cast rounds down. Example: a cursor at (-20, 19) gives m_x 20 and m_y 59, so buildX
            // = 20 + 1 - 40 + 20 = 1 and buildY = 40 - (59 - 40 + 20) = 1, the top-left cell. A
            // cursor at (19, -20) gives cell (40, 40).
            int buildX = (int)m_x + 1 - 40 + 20;
            int buildY = 40 - ((int)m_y + 0 - 40 + 20);

            Debug.Log(buildX + " x " + buildY);


            // A brush of size 1 sets only the cell under the cursor.
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 1)
                mapArray[buildX, buildY] = 0;

            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value > 1)
            {
                // A slider value of n covers a square of side 2n - 1 centred on the cursor cell.
                // For example, value 3 gives br_size 2 and a 5 by 5 square.
                int br_size = (int)GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value - 1;

                int xx = buildX - br_size;
                int yy = buildY - br_size;

                // Walks the square row by row: xx runs across, then wraps back to the left edge
                // while yy moves down one row.
                while (yy <= buildY + br_size)
                {
                    // Cells outside 1 to 40 are skipped, so a brush at the map edge is clipped
                    // instead of writing past the grid.
                    if (xx > 0 && xx < 41 && yy > 0 && yy < 41)
                        mapArray[xx, yy] = 0;

                    xx++;

                    if (xx > buildX + br_size)
                    {
                        xx = buildX - br_size;
                        yy++;
                    }
                }
            }

            // Erasing only changes the array; this redraw destroys the tile objects of the cleared
            // cells.
            raRedrawMap();

        }

        if (editorMode == 1) // режим отрисовки Суши
        {
            // размер кисти
            float m_x = GameObject.Find("BuildCursor").transform.position.x + 40;
            float m_y = GameObject.Find("BuildCursor").transform.position.y + 40;

            // Uses the same cursor-to-cell mapping and brush square as the erase branch, but
            // writes 5 instead of 0.
            int buildX = (int)m_x + 1 - 40 + 20;
            int buildY = 40 - ((int)m_y + 0 - 40 + 20);

            Debug.Log(buildX + " x " + buildY);


            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 1)
                mapArray[buildX, buildY] = 5;

            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value > 1)
            {
                int br_size = (int)GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value - 1;

                int xx = buildX - br_size;
                int yy = buildY - br_size;

                while (yy <= buildY + br_size)
                {
                    if (xx > 0 && xx < 41 && yy > 0 && yy < 41)
                        mapArray[xx, yy] = 5; // ground

                    xx++;

                    if (xx > buildX + br_size)
                    {
                        xx = buildX - br_size;
                        yy++;
                    }
                }
            }

            // Creates a tile object for each newly painted cell.
            raRedrawMap();

        }

        if (editorMode == 2) // режим расстановки замков
        {



            // A castle's name holds the raw cursor position. If a castle already stands at that
            // position, the click does nothing, so each spot holds at most one castle.
            if (GameObject.Find("castle_" + GameObject.Find("BuildCursor").transform.position.x + "x" + GameObject.Find("BuildCursor").transform.position.y) != null)
            {
                return;
            }

            GameObject create_castle = Instantiate(Resources.Load("Prefabs/Castle")) as GameObject;
            create_castle.name = "castle_" + GameObject.Find("BuildCursor").transform.position.x + "x" + GameObject.Find("BuildCursor").transform.position.y;
            create_castle.transform.parent = GameObject.Find("CastlesLayer").transform;
            // The 0.5 offset centres the castle on the cell, as raRedrawMap does for tiles. z 4
            // puts it at a different depth from the ground tiles at z 5.
            create_castle.transform.position = new Vector3(GameObject.Find("BuildCursor").transform.position.x + 0.5f, GameObject.Find("BuildCursor").transform.position.y + 0.5f, 4);

        }
    }

    /// <summary>
    /// Clears cells 1 to 40 in the array only; the scene tiles stay until raRedrawMap runs.
    /// </summary>
    public void raResetMap()
    {

        int xx = 1;
        int yy = 1;

        while (yy <= 40)
        {
            mapArray[xx, yy] = 0;

            xx++;

            if (xx > 40)
            {
                xx = 1;
                yy++;
            }
        }
    }

    /// <summary>
    /// Brings the tile objects in line with mapArray without rebuilding them. A cell of 5 gets a
    /// gr05 object if none with its name exists, and a cell of 0 loses its object. Any other value
    /// leaves the cell's object as it is.
    /// </summary>
    public void raRedrawMap()
    {
        int xx = 1;
        int yy = 1;

        // рисуем суши
        while (yy <= 40)
        {
            if (mapArray[xx, yy] == 5 && GameObject.Find("gr05_" + xx + "x" + yy) == null)
            {
                GameObject create_gr = Instantiate(Resources.Load("Prefabs/gr05")) as GameObject;
                create_gr.name = "gr05_" + xx + "x" + yy;
                create_gr.transform.parent = GameObject.Find("GroundLayer").transform;
                // Inverts the click mapping: cell (1, 1) goes to (-19.5, 19.5), the centre of the
                // cursor square at (-20, 19). y is negated so that row numbers grow downward.
                create_gr.transform.position = new Vector3(xx - 20.5f, -(yy - 20.5f), 5);
            }

            if (mapArray[xx, yy] == 0 && GameObject.Find("gr05_" + xx + "x" + yy) != null)
                Destroy(GameObject.Find("gr05_" + xx + "x" + yy));


            xx++;

            if (xx > 40)
            {
                xx = 1;
                yy++;
            }
        }
    }

    /// <summary>
    /// Removes castles by moving them under Garbage and then destroying that object. Reparenting
    /// takes effect at once while Destroy waits until the end of the frame, so CastlesLayer is
    /// empty right away. This lets raLoadMap add new castles to it in the same call.
    /// </summary>
    public void raDeleteCastles()
    {
        if (GameObject.Find("CastlesLayer").transform.childCount == 0)
            return;



        // The loop stops after 100 castles per call.
        for (int ss = 0; GameObject.Find("CastlesLayer").transform.childCount > 0 && ss < 100; ss++)
        {
            string del_name = GameObject.Find("CastlesLayer").transform.GetChild(0).name;

            GameObject.Find(del_name).transform.parent = GameObject.Find("Garbage").transform;
        }

        // A new empty Garbage object is made so that the next call finds one.
        Destroy(GameObject.Find("Garbage"));

        GameObject create_garbage = new GameObject();
        create_garbage.name = "Garbage";
    }

    public void raSetEditorMode(int mode)
    {
        editorMode = mode;
    }

    /// <summary>
    /// Shows one of three panels by moving it to x 400 and the other two to x 640. Values other
    /// than 0, 1 and 2 move nothing.
    /// </summary>
    public void raShowRightBorder(int border)
    {
        // 3 разных панели с 3 разными изображениями
        if (border == 0)
        {
            GameObject.Find("WoodWindowRight1").transform.localPosition = new Vector3(400, 0, 0);
            GameObject.Find("WoodWindowRight2").transform.localPosition = new Vector3(640, 0, 0);
            GameObject.Find("WoodWindowRight3").transform.localPosition = new Vector3(640, 0, 0);
        }

        if (border == 1)
        {
            GameObject.Find("WoodWindowRight1").transform.localPosition = new Vector3(640, 0, 0);
            GameObject.Find("WoodWindowRight2").transform.localPosition = new Vector3(400, 0, 0);
            GameObject.Find("WoodWindowRight3").transform.localPosition = new Vector3(640, 0, 0);
        }

        if (border == 2)
        {
            GameObject.Find("WoodWindowRight1").transform.localPosition = new Vector3(640, 0, 0);
            GameObject.Find("WoodWindowRight2").transform.localPosition = new Vector3(640, 0, 0);
            GameObject.Find("WoodWindowRight3").transform.localPosition = new Vector3(400, 0, 0);
        }
    }


    public void raShowSavedFiles()
    {
        // SetParent(null) lowers childCount at once. Destroy alone is deferred, so without the
        // reparenting the loop would never end.
        while (GameObject.Find("LevelFileList").transform.childCount > 0)
        {
            Transform child = GameObject.Find("LevelFileList").transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }


        // Lists every file in the folder, whatever its extension.
        string[] files = Directory.GetFiles(Application.persistentDataPath + "/UserMaps", "*.*");

        Debug.Log("raShowSavedFiles: " + files.Length);

        for (int f = 0; f < files.Length; f++)
        {
            GameObject create_text = Instantiate(Resources.Load("Prefabs/LevelFileText")) as GameObject;
            create_text.GetComponent<Text>().text = Path.GetFileName(files[f]);
            // Passing false keeps the prefab's local layout instead of its world position.
            create_text.transform.SetParent(GameObject.Find("LevelFileList").transform, false);
        }
    }

    /// <summary>
    /// Writes one value per line: 1600 cells row by row, then the six Born and six Total fields,
    /// then the castle count and three lines per castle. raLoadMap reads the lines in exactly this
    /// order, so any change must be made in both methods.
    /// </summary>
    public void raSaveMap()
    {
        string fileName = GameObject.Find("LevelName").GetComponent<InputField>().text;


        string path = Application.persistentDataPath + "/UserMaps/" + fileName;

        StreamWriter writer = new StreamWriter(path); // Внимание! StreamWriter перезаписывает файл

        int xx = 1;
        int yy = 1;

        while (yy <= 40)
        {

            writer.WriteLine(mapArray[xx, yy]);

            xx++;

            if (xx > 40)
            {
                xx = 1;
                yy++;
            }
        }

        writer.WriteLine(GameObject.Find("ShipsLevel1Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel2Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel3Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel4Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel5Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel6Born").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel1Total").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel2Total").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel3Total").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel4Total").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel5Total").GetComponent<InputField>().text);
        writer.WriteLine(GameObject.Find("ShipsLevel6Total").GetComponent<InputField>().text);


        // CASTLES
        writer.WriteLine(GameObject.Find("CastlesLayer").transform.childCount);

        for (int ss = 0; ss < GameObject.Find("CastlesLayer").transform.childCount; ss++)
        {
            // These are world positions, so they include the +0.5 centring offset.
            writer.WriteLine(GameObject.Find("CastlesLayer").transform.GetChild(ss).transform.position.x);
            writer.WriteLine(GameObject.Find("CastlesLayer").transform.GetChild(ss).transform.position.y);
            // raLoadMap reads this third value into tmp_pos_z but places every castle at z 4.
            writer.WriteLine("8");
        }


        writer.Close();
    }



    public void raLoadMap()
    {
        // Castles are cleared first so the loaded ones don't mix with the old ones.
        raDeleteCastles();

        string fileName = GameObject.Find("LevelName").GetComponent<InputField>().text;

        string path = Application.persistentDataPath + "/UserMaps/" + fileName;

        using StreamReader reader = new StreamReader(path);

        int xx = 1;
        int yy = 1;

        while (yy <= 40)
        {
            // Convert.ToInt32 turns a null line past the end of the file into 0 and throws on text
            // that isn't a number.
            mapArray[xx, yy] = Convert.ToInt32(reader.ReadLine());

            xx++;

            if (xx > 40)
            {
                xx = 1;
                yy++;
            }
        }

        GameObject.Find("ShipsLevel1Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel2Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel3Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel4Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel5Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel6Born").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel1Total").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel2Total").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel3Total").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel4Total").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel5Total").GetComponent<InputField>().text = reader.ReadLine();
        GameObject.Find("ShipsLevel6Total").GetComponent<InputField>().text = reader.ReadLine();


        string line = reader.ReadLine();
        int number_of_castles = Convert.ToInt32(line);
        for (int j = 0; j < number_of_castles; j++)
        {
            float tmp_pos_x = Convert.ToSingle(reader.ReadLine());
            float tmp_pos_y = Convert.ToSingle(reader.ReadLine());
            float tmp_pos_z = Convert.ToSingle(reader.ReadLine());


            GameObject create_castle = Instantiate(Resources.Load("Prefabs/Castle")) as GameObject;
            // Loaded positions already include the +0.5 offset; it is taken off again, so the name
            // is the one a click at the same spot makes and finds.
            create_castle.name = "castle_" + (tmp_pos_x - 0.5f) + "x" + (tmp_pos_y - 0.5f);
            create_castle.transform.parent = GameObject.Find("CastlesLayer").transform;
            create_castle.transform.position = new Vector3(tmp_pos_x, tmp_pos_y, 4);
        }


        reader.Close();



        // Tiles are synced only here, after every cell has been read.
        raRedrawMap();
    }


    public void raGoToMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void raNewMap()
    {
        // Order matters: the reset clears the array, and the redraw then removes the ground tiles
        // that the reset left in the scene.
        raResetMap();
        raDeleteCastles();
        raRedrawMap();
    }
}
