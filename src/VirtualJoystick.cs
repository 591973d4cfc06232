/*
 * Turns touches on an on-screen joystick into movement of the scene object GameCursor. It also
 * keeps BuildCursor snapped to grid cells near that cursor. Pointer handlers set the stick
 * deflection x and y and the InputDirection vector, and they move the knob image. Each frame,
 * Update moves the cursor by x and y, clamps it to ±19.5 on both axes and places the build cursor.
 * It then swaps the brush preview child of the build cursor according to the editorMode of
 * EditorController, which is found on the Controllers object.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {
    // Joystick
    Image bgImg;
    /// <summary>
    /// The first child's Image is the knob that moves inside the background pad.
    /// </summary>
    Image joystickImg;
    Vector2 pos = Vector2.zero;
    /// <summary>
    /// Cursor speed in world units per second for a deflection of 1 on an axis.
    /// </summary>
    float maxSpeed = 15.0f;

    // Cursor
    GameObject _cursor;
    GameObject _bcursor;
    /// <summary>
    /// buildMode keeps its last value, 0 at start, on frames when the main camera has no
    /// MapLoadSave.
    /// </summary>
    int buildMode;
    float x;
    float y;
    float bposx;
    float bposy;

    /// <summary>
    /// The horizontal stick axis goes into X and the vertical axis into Z; the length is at most 1.
    /// </summary>
    public Vector3 InputDirection { set; get; }

    void Start() {
        bgImg = GetComponent<Image>();
        joystickImg = transform.GetChild(0).GetComponent<Image>();
        _cursor = GameObject.Find("GameCursor");
        _bcursor = GameObject.Find("BuildCursor");
    }

    public virtual void OnDrag(PointerEventData ped) {
        // The local point is divided by the pad size and doubled, so with the pad's pivot at its
        // center the edge maps to ±1. For example, a 200-wide pad touched 50 right of center gives
        // pos.x 0.25 and x 0.5.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos)) {
            pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);
            x = pos.x * 2;
            y = pos.y * 2;
            InputDirection = new Vector3(x, 0, y);
            InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;
            // Each unit of direction moves the knob a quarter of the pad size, so the knob stops a
            // quarter-pad from center at full deflection.
            joystickImg.rectTransform.anchoredPosition = new Vector3(InputDirection.x * (bgImg.rectTransform.sizeDelta.x / 4), InputDirection.z * (bgImg.rectTransform.sizeDelta.y / 4));

            // The clipping to ±1.5 happens after InputDirection is built. So Update can move the
            // cursor up to 22.5 units per second per axis, while InputDirection stays within the
            // unit circle.
            if (x > 1.5f) x = 1.5f;
            if (x < -1.5f) x = -1.5f;
            if (y > 1.5f) y = 1.5f;
            if (y < -1.5f) y = -1.5f;
        }
    }

    public virtual void OnPointerDown(PointerEventData ped) {
        // A press is handled as a drag so a single tap sets a direction immediately.
        OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped) {
        // Zeroing x and y on release stops the cursor in Update, and the knob returns to center.
        x = 0.0f;
        y = 0.0f;
        InputDirection = Vector3.zero;
        joystickImg.rectTransform.anchoredPosition = Vector3.zero;
    }

    void Update() {
        // Cursor
        _cursor.transform.Translate(x * maxSpeed * Time.deltaTime, y * maxSpeed * Time.deltaTime, 0.0f);
        // The game cursor is kept inside the square from −19.5 to 19.5 on both axes.
        if (_cursor.transform.position.x > 19.5f) _cursor.transform.position = new Vector3(19.5f, _cursor.transform.position.y, _cursor.transform.position.z);
        if (_cursor.transform.position.x < -19.5f) _cursor.transform.position = new Vector3(-19.5f, _cursor.transform.position.y, _cursor.transform.position.z);
        if (_cursor.transform.position.y > 19.5f) _cursor.transform.position = new Vector3(_cursor.transform.position.x, 19.5f, _cursor.transform.position.z);
        if (_cursor.transform.position.y < -19.5f) _cursor.transform.position = new Vector3(_cursor.transform.position.x, -19.5f, _cursor.transform.position.z);

        // BCursor
        // MapLoadSave's castle mode (2) puts it on whole-number points.
        if (Camera.main.GetComponent<MapLoadSave>() != null) buildMode = Camera.main.GetComponent<MapLoadSave>().buildMode;
        // The build cursor sits at the rounded coordinate plus 0.5, clamped to the same square. A
        // cursor at (3.4, −2.6) gives (3.5, −2.5). Mathf.Round sends halves to the even number, so
        // 2.5 rounds to 2.
        bposx = (Mathf.Round(_cursor.transform.position.x) + 0.5f);
        bposy = (Mathf.Round(_cursor.transform.position.y) + 0.5f);
        if (bposx > 19.5f) bposx = 19.5f;
        if (bposx < -19.5f) bposx = -19.5f;
        if (bposy > 19.5f) bposy = 19.5f;
        if (bposy < -19.5f) bposy = -19.5f;
        _bcursor.transform.position = new Vector3(bposx, bposy, 1.0f);
        // In this mode (3.5, −2.5) becomes (3, −2).
        if (buildMode == 2) _bcursor.transform.position = new Vector3((bposx - 0.5f), (bposy + 0.5f), 1.0f);

        // EditorMode
        if (GameObject.Find("Controllers").GetComponent<EditorController>().editorMode == 0) { // Sands
            if (GameObject.Find("cas") != null) Destroy(GameObject.Find("cas"));
            if (GameObject.Find("tet") == null) {
                GameObject tet = Instantiate(Resources.Load("Prefabs/tet")) as GameObject;
                tet.name = "tet";
                tet.transform.parent = _bcursor.transform;
                // The preview is parented to the build cursor, so it follows it. It is placed at
                // world z 0 while the build cursor is at z 1.
                tet.transform.position = new Vector3(_bcursor.transform.position.x, _bcursor.transform.position.y, 0.0f);
            }

            // Set color
            GameObject.Find("tet").GetComponent<SpriteRenderer>().color = new Vector4(0.25f, 0.25f, 1f, 1.0f);

            // Slider values 1 to 5 scale the preview to 2n−1, that is 1, 3, 5, 7 or 9. Any other
            // value leaves the previous scale.
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 1) GameObject.Find("tet").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 2) GameObject.Find("tet").transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 3) GameObject.Find("tet").transform.localScale = new Vector3(5.0f, 5.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 4) GameObject.Find("tet").transform.localScale = new Vector3(7.0f, 7.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 5) GameObject.Find("tet").transform.localScale = new Vector3(9.0f, 9.0f, 1.0f);
        }

        if (GameObject.Find("Controllers").GetComponent<EditorController>().editorMode == 1) { // Ground
            if (GameObject.Find("cas") != null) Destroy(GameObject.Find("cas"));
            if (GameObject.Find("tet") == null) {
                GameObject tet = Instantiate(Resources.Load("Prefabs/tet")) as GameObject;
                tet.name = "tet";
                tet.transform.parent = _bcursor.transform;
                tet.transform.position = new Vector3(_bcursor.transform.position.x, _bcursor.transform.position.y, 0.0f);
            }

            // Set color
            GameObject.Find("tet").GetComponent<SpriteRenderer>().color = new Vector4(0.25f, 1f, 0.25f, 1.0f);

            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 1) GameObject.Find("tet").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 2) GameObject.Find("tet").transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 3) GameObject.Find("tet").transform.localScale = new Vector3(5.0f, 5.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 4) GameObject.Find("tet").transform.localScale = new Vector3(7.0f, 7.0f, 1.0f);
            if (GameObject.Find("BrushSizeSlider").GetComponent<Slider>().value == 5) GameObject.Find("tet").transform.localScale = new Vector3(9.0f, 9.0f, 1.0f);
        }

        // Mode 2 destroys tet and creates cas from Prefabs/cur0, offset by +0.5 on both axes from
        // the build cursor. As a child, cas then moves with the build cursor.
        if (GameObject.Find("Controllers").GetComponent<EditorController>().editorMode == 2) { // Map
            if (GameObject.Find("tet") != null) Destroy(GameObject.Find("tet"));
            if (GameObject.Find("cas") == null) {
                GameObject cas = Instantiate(Resources.Load("Prefabs/cur0")) as GameObject;
                cas.name = "cas";
                cas.transform.parent = _bcursor.transform;
                cas.transform.position = new Vector3((_bcursor.transform.position.x + 0.5f), _bcursor.transform.position.y + 0.5f, 0.0f);
                cas.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }
}
