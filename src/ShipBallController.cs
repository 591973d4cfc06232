/*
 * Moves a fired ball along its local up axis each frame and, once it reaches targetPosition or
 * starts moving away from it, resolves the hit and parks the ball at (-1000, -1000, -1000) with
 * enabled cleared. Start makes one ground-impact and one water-impact effect per ball, named from
 * the ball's name plus a suffix, so Update can later find them by name and move them to the impact
 * point. The trigger callbacks record whether the ball overlaps a non-ball collider and that
 * collider's tag and name, and Update reads this state when it resolves a hit. Nearby castles and
 * cannons take 5 damage, a nearby wall cell is changed in the level grid, and ball type 2 may
 * start a fire.
 */
using UnityEngine;

public class ShipBallController : MonoBehaviour
{
	public GameObject groundBoom;
	public GameObject waterBoom;
	/// <summary>
	/// Only x and y count, because the distance is taken with Vector2.Distance.
	/// </summary>
	public Vector3 targetPosition;	
	/// <summary>
	/// While false, Update returns at once; every impact or exit from the play area clears it, so
	/// it has to be set true again to relaunch the ball.
	/// </summary>
	public bool enabled;
	public float ballSpeed;
	public int ballType;
	/// <summary>
	/// When set, the next Update takes the current distance as the starting distance, so the
	/// move-away test does not compare against a distance left from an earlier flight.
	/// </summary>
	public bool newBall;	
	public float mag1;
	public float mag2;
	string objTag;
	string objName;
	float dis;
	float tdis;
	float oldDis;
	bool crashed;
	bool triggered;
	string killName;
	string wallName;
	float scl = 0.8f;
	bool fire;
	void Start()
	{
		GameObject boom = Instantiate (groundBoom);
		boom.name = this.gameObject.name + "Boom";
		boom.transform.parent = GameObject.Find ("GroundBoomLayer").transform;
		// The effect waits far off-screen until an impact moves it into place.
		boom.transform.position = new Vector3 (-1000, -1000, -1000);
		boom = Instantiate (waterBoom);
		boom.name = this.gameObject.name + "WaterBoom";
		boom.transform.parent = GameObject.Find ("WaterBoomLayer").transform;
		boom.transform.position = new Vector3 (-1000, -1000, -1000);
		transform.localScale = new Vector3(scl,scl,scl);
		crashed = false;
		triggered = false;
		oldDis = dis;
	}

	void Update()
	{	
		if (!enabled) 
		{
			return;
		}
		// Translate works in local space, so the ball travels along its own up axis at ballSpeed
		// units per second.
		transform.Translate(0, ballSpeed * Time.deltaTime, 0);		
		if (transform.position.z < 4) 
		{
			transform.position = new Vector3(transform.position.x,transform.position.y,4);
		}
		dis = Vector2.Distance(transform.position,targetPosition);
		if (newBall) 
		{			
			oldDis = dis;
			newBall = false;
		}
		// A growing distance means the ball has passed its closest point; for example distances
		// 3.0, 0.6, 0.7 on three frames set crashed on the third.
		if(dis <= 0.5f ||dis > oldDis)
		{
			crashed = true;
		}
		oldDis = dis;
		if (dis <= 0.25f) 
		{
			crashed = true;			
		}
		if (crashed) 
		{	
			fire = true;
			// The ground effect plays only when the ball overlaps a collider. Sound pans by x /
			// 20, so x from -20 to 20 maps to full left through full right.
			if (triggered) {
				GameObject boom = GameObject.Find (this.gameObject.name + "Boom");
				boom.transform.position = this.gameObject.transform.position;
				boom.transform.eulerAngles = this.gameObject.transform.eulerAngles;
				boom.GetComponent<BoomController> ().kill = false;
				// Rebind resets the animator so the effect replays from the start.
				boom.GetComponent<Animator> ().Rebind ();
				boom.GetComponent<AudioSource> ().Play ();
				boom.GetComponent<AudioSource> ().panStereo = transform.position.x / 20f;
				boom.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");
			}
			killName = string.Empty;
			// A castle whose centre is within 1 unit on both x and y counts as hit; if several
			// match, the last child checked wins.
			if (GameObject.Find ("CastlesLayer").transform.childCount > 0) {
				for (int i = 0; i < GameObject.Find ("CastlesLayer").transform.childCount; i++) {
					if (this.gameObject.transform.position.x > GameObject.Find ("CastlesLayer").transform.GetChild (i).transform.position.x - 1f) {
						if (this.gameObject.transform.position.x < GameObject.Find ("CastlesLayer").transform.GetChild (i).transform.position.x + 1f) {
							if (this.gameObject.transform.position.y > GameObject.Find ("CastlesLayer").transform.GetChild (i).transform.position.y - 1f) {
								if (this.gameObject.transform.position.y < GameObject.Find ("CastlesLayer").transform.GetChild (i).transform.position.y + 1f) {
									killName = GameObject.Find ("CastlesLayer").transform.GetChild (i).name;
									fire = false;
								}
							}
						}
					}
				}
			}
			// A collider overlap with a castle counts even outside the box, with the name taken
			// from the trigger callbacks; objName itself is left for the cannon check below.
			if ((triggered && objTag == "Castles") || killName != string.Empty) {
				if (killName == string.Empty) {
					killName = objName;
				}
				// Damage is applied only while the castle has health left.
				if (killName != string.Empty && GameObject.Find (killName).GetComponent<CastleController> ().health > 0) {
					GameObject.Find (killName).GetComponent<CastleController> ().TakeDamage (5);
				}
				fire = false;
			}
			killName = string.Empty;
			if (GameObject.Find ("CannonsLayer").transform.childCount > 0) {
				for (int i = 0; i < GameObject.Find ("CannonsLayer").transform.childCount; i++) {
					if (this.gameObject.transform.position.x > GameObject.Find ("CannonsLayer").transform.GetChild (i).transform.position.x - 1f) {
						if (this.gameObject.transform.position.x < GameObject.Find ("CannonsLayer").transform.GetChild (i).transform.position.x + 1f) {
							if (this.gameObject.transform.position.y > GameObject.Find ("CannonsLayer").transform.GetChild (i).transform.position.y - 1f) {
								if (this.gameObject.transform.position.y < GameObject.Find ("CannonsLayer").transform.GetChild (i).transform.position.y + 1f) {
									killName = GameObject.Find ("CannonsLayer").transform.GetChild (i).name;
									fire = false;
								}
							}
						}
					}
				}
			}
			// Unlike the castle branch, a box match here overwrites objName, and a trigger overlap
			// with a cannon uses the name recorded by the trigger callbacks.
			if ((triggered && objTag == "Cannons") || killName != string.Empty) {
				if (killName != string.Empty) {
					objName = killName;
				}
				if (objName != string.Empty) {
					GameObject.Find (objName).GetComponent<CannonController> ().TakeDamage (5);
				}
				fire = false;
			}			
			wallName = string.Empty;
			// Walls use a tighter 0.5-unit box.
			if (GameObject.Find ("WallsLayer").transform.childCount > 0) {
				for (int i = 0; i < GameObject.Find ("WallsLayer").transform.childCount; i++) {
					if (this.gameObject.transform.position.x > GameObject.Find ("WallsLayer").transform.GetChild (i).transform.position.x - 0.5f) {
						if (this.gameObject.transform.position.x < GameObject.Find ("WallsLayer").transform.GetChild (i).transform.position.x + 0.5f) {
							if (this.gameObject.transform.position.y > GameObject.Find ("WallsLayer").transform.GetChild (i).transform.position.y - 0.5f) {
								if (this.gameObject.transform.position.y < GameObject.Find ("WallsLayer").transform.GetChild (i).transform.position.y + 0.5f) {									
									wallName = GameObject.Find ("WallsLayer").transform.GetChild (i).name;
								}
							}
						}
					}
				}
			}
			if (wallName != string.Empty) {
				// Adding 20.5 and truncating turns a world position into a grid index; a wall at x
				// = 3.5 gives (int)24.0 = 24. The row is flipped as 41 - resy, the cell is set to
				// 14 and raRedrawWalls is called for it.
				int resx = (int)(GameObject.Find (wallName).transform.position.x + 20.5f);
				int resy = (int)(GameObject.Find (wallName).transform.position.y + 20.5f);
				GameObject.Find ("GameCamera").GetComponent<LevelController> ().wallArray [resx, 41 - resy] = 14;
				GameObject.Find ("GameCamera").GetComponent<LevelController> ().raRedrawWalls (resx, 41 - resy, 2);
			}
			if (triggered && ballType == 2) {
				// The +40 offset keeps values positive so the int cast floors, giving the centre
				// of the unit cell under the ball; x = -3.2 gives bx = 36.8, then 36 - 40 + 0.5 =
				// -3.5.
				float bx = (this.transform.position.x + 40);
				float by = (this.transform.position.y + 40);
				float ox = (int)(bx)-40 + 0.5f;
				float oy = (int)(by)-40 + 0.5f;
				bool fireOk = true;
				// Positions are compared exactly, so only a fire at the same computed cell centre
				// blocks a new one.
				for (int u = 0; u < GameObject.Find ("FireLayer").transform.childCount; u++) {
					if(ox == GameObject.Find ("FireLayer").transform.GetChild (u).transform.position.x)
					{
						if(oy == GameObject.Find ("FireLayer").transform.GetChild (u).transform.position.y)
						{
							fireOk = false;
						}
					}
				}
				// The map cell must hold 5; for x = -3.2 and y = 2.3 the indices are 36 + 21 - 40
				// = 17 and 60 - 42 = 18.
				if (GameObject.Find ("GameCamera").GetComponent<LevelController> ().mapArray [(int)(bx) + 21 - 40, 40 - ((int)(by) + 20 - 40)] != 5) {
					fireOk = false;
				}
				if (fireOk) {
					GameObject fire = Instantiate (Resources.Load ("Prefabs/Fire")) as GameObject;
					fire.name = this.gameObject.name + "Fire";
					fire.transform.parent = GameObject.Find ("FireLayer").transform;
					fire.transform.position = new Vector3 (ox, oy, this.gameObject.transform.position.z);
				}
			}
			// With no overlap the water effect plays instead of the ground effect.
			if (!triggered) {

				GameObject boom = GameObject.Find (this.gameObject.name+"WaterBoom");
				boom.transform.position = this.gameObject.transform.position;
				boom.transform.eulerAngles = this.gameObject.transform.eulerAngles;
				boom.GetComponent<BoomController> ().kill = false;
				boom.GetComponent<Animator> ().Rebind ();
				boom.GetComponent<AudioSource> ().Play ();
				boom.GetComponent<AudioSource> ().panStereo = transform.position.x / 20f;
				boom.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");
			}
			// Parking off-screen and clearing the flags ends the flight, so all hit handling
			// happens in this one frame.
			this.gameObject.transform.position = new Vector3 (-1000, -1000, -1000);
			crashed = false;
			triggered = false;
			enabled = false;
		}
		// Leaving the square from -20 to 20 on x and y also parks the ball, with no effect or
		// damage.
		if (transform.position.x < -20 || transform.position.x > 20 || transform.position.y < -20 || transform.position.y > 20) 
		{
			this.gameObject.transform.position = new Vector3 (-1000, -1000, -1000);
			crashed = false;
			triggered = false;
			enabled = false;
		}
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		// Hits from other balls set no trigger and leave objTag and objName as they were.
		if (col.tag != "Balls" && col.tag != "ShipBalls") 
		{
			// Enter and Stay both refresh the state, so the most recently reported collider's tag
			// and name are the ones used.
			triggered = true;
			objTag = col.gameObject.tag;
			objName = col.gameObject.name;
		}
	}
	void OnTriggerStay2D(Collider2D col)
	{
		if (col.tag != "Balls" && col.tag != "ShipBalls") 
		{
			triggered = true;
			objTag = col.gameObject.tag;
			objName = col.gameObject.name;
		}
	}
	void OnTriggerExit2D(Collider2D col)
	{
		if (col.tag != "Balls" && col.tag != "ShipBalls") 
		{
			triggered = false;

			// Leaving a collider clears the target name, so the castle and cannon branches skip
			// damage unless a proximity hit refills it.
			objTag = string.Empty;
			objName = string.Empty;
		}
	}
}
