/*
 * Drives the player's pointer and a build cursor each frame, with the game mode taken from the
 * GameMode value in PlayerPrefs. OnGUI turns the pointer into world coordinates in mousePos, and
 * Update turns a drag that starts at negative world x into scaled cursor motion. Update then
 * clamps the cursor to the field and writes its position to PlayerPrefs. The build cursor follows
 * the cursor: in mode 0 it snaps to a nearby castle, in mode 1 it becomes a 2x2 wall square, and
 * in mode 3 it places a tetris-style piece. Modes 1 and 3 set canBuild on the GameCamera's
 * LevelController to true, clear it on any clash, and tint the pieces red or green to match. None
 * of this runs while any of the five Border boards is shown or not hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Every scene object here is found by name each frame. Most lookups are not null-checked, so a
/// renamed or missing GameCursor, BuildCursor, GameCamera, Border or layer object throws a
/// NullReferenceException in Update.
/// </summary>
public class GameTouch : MonoBehaviour
{
	public Vector3 InputDirection {set; get;}
	private Image bgImg;
	private Image joystickImg;
	/// <summary>
	/// The free-moving pointer that drag input moves; its position is the source for every
	/// build-cursor placement below.
	/// </summary>
	private GameObject _cursor;
	/// <summary>
	/// Placement marker. While a board is up it is parked at (-1000,-1000,-1000), and the mode 0
	/// branch detects that through its x &lt;= -100 test.
	/// </summary>
	private GameObject _bcursor;
	private int buildMode;
	/// <summary>
	/// Together with y, a rate that Update multiplies by maxSpeed and Time.deltaTime, so the cursor
	/// moves in units per second independent of frame rate.
	/// </summary>
	private float x;
	private float y;
	//the point of the cursor
	private float bposx;
	/// <summary>
	/// With bposx, the snapped build position, recomputed every frame in modes 1 and 3 before its
	/// own clamp.
	/// </summary>
	private float bposy;
	//tetris position
	private float obposx;
	private float obposy;
	//tetris old position for unsetting wall
	private float tettarx;
	private float tettary;
	/// <summary>
	/// Offset that follows the rotation of tet5. When tet5 is absent or its angle matches none of
	/// the four cases, the previous frame's offset stays.
	/// </summary>
	private float tcx;
	private float tcy;

	/// <summary>
	/// World-space pointer position written by OnGUI and read by Update.
	/// </summary>
	private Vector2 mousePos;
	/// <summary>
	/// Pointer position at the last frame that applied drag motion; the next delta is measured from
	/// here.
	/// </summary>
	private Vector2 omousePos;
	private Vector2 screenPos;
	private Vector2 oscreenPos;
	/// <summary>
	/// Displacement added to the cursor this frame; zero unless a drag is active on the negative-x
	/// side.
	/// </summary>
	private float mouseMoveX;
	private float mouseMoveY;
	/// <summary>
	/// True from a press at negative world x until release or until a board appears.
	/// </summary>
	private bool mouseDown;
	
			
	/// <summary>
	/// Scales the x and y rates into units per second.
	/// </summary>
	private float maxSpeed = 10f;
	Vector2 pos = Vector2.zero;

	/// <summary>
	/// Caches the two cursors once; Update uses them without checking for null.
	/// </summary>
	private void Start()
	{

	 _cursor = GameObject.Find ("GameCursor");
	 _bcursor = GameObject.Find ("BuildCursor");

	 mouseDown = false;

	}

	/// <summary>
	/// OnGUI can run several times per frame, once per GUI event. Update reads whatever mousePos
	/// the last call left.
	/// </summary>
	void OnGUI()
	{
	    if(Input.touchCount<=1){
	    // Event.current.mousePosition counts y down from the top, while ScreenToWorldPoint expects
	    // y up from the bottom, hence pixelHeight minus y. With two or more touches the previous
	    // position is kept.
	    mousePos = GameObject.Find("GameCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector2(Event.current.mousePosition.x,GameObject.Find("GameCamera").GetComponent<Camera>().pixelHeight - Event.current.mousePosition.y));
		}
	    if(Input.touchCount<=1){
	    screenPos = GameObject.Find("GameCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector2(Event.current.mousePosition.x,GameObject.Find("GameCamera").GetComponent<Camera>().pixelHeight - Event.current.mousePosition.y));
		}
	    // oscreenPos follows screenPos, except in a call that sees the button released, where it
	    // keeps the earlier value.
	    if(!Input.GetMouseButtonUp(0)){
	    oscreenPos = screenPos;
		}
	}
		
	/// <summary>
	/// Runs the board check, the drag, the clamp and save, then the mode-specific build-cursor
	/// logic. All of it after the board tests sits in one else branch.
	/// </summary>
	void Update ()
	
	{


			//if any board is visible, remove the cursor
            if (GameObject.Find ("Border1").GetComponent<GameOverController> ().hiding == false 
                || GameObject.Find ("Border2").GetComponent<MarketController> ().hiding == false
                || GameObject.Find ("Border3").GetComponent<VictoryController> ().hiding == false
		        || GameObject.Find ("Border4").GetComponent<Board4Controller> ().hiding == false
			    || GameObject.Find ("Border5").GetComponent<Board5Controller> ().hiding == false
			)
              {
			// Parks the build cursor off the field; mode 0 restores it later from the saved castle
			// position.
			_bcursor.transform.position = new Vector3 (-1000, -1000, -1000); 
			  } 
			
			// Only when all five boards report hiding does the rest of Update run.
			if (GameObject.Find ("Border1").GetComponent<GameOverController> ().hiding == false
                || GameObject.Find ("Border2").GetComponent<MarketController> ().hiding == false
                || GameObject.Find ("Border3").GetComponent<VictoryController> ().hiding == false
				|| GameObject.Find ("Border4").GetComponent<Board4Controller> ().hiding == false
			|| GameObject.Find ("Border5").GetComponent<Board5Controller> ().hiding == false
			) 
			{
				// A board ends the drag, so a release under it leaves no stale press behind.
				mouseDown = false;
			} 
			else 
			{

				if (GameObject.Find ("Border1").GetComponent<GameOverController> ().visible == true
                    || GameObject.Find ("Border2").GetComponent<MarketController> ().visible == true
                    || GameObject.Find ("Border3").GetComponent<VictoryController> ().visible == true
					|| GameObject.Find ("Border4").GetComponent<Board4Controller> ().visible == true
				    || GameObject.Find ("Border5").GetComponent<Board5Controller> ().visible == true
				) 
				{
					// While a board is still visible, all input, clamping and saving are skipped
					// for this frame, and the drag ends.
					mouseDown = false;
					return;
				} 
			
					// A drag can start only at negative world x. omousePos is anchored to the
					// press point, so the first frame of a drag moves nothing.
					if (Input.GetMouseButtonDown (0) && mousePos.x < 0 && mouseDown == false) {
						omousePos = mousePos;
						mouseDown = true;
					}
						// Motion is the pointer delta since the last frame times a sensitivity.
						// With Option3 = 2 and the pointer going from x = -5 to -4.5, mouseMoveX =
						// 1. While the pointer sits at x >= 0, mouseDown stays true but omousePos
						// keeps the last negative-side position.
						if (mouseDown == true && mousePos.x < 0) {
						// GameMode 2 reads sensitivity from Option4, every other mode from
						// Option3. An unset key reads as 0, which freezes the cursor.
						if (PlayerPrefs.GetInt ("GameMode") == 2) {
							mouseMoveX = (mousePos.x - omousePos.x)*PlayerPrefs.GetFloat("Option4");
							mouseMoveY = (mousePos.y - omousePos.y)*PlayerPrefs.GetFloat("Option4");
						} else {
							mouseMoveX = (mousePos.x - omousePos.x)*PlayerPrefs.GetFloat("Option3");
							mouseMoveY = (mousePos.y - omousePos.y)*PlayerPrefs.GetFloat("Option3");
						}
						// Re-anchors so the next frame adds only new motion.
						omousePos = mousePos;
						} else {
							// No drag on the left half: the cursor stands.
							mouseMoveX = 0;
							mouseMoveY = 0;
						}
						// Runs after the delta was computed, so the release frame applies no
						// motion and ends the drag.
						if(Input.GetMouseButtonUp(0)){
							mouseMoveX = 0;
							mouseMoveY = 0;
							omousePos = mousePos;
							mouseDown = false;
						}

						// The delta is applied directly in world units.
						_cursor.transform.position = new Vector3 (_cursor.transform.position.x + mouseMoveX, _cursor.transform.position.y + mouseMoveY, _cursor.transform.position.z);
	    				// Opaque in modes 0 and 2; modes 1 and 3 set alpha to 0 and show their own
	    				// cursors instead.
	    				_cursor.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
						if(PlayerPrefs.GetInt("GameMode")==1)
						{
						_cursor.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
						}
						if(PlayerPrefs.GetInt("GameMode")==3)
						{
						_cursor.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
						}
						// placeCur is hidden unless mode 1 and NavCursor is 1, where it shows at
						// half alpha.
						GameObject.Find("placeCur").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
						if(PlayerPrefs.GetInt("GameMode")==1 && PlayerPrefs.GetInt("NavCursor")==1)
						{
						GameObject.Find("placeCur").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0.5f);
						}

		        // Applied after the drag move and before the clamp, so the clamp also bounds this
		        // motion.
		        _cursor.transform.Translate(x * maxSpeed * Time.deltaTime, y * maxSpeed * Time.deltaTime, 0);

		    // Modes other than 3 keep the cursor in the square from -19.5 to 19.5 on both axes.
		    if(PlayerPrefs.GetInt("GameMode")!=3)
			{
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

		    // Mode 3 allows one unit more to the right (x up to 20.5) and downward (y down to
		    // -20.5).
		    if(PlayerPrefs.GetInt("GameMode")==3)
			{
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

				// Written every frame that reaches this point, moved or not.
				PlayerPrefs.SetFloat ("cursorx", _cursor.transform.position.x);
				PlayerPrefs.SetFloat ("cursory", _cursor.transform.position.y);
				PlayerPrefs.SetFloat ("cursorz", _cursor.transform.position.z);

			if (PlayerPrefs.GetInt ("GameMode") == 0) {
				// A parked build cursor (x <= -100) is put back at the saved
				// castlex0/castley0/castlez0 position.
				if (_bcursor.transform.position.x <= -100) {
					_bcursor.transform.position = new Vector3 (PlayerPrefs.GetFloat ("castlex0"), PlayerPrefs.GetFloat ("castley0"), PlayerPrefs.GetFloat ("castlez0"));
				}
				// Snaps to any castle within 1 unit on both axes, bounds inclusive. If several
				// match, the last child wins. With no match the build cursor stays where it was.
				for(int acount=0;acount<GameObject.Find ("CastlesLayer").transform.childCount;acount++)
				{
	    			if (_cursor.transform.position.x >= GameObject.Find ("CastlesLayer").transform.GetChild (acount).transform.position.x -1) {
	    				if (_cursor.transform.position.x <= GameObject.Find ("CastlesLayer").transform.GetChild (acount).transform.position.x + 1) {
	    					if (_cursor.transform.position.y >= GameObject.Find ("CastlesLayer").transform.GetChild (acount).transform.position.y -1) {
	    						if (_cursor.transform.position.y <= GameObject.Find ("CastlesLayer").transform.GetChild (acount).transform.position.y + 1) {
		    						_bcursor.transform.position = GameObject.Find ("CastlesLayer").transform.GetChild (acount).transform.position;
									// The stored value is the child index in CastlesLayer, not an
									// object reference.
									PlayerPrefs.SetInt("SelectedCastle",acount);
	    						}
							}
						}
					}
				}
			}

			if (PlayerPrefs.GetInt ("GameMode") == 1) {
				// The cursor is rounded to a whole unit. An edge value that rounds out to 20 or
				// -20 is pulled back to 19.5 or -19.5.
				bposx = Mathf.RoundToInt (_cursor.transform.position.x);
				bposy = Mathf.RoundToInt (_cursor.transform.position.y);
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
				// z = 1 is fixed for the mode 1 build square.
				_bcursor.transform.position = new Vector3 (bposx, bposy, 1);

				// canBuild starts true each frame. Every check below can only clear it, so it ends
				// true only if all pass.
				GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = true;

				// The four sub-cursors map to wall cells right of and below the build position,
				// since the row grows as world y falls. For the build cursor at (3,-2) the cells
				// are [23,22], [24,22], [23,23] and [24,23]; the (int) cast truncates toward zero.
				// A cell value of 20 paints the sub-cursor green.
				if(GameObject.Find ("cur1a") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+20]==20)
				{
					GameObject.Find ("cur1a").GetComponent<SpriteRenderer>().color=Color.green;
				}
				}
				if(GameObject.Find ("cur1b") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+20]==20)
				{
					GameObject.Find ("cur1b").GetComponent<SpriteRenderer>().color=Color.green;
				}
				}
				if(GameObject.Find ("cur1c") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+21]==20)
				{
					GameObject.Find ("cur1c").GetComponent<SpriteRenderer>().color=Color.green;
				}
				}
				if(GameObject.Find ("cur1d") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+21]==20)
				{
					GameObject.Find ("cur1d").GetComponent<SpriteRenderer>().color=Color.green;
				}
				}

				// The second pass paints non-20 cells red, so every present sub-cursor ends with
				// exactly one of the two colours before the overlap checks.
				if(GameObject.Find ("cur1a") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+20]!=20)
				{
					GameObject.Find ("cur1a").GetComponent<SpriteRenderer>().color=Color.red;
				}
				}
				if(GameObject.Find ("cur1b") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+20]!=20)
				{
					GameObject.Find ("cur1b").GetComponent<SpriteRenderer>().color=Color.red;
				}
				}
				if(GameObject.Find ("cur1c") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+21]!=20)
				{
					GameObject.Find ("cur1c").GetComponent<SpriteRenderer>().color=Color.red;
				}
				}
				if(GameObject.Find ("cur1d") != null){
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+21]!=20)
				{
					GameObject.Find ("cur1d").GetComponent<SpriteRenderer>().color=Color.red;
				}
				}

				// These checks run whether or not the sub-cursor objects exist, so a blocked cell
				// stops building even when its marker is missing.
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+20]!=20)
				{
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+20]!=20)
				{
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+20,-(int)_bcursor.transform.position.y+21]!=20)
				{
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}
				if(GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)_bcursor.transform.position.x+21,-(int)_bcursor.transform.position.y+21]!=20)
				{
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}
				
				//check tower collision
				if(GameObject.Find ("CastlesLayer").transform.childCount>0)
				{
				for(int Bloop=0;Bloop<GameObject.Find ("CastlesLayer").transform.childCount;Bloop++)
				{
					// The window is half-open, [c-1, c+2). For a castle at x = 4, build positions
					// 3, 4 and 5 clash on that axis; the same rule applies to y.
					if (_bcursor.transform.position.x >= GameObject.Find ("CastlesLayer").transform.GetChild (Bloop).transform.position.x -1) {
	    				if (_bcursor.transform.position.x < GameObject.Find ("CastlesLayer").transform.GetChild (Bloop).transform.position.x + 2) {
	    					if (_bcursor.transform.position.y >= GameObject.Find ("CastlesLayer").transform.GetChild (Bloop).transform.position.y -1) {
	    						if (_bcursor.transform.position.y < GameObject.Find ("CastlesLayer").transform.GetChild (Bloop).transform.position.y + 2) {
									if(GameObject.Find ("cur1a") != null)
    								{
		    						GameObject.Find ("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1b") != null)
    								{
		    						GameObject.Find ("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1c") != null)
    								{
		    						GameObject.Find ("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1d") != null)
    								{
		    						GameObject.Find ("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
	    						}
							}
						}
					}
				}
				}

				//check cannon collision
				if(GameObject.Find ("CannonsLayer").transform.childCount>0)
				{
				for(int Bloop=0;Bloop<GameObject.Find ("CannonsLayer").transform.childCount;Bloop++)
				{
					// Cannons use the same half-open window as castles.
					if (_bcursor.transform.position.x >= GameObject.Find ("CannonsLayer").transform.GetChild (Bloop).transform.position.x -1) {
	    				if (_bcursor.transform.position.x < GameObject.Find ("CannonsLayer").transform.GetChild (Bloop).transform.position.x + 2) {
	    					if (_bcursor.transform.position.y >= GameObject.Find ("CannonsLayer").transform.GetChild (Bloop).transform.position.y -1) {
	    						if (_bcursor.transform.position.y < GameObject.Find ("CannonsLayer").transform.GetChild (Bloop).transform.position.y + 2) {
									if(GameObject.Find ("cur1a") != null)
    								{
		    						GameObject.Find ("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1b") != null)
    								{
		    						GameObject.Find ("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1c") != null)
    								{
		    						GameObject.Find ("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1d") != null)
    								{
		    						GameObject.Find ("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
	    						}
							}
						}
					}
				}
				}

				//check fire (bonus) collision
				if(GameObject.Find ("FireLayer").transform.childCount>0)
				{
				for(int kloop=0;kloop<GameObject.Find ("FireLayer").transform.childCount;kloop++)
				{
					// A fire child must lie strictly within 1 unit. A fire at 4.0 blocks only
					// build position 4; a fire at 4.5 blocks 4 and 5.
					if (GameObject.Find ("FireLayer").transform.GetChild(kloop).transform.position.x > _bcursor.transform.position.x - 1) 
					{
						if (GameObject.Find ("FireLayer").transform.GetChild (kloop).transform.position.x < _bcursor.transform.position.x + 1) 
						{
							if (GameObject.Find ("FireLayer").transform.GetChild (kloop).transform.position.y > _bcursor.transform.position.y - 1) 
							{
								if (GameObject.Find ("FireLayer").transform.GetChild (kloop).transform.position.y < _bcursor.transform.position.y + 1) 
								{
									if(GameObject.Find ("cur1a") != null)
    								{
		    						GameObject.Find ("cur1a").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1b") != null)
    								{
		    						GameObject.Find ("cur1b").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1c") != null)
    								{
		    						GameObject.Find ("cur1c").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									if(GameObject.Find ("cur1d") != null)
    								{
		    						GameObject.Find ("cur1d").GetComponent<SpriteRenderer>().color = Color.red;
    								}
									GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
								}
							}
						}
					}
				}
				}

			}

			// Mode 3 places a multi-cell piece whose cells tet1 to tet9 are checked one by one.
			if(PlayerPrefs.GetInt("GameMode")==3)
			{
				// The +100 shift makes the cast floor. For x = -3.4: -3.4 + 100 = 96.6, cast to
				// 96, minus 100 gives -4, where a plain cast would give -3. This holds while the
				// cursor stays above -100.
				tettarx = _cursor.transform.position.x+100;
				tettary = _cursor.transform.position.y+100;
				bposx = ((int)tettarx)- 100;
				bposy = ((int)tettary)- 100;
				// Limits differ from the cursor clamp: x runs from -19 to 21 and y from -20 to 20.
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

				// Exact angle comparisons. Angles 270, 180, 90 and 0 give offsets (-1,0), (-1,1),
				// (0,1) and (0,0), which shift the piece to follow its rotation.
				if(GameObject.Find ("tet5") != null)
				{
					if(GameObject.Find ("tet5").transform.eulerAngles.z == 270)
						{
						tcx = -1;
						tcy = 0;
					}
				}
				if(GameObject.Find ("tet5") != null)
				{
					if(GameObject.Find ("tet5").transform.eulerAngles.z == 180)
						{
						tcx = -1;
						tcy = 1;
					}
				}
				if(GameObject.Find ("tet5") != null)
				{
					if(GameObject.Find ("tet5").transform.eulerAngles.z == 90)
						{
						tcx = 0;
						tcy = 1;
					}
				}
				if(GameObject.Find ("tet5") != null)
				{
					if(GameObject.Find ("tet5").transform.eulerAngles.z == 0)
						{
						tcx = 0;
						tcy = 0;
					}
				}

				// The piece is moved before its cells are tested, so the checks below see this
				// frame's position.
				GameObject.Find ("TetrisCursor").transform.position = new Vector3 (bposx+tcx, bposy+tcy, 1);
				// Hides NavGameCursor and its first child by zeroing all colour channels.
				GameObject.Find ("NavGameCursor").GetComponent<SpriteRenderer>().color = new Vector4(0,0,0,0);
				GameObject.Find ("NavGameCursor").transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Vector4(0,0,0,0);
				// Reset to true; any cell clash below clears it.
				GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = true;

// Tries tet1 through tet9, skipping any that are not found.
for(int i=1;i<10;i++)
{
	if(GameObject.Find ("tet"+i) != null)
	{
		// Each cell is reset to white first, so a clash from an earlier frame does not stay red.
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);

				//if clashing, change colour and do not build

				if (GameObject.Find ("GameCamera").GetComponent<LevelController>().mapArray[(int)(GameObject.Find ("tet"+i).transform.position.x + 20.9f),(int)(40 - (GameObject.Find ("tet"+i).transform.position.y + 18.9f))] == 0)
				{
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}
				// The same cell in wallArray blocks when it holds 5.
				if (GameObject.Find ("GameCamera").GetComponent<LevelController>().wallArray[(int)(GameObject.Find ("tet"+i).transform.position.x + 20.9f),(int)(40 - (GameObject.Find ("tet"+i).transform.position.y + 18.9f))] == 5)
				{
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
					GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
				}

		//tower
if(GameObject.Find ("CastlesLayer").transform.childCount>0)
{
	// Castles block a cell strictly within 1 unit of the castle position on both axes.
	for(int count=0;count<GameObject.Find ("CastlesLayer").transform.childCount;count++)
		{
			if (GameObject.Find ("tet"+i).transform.position.x > GameObject.Find ("CastlesLayer").transform.GetChild (count).transform.position.x -1) {
    			if (GameObject.Find ("tet"+i).transform.position.x < GameObject.Find ("CastlesLayer").transform.GetChild (count).transform.position.x + 1) {
    				if (GameObject.Find ("tet"+i).transform.position.y > GameObject.Find ("CastlesLayer").transform.GetChild (count).transform.position.y -1) {
    					if (GameObject.Find ("tet"+i).transform.position.y < GameObject.Find ("CastlesLayer").transform.GetChild (count).transform.position.y + 1) {
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
	GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
    					}
					}
				}
			}
		}
}

		//cannon
if(GameObject.Find ("CannonsLayer").transform.childCount>0)
{
	// Cannons use the same strict 1-unit window as castles.
	for(int count=0;count<GameObject.Find ("CannonsLayer").transform.childCount;count++)
		{
			if (GameObject.Find ("tet"+i).transform.position.x > GameObject.Find ("CannonsLayer").transform.GetChild (count).transform.position.x -1) {
    			if (GameObject.Find ("tet"+i).transform.position.x < GameObject.Find ("CannonsLayer").transform.GetChild (count).transform.position.x + 1) {
    				if (GameObject.Find ("tet"+i).transform.position.y > GameObject.Find ("CannonsLayer").transform.GetChild (count).transform.position.y -1) {
    					if (GameObject.Find ("tet"+i).transform.position.y < GameObject.Find ("CannonsLayer").transform.GetChild (count).transform.position.y + 1) {
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
	GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
    					}
					}
				}
			}
		}
}

		//tanks and mobs
if(GameObject.Find ("TanksLayer").transform.childCount>0)
{
	// Objects under TanksLayer block only within a strict 0.5-unit window, a tighter test than for
	// castles.
	for(int count=0;count<GameObject.Find ("TanksLayer").transform.childCount;count++)
		{
			if (GameObject.Find ("tet"+i).transform.position.x > GameObject.Find ("TanksLayer").transform.GetChild (count).transform.position.x -0.5f) {
    			if (GameObject.Find ("tet"+i).transform.position.x < GameObject.Find ("TanksLayer").transform.GetChild (count).transform.position.x + 0.5f) {
    				if (GameObject.Find ("tet"+i).transform.position.y > GameObject.Find ("TanksLayer").transform.GetChild (count).transform.position.y -0.5f) {
    					if (GameObject.Find ("tet"+i).transform.position.y < GameObject.Find ("TanksLayer").transform.GetChild (count).transform.position.y + 0.5f) {
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
	GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
    					}
					}
				}
			}
		}
}

		//bonus fire
if(GameObject.Find ("FireLayer").transform.childCount>0)
{
	// Fire children use the same 0.5-unit window as TanksLayer.
	for(int count=0;count<GameObject.Find ("FireLayer").transform.childCount;count++)
		{
			if (GameObject.Find ("tet"+i).transform.position.x > GameObject.Find ("FireLayer").transform.GetChild (count).transform.position.x -0.5f) {
    			if (GameObject.Find ("tet"+i).transform.position.x < GameObject.Find ("FireLayer").transform.GetChild (count).transform.position.x + 0.5f) {
    				if (GameObject.Find ("tet"+i).transform.position.y > GameObject.Find ("FireLayer").transform.GetChild (count).transform.position.y -0.5f) {
    					if (GameObject.Find ("tet"+i).transform.position.y < GameObject.Find ("FireLayer").transform.GetChild (count).transform.position.y + 0.5f) {
		GameObject.Find ("tet"+i).GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
	GameObject.Find ("GameCamera").GetComponent<LevelController>().canBuild = false;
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
}
