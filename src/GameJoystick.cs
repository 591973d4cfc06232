/*
 * Drives one shared world cursor ("GameCursor") from two sources, and turns its position into a
 * build cursor and a build-allowed flag for each game mode. The on-screen joystick handlers store
 * a direction in x and y, and Update turns that direction into per-frame movement. A mouse press
 * steps the cursor toward the point that OnGUI last converted into world space. After moving and
 * clamping the cursor, Update saves its position to PlayerPrefs and, by the "GameMode" pref, snaps
 * the build cursor to castles (mode 0), to a 2x2 grid cell (mode 1), or to a piece of up to nine
 * squares (mode 3). In modes 1 and 3 it sets LevelController.canBuild and tints the cursor squares
 * green or red. While any border board reports it is not hiding or is visible, Update does nothing
 * after parking the build cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity calls the three pointer handlers for presses and drags on this object's own Image. It
/// calls Update once per frame and OnGUI once or more per frame, so the fields below carry input
/// from one callback to the next.
/// </summary>
public class GameJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

    // bg Image and joystick Image 
    private Image bgImg;
    private Image joystickImg;

    // bg Image and joystick Image의 input 방향
    public Vector3 InputDirection { set; get; }

    // for game cursor
    private int buildMode;
    /// <summary>
    /// _cursor is the freely moving cursor. _bcursor is the snapped build cursor that Update places
    /// from _cursor each frame.
    /// </summary>
    GameObject _cursor;
    GameObject _bcursor;
    /// <summary>
    /// Written by OnDrag and reset to zero by OnPointerUp. Update reads them every frame, so the
    /// cursor keeps moving while the stick is held still off-centre.
    /// </summary>
    float x; // for cursor translate
    float y; // for cursor translate
    /// <summary>
    /// Scales x and y into world units per second in Update's Translate. For example, x = 1.5 at 50
    /// fps moves 1.5 * 10 * 0.02 = 0.3 units per frame.
    /// </summary>
    float maxSpeed = 10.0f;
    float bposx;
    float bposy;
    float obposx;
    float obposy;
    float tettarx;
    float tettary;
    float tcx;
    float tcy;
    /// <summary>
    /// Output buffer for ScreenToPointInRectangle in OnDrag. It holds the touch point relative to
    /// the joystick background, then that point divided by the background size.
    /// </summary>
    Vector2 pos = Vector2.zero;
    /// <summary>
    /// World-space mouse point. OnGUI rewrites it each GUI event, and Update uses it as the target
    /// that mouse steering steps the cursor toward.
    /// </summary>
    Vector2 mousePos;
    /// <summary>
    /// Cursor position from the last frame of a mouse hold. Update restores the cursor to it when
    /// the button is released.
    /// </summary>
    Vector2 omousePos;
    Vector2 screenPos;
    /// <summary>
    /// World point kept from GUI events outside the release frame. The mode 2 release check reads
    /// it instead of the live screenPos.
    /// </summary>
    Vector2 oscreenPos;
    private bool mouseDown;
    private bool joy;

    // Use this for initialization
    void Start() {
        // Both lookups assume the components exist. A missing Image on this object or on its first
        // child leaves a null that every handler later dereferences.
        bgImg = GetComponent<Image>();
        joystickImg = transform.GetChild(0).GetComponent<Image>();

        // Both cursor objects are found once by name. They must exist in the scene when Start
        // runs, because Update dereferences them without null checks.
        _cursor = GameObject.Find("GameCursor");
        _bcursor = GameObject.Find("BuildCursor");
        mouseDown = false;
    }

    /// <summary>
    /// Turns the pointer position into a joystick direction. The stick graphic shows the direction,
    /// but the cursor speed comes from x and y.
    /// </summary>
    public virtual void OnDrag(PointerEventData ped) {

        // If the point cannot be mapped into the background rect, nothing is updated, and x, y and
        // InputDirection keep their previous values.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos)) {

            // Divides the local offset by the rect size. For example, a touch 50 units right of
            // the pivot on a 200-wide background gives pos.x = 0.25.
            pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

            // Mode 2 uses Option4 as the speed and other modes use Option3.
            if (PlayerPrefs.GetInt("GameMode") == 2)
            {
                x = pos.x * PlayerPrefs.GetFloat("Option4");
                y = pos.y * PlayerPrefs.GetFloat("Option4");
            }
            else
            {
                x = pos.x * PlayerPrefs.GetFloat("Option3");
                y = pos.y * PlayerPrefs.GetFloat("Option3");
            }

            // The Option value scales the direction before normalising. With pos.x = 0.25 and an
            // option of 4, x is 1.0, so the stick reaches its full offset at a quarter-width from
            // the pivot.
            InputDirection = new Vector3(x, 0, y);
            // Caps the direction's length at 1. Because of this cap, the stick graphic moves at
            // most a quarter of the background size from its anchor (see the next statement).
            InputDirection = InputDirection.magnitude > 1 ? InputDirection.normalized : InputDirection;

            // Joystick 원 움직이기
            joystickImg.rectTransform.anchoredPosition =
                new Vector3(InputDirection.x * (bgImg.rectTransform.sizeDelta.x / 4), InputDirection.z * (bgImg.rectTransform.sizeDelta.y / 4));

            // The clamp runs after InputDirection is built, so it limits only the x and y values
            // that Update uses for movement. A raw x of 2.0 still normalises the stick, but it
            // moves the cursor as 1.5.
            if (x > 1.5f) {
                x = 1.5f;
            }
            if (x < -1.5f) {
                x = -1.5f;
            }
            if (y > 1.5f) {
                y = 1.5f;
            }
            if (y < -1.5f) {
                y = -1.5f;
            }
        }
    }

    /// <summary>
    /// Sends a press to OnDrag, so a tap without any drag still sets a direction at once.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData ped) {
        OnDrag(ped);
    }

    /// <summary>
    /// Zeroing x and y stops Update's Translate on the next frame. Resetting the anchored position
    /// re-centres the stick graphic.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData ped) {
        x = 0;
        y = 0;
        InputDirection = Vector3.zero;
        joystickImg.rectTransform.anchoredPosition = Vector3.zero;

        // Both mouse fields are set to the current cursor position, so the mouse logic in Update
        // sees the cursor as its own target until OnGUI rewrites mousePos.
        mousePos = _cursor.transform.position;
        omousePos = _cursor.transform.position;
    }

    /// <summary>
    /// Event.current.mousePosition counts y down from the top of the screen, while Camera screen
    /// points count y up from the bottom. Subtracting y from pixelHeight converts between the two.
    /// </summary>
    void OnGUI()
    {
        // The camera is looked up by name four times in these two statements. A missing
        // "GameCamera" object throws here on every GUI event.
        mousePos = GameObject.Find("GameCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector2(Event.current.mousePosition.x, GameObject.Find("GameCamera").GetComponent<Camera>().pixelHeight - Event.current.mousePosition.y));
        screenPos = GameObject.Find("GameCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector2(Event.current.mousePosition.x, GameObject.Find("GameCamera").GetComponent<Camera>().pixelHeight - Event.current.mousePosition.y));
        // In a frame where the left button is released, oscreenPos keeps its earlier value. The
        // release check in Update therefore tests where the pointer was before the release frame.
        if (!Input.GetMouseButtonUp(0))
        {
            oscreenPos = screenPos;
        }
    }

    // Update is called once per frame
    void Update() {

        // Any of the five boards whose hiding flag is false parks the build cursor far off-screen.
        // In mode 0, the cursor is put back at castle 0 once the boards allow input again.
        if (!GameObject.Find("Border1").GetComponent<GameOverController>().hiding ||
            !GameObject.Find("Border2").GetComponent<MarketController>().hiding ||
            !GameObject.Find("Border3").GetComponent<VictoryController>().hiding ||
            !GameObject.Find("Border4").GetComponent<Board4Controller>().hiding ||
            !GameObject.Find("Border5").GetComponent<Board5Controller>().hiding
            ) {
            // -1000 is below the -100 threshold that the mode 0 branch uses to detect a parked
            // cursor.
            _bcursor.transform.position = new Vector3(-1000, -1000, -1000);

        }

        // Input is ignored while any board is hiding or visible, so the cursor freezes under
        // overlays; a board also ends the drag, so a release under it leaves no stale press behind.
        if (!GameObject.Find("Border1").GetComponent<GameOverController>().hiding ||
            !GameObject.Find("Border2").GetComponent<MarketController>().hiding ||
            !GameObject.Find("Border3").GetComponent<VictoryController>().hiding ||
            !GameObject.Find("Border4").GetComponent<Board4Controller>().hiding ||
            !GameObject.Find("Border5").GetComponent<Board5Controller>().hiding
            ) {
            // Clearing mouseDown here means a press that began before a board appeared does not
            // resume steering once input is allowed again.
            mouseDown = false;
            return;
        }
        // A second gate on the boards' visible flags. Like the first, it stops all later cursor,
        // build and save logic for this frame.
        if (GameObject.Find("Border1").GetComponent<GameOverController>().visible ||
            GameObject.Find("Border2").GetComponent<MarketController>().visible ||
            GameObject.Find("Border3").GetComponent<VictoryController>().visible ||
            GameObject.Find("Border4").GetComponent<Board4Controller>().visible ||
            GameObject.Find("Border5").GetComponent<Board5Controller>().visible
            ) {
            mouseDown = false;
            return;
        }

        // A press counts only when the mouse's world x lies strictly between -20 and 20. For
        // example, a press at x = 25 never starts steering.
        if (Input.GetMouseButtonDown(0) && mousePos.x > -20 && mousePos.x < 20) {
            mouseDown = true;

        }
        // While held, each axis moves one full Option step per frame toward mousePos, whatever the
        // remaining distance. A gap smaller than the step still moves the whole step.
        if (mouseDown && mousePos.x > -20 && mousePos.x < 20) {
            if (PlayerPrefs.GetInt("GameMode") == 2)
            {
                // The x and y tests run one after another on the updated position. The cursor can
                // therefore move diagonally by one step on each axis in the same frame.
                if (_cursor.transform.position.x < mousePos.x)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x  + PlayerPrefs.GetFloat("Option4"), _cursor.transform.position.y);
                }
                if (_cursor.transform.position.x > mousePos.x)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x - PlayerPrefs.GetFloat("Option4"), _cursor.transform.position.y);
                }
                if (_cursor.transform.position.y < mousePos.y)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x, _cursor.transform.position.y + PlayerPrefs.GetFloat("Option4"));
                }
                if (_cursor.transform.position.y > mousePos.y)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x, _cursor.transform.position.y - PlayerPrefs.GetFloat("Option4"));
                }
            }
            else
            {
                if (_cursor.transform.position.x < mousePos.x)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x + PlayerPrefs.GetFloat("Option3"), _cursor.transform.position.y);
                }
                if (_cursor.transform.position.x > mousePos.x)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x - PlayerPrefs.GetFloat("Option3"), _cursor.transform.position.y);
                }
                if (_cursor.transform.position.y < mousePos.y)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x, _cursor.transform.position.y + PlayerPrefs.GetFloat("Option3"));
                }
                if (_cursor.transform.position.y > mousePos.y)
                {
                    _cursor.transform.position = new Vector3(_cursor.transform.position.x, _cursor.transform.position.y - PlayerPrefs.GetFloat("Option3"));
                }
            }
        }
        // Records the position after this frame's step. On the release frame this is skipped, so
        // omousePos still holds the previous frame's position.
        if (!Input.GetMouseButtonUp(0) && mouseDown) {
            omousePos = _cursor.transform.position;
        }
        // mouseDown was still true when the step above ran on this frame. Restoring omousePos
        // undoes the step taken on the release frame, as long as the release happens inside the x
        // band.
        if (Input.GetMouseButtonUp(0)) {
            mouseDown = false;
            if (mousePos.x > -20 && mousePos.x < 20) {
                _cursor.transform.position = omousePos;
            }
        }

        // Only mode 2 uses this. A release inside the band, while "RightButton" is interactable,
        // calls LevelController.raRightButtonClick once per release.
        if (Input.GetMouseButtonUp(0) && PlayerPrefs.GetInt("GameMode") == 2 && GameObject.Find("RightButton").GetComponent<Button>().interactable && oscreenPos.x > -20 && oscreenPos.x < 20) {
            GameObject.Find("GameCamera").GetComponent<LevelController>().raRightButtonClick();
        }

        // The colour is reset to opaque white every frame, then made fully transparent in modes 1
        // and 3. The free cursor is hidden in those modes, and their snapped cursors are shown
        // instead.
        _cursor.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 1f);
        if (PlayerPrefs.GetInt("GameMode") == 1) {
            _cursor.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0f);
        }
        if (PlayerPrefs.GetInt("GameMode") == 3) {
            _cursor.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0f);
        }

        // "placeCur" is hidden unless the mode is 1 and the "NavCursor" pref equals 1, in which
        // case it is drawn at half alpha.
        GameObject.Find("placeCur").GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0f);
        if (PlayerPrefs.GetInt("GameMode") == 1 && PlayerPrefs.GetInt("NavCursor") == 1) {
            GameObject.Find("placeCur").GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0.5f);
        }

        // Game Controll
        _cursor.transform.Translate(x * maxSpeed * Time.deltaTime, y * maxSpeed * Time.deltaTime, 0f);

        // The joystick Translate above runs before these clamps, so a drag cannot push the cursor
        // out of bounds. Outside mode 3 the cursor stays within -19.5..19.5 on both axes.
        if (PlayerPrefs.GetInt("GameMode") != 3) {
            if (_cursor.transform.position.x > 19.5f) {
                _cursor.transform.position = new Vector3(19.5f, _cursor.transform.position.y, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.x < -19.5f) {
                _cursor.transform.position = new Vector3(-19.5f, _cursor.transform.position.y, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.y > 19.5f) {
                _cursor.transform.position = new Vector3(_cursor.transform.position.x, 19.5f, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.y < -19.5f) {
                _cursor.transform.position = new Vector3(_cursor.transform.position.x, -19.5f, _cursor.transform.position.z);
            }
        }

        // Mode 3 uses an offset box: x within -19.5..20.5 and y within -20.5..19.5.
        if (PlayerPrefs.GetInt("GameMode") == 3) {
            if (_cursor.transform.position.x > 20.5f) {
                _cursor.transform.position = new Vector3(20.5f, _cursor.transform.position.y, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.x < -19.5f) {
                _cursor.transform.position = new Vector3(-19.5f, _cursor.transform.position.y, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.y > 19.5f) {
                _cursor.transform.position = new Vector3(_cursor.transform.position.x, 19.5f, _cursor.transform.position.z);
            }
            if (_cursor.transform.position.y < -20.5f) {
                _cursor.transform.position = new Vector3(_cursor.transform.position.x, -20.5f, _cursor.transform.position.z);
            }
        }

        // The clamped cursor position is saved to PlayerPrefs every frame that gets this far. No
        // write happens while a board blocks input.
        PlayerPrefs.SetFloat("cursorx", _cursor.transform.position.x);
        PlayerPrefs.SetFloat("cursory", _cursor.transform.position.y);
        PlayerPrefs.SetFloat("cursorz", _cursor.transform.position.z);

        // Mode 0: the build cursor marks a castle rather than following the grid.
        if (PlayerPrefs.GetInt("GameMode") == 0) {
            // A cursor parked at -1000 by the board check jumps to the position stored under the
            // castle 0 keys.
            if (_bcursor.transform.position.x <= -100) {
                _bcursor.transform.position = new Vector3(PlayerPrefs.GetFloat("castlex0"), PlayerPrefs.GetFloat("castley0"), PlayerPrefs.GetFloat("castlez0"));
            }
            // Each castle is tested against a box of ±1 units, bounds included, around its
            // position. If boxes overlap, the child with the highest index wins, because later
            // matches overwrite earlier ones.
            for (int l = 0; l < GameObject.Find("CastlesLayer").transform.childCount; l++) {

                if (_cursor.transform.position.x >= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.x - 1) {
                    if (_cursor.transform.position.x <= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.x + 1) {
                        if (_cursor.transform.position.y >= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.y - 1) {
                            if (_cursor.transform.position.y <= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.y + 1) {
                                _bcursor.transform.position = GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position;
                                // The index stored is the child's order under "CastlesLayer", so
                                // reordering those children changes which castle a saved index
                                // refers to.
                                PlayerPrefs.SetInt("SelectedCastle", l);
                            }
                        }
                    }
                }

            }
        }

        // Roudning the Cursor for Final Placement
        if (PlayerPrefs.GetInt("GameMode") == 1) {

            // Mathf.RoundToInt uses round-half-to-even. A cursor clamped at 19.5 rounds to 20, and
            // the clamp below then pulls it back to 19.5.
            bposx = Mathf.RoundToInt(_cursor.transform.position.x);
            bposy = Mathf.RoundToInt(_cursor.transform.position.y);

            // After rounding, only ±20 can exceed these bounds, so the result is an integer or
            // ±19.5. The later (int) casts truncate ±19.5 to ±19.
            if (bposx > 19.5f) {
                bposx = 19.5f;
            }
            if (bposx < -19.5f) {
                bposx = -19.5f;
            }
            if (bposy > 19.5f) {
                bposy = 19.5f;
            }
            if (bposy < -19.5f) {
                bposy = -19.5f;
            }

            // z is fixed at 1 for the build cursor, whatever the free cursor's z is.
            _bcursor.transform.position = new Vector3(bposx, bposy, 1f);

            // canBuild starts true each frame, and every check below can only set it to false. One
            // failed check therefore blocks building for the frame.
            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = true;

            if (GameObject.Find("cur1a") != null) {
                // The four squares form a 2x2 footprint. The column is x + 20, and the row is -y +
                // 20, so rows grow as y falls. For example, the cursor at (3, -4) checks [23,24],
                // [24,24], [23,25] and [24,25].
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 20] == 20) {
                    GameObject.Find("cur1a").GetComponent<SpriteRenderer>().color = Color.green;
                }
            }
            if (GameObject.Find("cur1b") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 20] == 20) {
                    GameObject.Find("cur1b").GetComponent<SpriteRenderer>().color = Color.green;
                }
            }
            if (GameObject.Find("cur1c") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 21] == 20) {
                    GameObject.Find("cur1c").GetComponent<SpriteRenderer>().color = Color.green;
                }
            }
            if (GameObject.Find("cur1d") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 21] == 20) {
                    GameObject.Find("cur1d").GetComponent<SpriteRenderer>().color = Color.green;
                }
            }
            // For each square, the green pass and this red pass test opposite conditions, so each
            // square ends up green if its wallArray value is 20 and red otherwise.
            if (GameObject.Find("cur1a") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 20] != 20) {
                    GameObject.Find("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
            if (GameObject.Find("cur1b") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 20] != 20) {
                    GameObject.Find("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
            if (GameObject.Find("cur1c") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 21] != 20) {
                    GameObject.Find("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
            if (GameObject.Find("cur1d") != null) {
                if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 21] != 20) {
                    GameObject.Find("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
            // The same four cells decide canBuild, so the flag is false whenever any of the four
            // squares was tinted red by the wall test.
            if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 20] != 20) {
                GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
            }
            if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 20] != 20) {
                GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
            }
            if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 20, -(int)_bcursor.transform.position.y + 21] != 20) {
                GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
            }
            if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x + 21, -(int)_bcursor.transform.position.y + 21] != 20) {
                GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
            }

            // A castle blocks the footprint when the cursor lies in [cx-1, cx+2) by [cy-1, cy+2).
            // This half-open 3x3 range catches any overlap between the 2x2 footprint and a castle.
            // A match turns all four squares red.
            if (GameObject.Find("CastlesLayer").transform.childCount > 0) {
                for (int l = 0; l < GameObject.Find("CastlesLayer").transform.childCount; l++) {

                    if (_bcursor.transform.position.x >= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.x - 1) {
                        if (_bcursor.transform.position.x < GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.x + 2) {
                            if (_bcursor.transform.position.y >= GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.y - 1) {
                                if (_bcursor.transform.position.y < GameObject.Find("CastlesLayer").transform.GetChild(l).transform.position.y + 2) {
                                    if (GameObject.Find("cur1a") != null) {
                                        GameObject.Find("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1b") != null) {
                                        GameObject.Find("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1c") != null) {
                                        GameObject.Find("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1d") != null) {
                                        GameObject.Find("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                }
                            }
                        }
                    }

                }
            }
            // Cannons use the same half-open 3x3 overlap test as castles.
            if (GameObject.Find("CannonsLayer").transform.childCount > 0) {
                for (int l = 0; l < GameObject.Find("CannonsLayer").transform.childCount; l++) {

                    if (_bcursor.transform.position.x >= GameObject.Find("CannonsLayer").transform.GetChild(l).transform.position.x - 1) {
                        if (_bcursor.transform.position.x < GameObject.Find("CannonsLayer").transform.GetChild(l).transform.position.x + 2) {
                            if (_bcursor.transform.position.y >= GameObject.Find("CannonsLayer").transform.GetChild(l).transform.position.y - 1) {
                                if (_bcursor.transform.position.y < GameObject.Find("CannonsLayer").transform.GetChild(l).transform.position.y + 2) {
                                    if (GameObject.Find("cur1a") != null) {
                                        GameObject.Find("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1b") != null) {
                                        GameObject.Find("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1c") != null) {
                                        GameObject.Find("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1d") != null) {
                                        GameObject.Find("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                }
                            }
                        }
                    }

                }
            }
            // Fire uses an open ±1 box around the build cursor's own position, with both bounds
            // strict. Fire exactly one unit away does not block.
            if (GameObject.Find("FireLayer").transform.childCount > 0) {
                for (int l = 0; l < GameObject.Find("FireLayer").transform.childCount; l++) {

                    // Here the fire child's position is compared to the cursor, the reverse of the
                    // castle and cannon tests. Both bounds are strict.
                    if (GameObject.Find("FireLayer").transform.GetChild(l).transform.position.x > _bcursor.transform.position.x - 1) {
                        if (GameObject.Find("FireLayer").transform.GetChild(l).transform.position.x < _bcursor.transform.position.x + 1) {
                            if (GameObject.Find("FireLayer").transform.GetChild(l).transform.position.y > _bcursor.transform.position.y - 1) {
                                if (GameObject.Find("FireLayer").transform.GetChild(l).transform.position.y < _bcursor.transform.position.y + 1) {
                                    if (GameObject.Find("cur1a") != null) {
                                        GameObject.Find("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1b") != null) {
                                        GameObject.Find("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1c") != null) {
                                        GameObject.Find("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    if (GameObject.Find("cur1d") != null) {
                                        GameObject.Find("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
                                    }
                                    GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                }
                            }
                        }
                    }

                }
            }

        }

        // build the tetris cursor
        if (PlayerPrefs.GetInt("GameMode") == 3) {

            // (int) truncates toward zero. Adding 100 first makes the value positive, so the cast
            // acts as a floor. For example, x = -2.3 gives 97.7, then 97, then -3, whereas
            // (int)-2.3 would give -2. This holds only for x above -100.
            tettarx = _cursor.transform.position.x + 100;
            tettary = _cursor.transform.position.y + 100;
            
            bposx = (int)tettarx - 100;
            bposy = (int)tettary - 100;

            // Mode 3 bounds for the snapped cell are x in -19..21 and y in -20..20.
            if (bposx > 21f) {
                bposx = 21f;
            }
            if (bposx < -19f) {
                bposx = -19f;
            }
            if (bposy > 20f) {
                bposy = 20f;
            }
            if (bposy < -20f) {
                bposy = -20f;
            }

            // tcx and tcy are fields. When "tet5" is missing, or its z angle is not exactly 0, 90,
            // 180 or 270, the offset from an earlier frame is kept.
            if (GameObject.Find("tet5") != null) {
                if (GameObject.Find("tet5").transform.eulerAngles.z == 270) {
                    tcx = -1f;
                    tcy = 0;
                }
            }
            if (GameObject.Find("tet5") != null) {
                if (GameObject.Find("tet5").transform.eulerAngles.z == 180) {
                    tcx = -1f;
                    tcy = 1;
                }
            }
            if (GameObject.Find("tet5") != null) {
                if (GameObject.Find("tet5").transform.eulerAngles.z == 90) {
                    tcx = 0;
                    tcy = +1f;
                }
            }
            if (GameObject.Find("tet5") != null) {
                if (GameObject.Find("tet5").transform.eulerAngles.z == 0) {
                    tcx = 0;
                    tcy = 0;
                }
            }

            // The piece is placed at the floored cell plus the rotation offset. For example, cell
            // (3, -4) with tet5 at 180 degrees puts it at (2, -3, 1).
            GameObject.Find("TetrisCursor").transform.position = new Vector3(bposx + tcx, bposy + tcy, 1f);

            // The navigation cursor and its first child are made fully transparent every frame
            // while mode 3 is active.
            GameObject.Find("NavGameCursor").GetComponent<SpriteRenderer>().color = new Vector4(0f, 0f, 0f, 0f);
            GameObject.Find("NavGameCursor").transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Vector4(0f, 0f, 0f, 0f);

            // Each tet square found by name below is first reset to opaque white. The checks that
            // follow can only turn it red.
            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = true;
            // tet1 to tet9 are checked. canBuild is set to true first and only ever set back to
            // false, so one blocked square rejects the whole piece.
            for (int l = 1; l < 10; l++) {
                // Squares are found by the names "tet1" to "tet9". A name with no object in the
                // scene is skipped, so pieces with fewer squares work unchanged.
                if (GameObject.Find("tet" + l) != null) {
                    GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 1f);

                    // Adding 20.9 and truncating maps an integer x to x + 20, even with small
                    // float error. For example, x = 3 or x = 2.9999 both give column 23. The row
                    // is 21.1 - y truncated, so y = -4 gives 25. A mapArray value of 0 blocks the
                    // square.
                    if (GameObject.Find("GameCamera").GetComponent<LevelController>().mapArray[(int)(GameObject.Find("tet" + l).transform.position.x + 20.9f), (int)(40 - (GameObject.Find("tet" + l).transform.position.y + 18.9f))] == 0) {
                        GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                    }
                    // Uses the same cell indices as the mapArray test. A wallArray value of 5 also
                    // blocks the square.
                    if (GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)(GameObject.Find("tet" + l).transform.position.x + 20.9f), (int)(40 - (GameObject.Find("tet" + l).transform.position.y + 18.9f))] == 5) {
                        GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                    }

                    // A castle or cannon blocks a square whose centre lies strictly within ±1 of
                    // that object's position on both axes.
                    if (GameObject.Find("CastlesLayer").transform.childCount > 0) {
                        for (int m = 0; m < GameObject.Find("CastlesLayer").transform.childCount; m++) {
                            if (GameObject.Find("tet" + l).transform.position.x > GameObject.Find("CastlesLayer").transform.GetChild(m).transform.position.x - 1) {
                                if (GameObject.Find("tet" + l).transform.position.x < GameObject.Find("CastlesLayer").transform.GetChild(m).transform.position.x + 1) {
                                    if (GameObject.Find("tet" + l).transform.position.y > GameObject.Find("CastlesLayer").transform.GetChild(m).transform.position.y - 1) {
                                        if (GameObject.Find("tet" + l).transform.position.y < GameObject.Find("CastlesLayer").transform.GetChild(m).transform.position.y + 1) {
                                            GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                                            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (GameObject.Find("CannonsLayer").transform.childCount > 0) {
                        for (int m = 0; m < GameObject.Find("CannonsLayer").transform.childCount; m++) {
                            if (GameObject.Find("tet" + l).transform.position.x > GameObject.Find("CannonsLayer").transform.GetChild(m).transform.position.x - 1) {
                                if (GameObject.Find("tet" + l).transform.position.x < GameObject.Find("CannonsLayer").transform.GetChild(m).transform.position.x + 1) {
                                    if (GameObject.Find("tet" + l).transform.position.y > GameObject.Find("CannonsLayer").transform.GetChild(m).transform.position.y - 1) {
                                        if (GameObject.Find("tet" + l).transform.position.y < GameObject.Find("CannonsLayer").transform.GetChild(m).transform.position.y + 1) {
                                            GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                                            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Tanks use a tighter strict box of ±0.5, so a square blocks only when its
                    // centre is within half a unit of a tank.
                    if (GameObject.Find("TanksLayer").transform.childCount > 0) {
                        for (int m = 0; m < GameObject.Find("TanksLayer").transform.childCount; m++) {
                            if (GameObject.Find("tet" + l).transform.position.x > GameObject.Find("TanksLayer").transform.GetChild(m).transform.position.x - 0.5f) {
                                if (GameObject.Find("tet" + l).transform.position.x < GameObject.Find("TanksLayer").transform.GetChild(m).transform.position.x + 0.5f) {
                                    if (GameObject.Find("tet" + l).transform.position.y > GameObject.Find("TanksLayer").transform.GetChild(m).transform.position.y - 0.5f) {
                                        if (GameObject.Find("tet" + l).transform.position.y < GameObject.Find("TanksLayer").transform.GetChild(m).transform.position.y + 0.5f) {
                                            GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                                            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Fire uses the same ±0.5 box as tanks. Every blocking test on any square sets
                    // the shared canBuild to false for the whole piece.
                    if (GameObject.Find("FireLayer").transform.childCount > 0) {
                        for (int m = 0; m < GameObject.Find("FireLayer").transform.childCount; m++) {
                            if (GameObject.Find("tet" + l).transform.position.x > GameObject.Find("FireLayer").transform.GetChild(m).transform.position.x - 0.5f) {
                                if (GameObject.Find("tet" + l).transform.position.x < GameObject.Find("FireLayer").transform.GetChild(m).transform.position.x + 0.5f) {
                                    if (GameObject.Find("tet" + l).transform.position.y > GameObject.Find("FireLayer").transform.GetChild(m).transform.position.y - 0.5f) {
                                        if (GameObject.Find("tet" + l).transform.position.y < GameObject.Find("FireLayer").transform.GetChild(m).transform.position.y + 0.5f) {
                                            GameObject.Find("tet" + l).GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
                                            GameObject.Find("GameCamera").GetComponent<LevelController>().canBuild = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

    }
}
