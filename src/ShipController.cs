/*
 * Runs one enemy ship each frame. It moves the ship toward a speed cap along its facing while
 * turning it toward a random heading, and it fires a single reused projectile at random intervals.
 * A type 3 ship that is parked also drops tanks onto free cells nearby. The trigger callbacks stop
 * the ship on contact and choose a new heading once its turn has settled. Companion objects are
 * looked up by the ship's name plus a suffix (Ball, Cannon, _UnitText and others), so renaming the
 * ship or any of them breaks those lookups.
 */
using UnityEngine;
public class ShipController : MonoBehaviour
{
	/// <summary>
	/// Cruise speed, set by type in Start; maxspeed returns to this value when a trigger contact
	/// ends.
	/// </summary>
	public float shipSpeed;
	public bool shipEnabled;
	public int shipMaxHealth;
	float shootInterval;
	float speed;
	/// <summary>
	/// Current speed cap. Contact sets it to zero, and Update then winds speed down toward it by
	/// 0.05 per frame.
	/// </summary>
	float maxspeed;
	/// <summary>
	/// Target for the z component of the rotation quaternion, not an angle. For a rotation about z
	/// that component is sin(angle/2), so 0.5 means a heading of 60 degrees.
	/// </summary>
	float targetrot;
	Vector3 ang;
	/// <summary>
	/// Number of frames spent inside a blocking trigger; enter and exit reset it to zero.
	/// </summary>
	int ii;
	int jj;
	/// <summary>
	/// Firing timer; Update raises it by 10 per second and fires when it passes maxWaitFire.
	/// </summary>
	float waitFire;
	float maxWaitFire;
	/// <summary>
	/// Seconds of parking accumulated toward the next tank drop.
	/// </summary>
	float deployWait;
	public int shipHealth;
	public int shipType;
	public float freezingTime;
	public bool freezing;
	public bool parking;
	bool canShoot;

	void Start ()
	{
		deployWait = 0.0f;
		// Types 1 to 6 get 10 times their number in health, so type 4 gets 40. Any other type
		// keeps the value set on the component.
		if (shipType == 1) {
			shipMaxHealth = 10;
		}
		if (shipType == 2) {
			shipMaxHealth = 20; 
		}
		if (shipType == 3) {
			shipMaxHealth = 30; 
		}
		if (shipType == 4) {
			shipMaxHealth = 40; 
		}
		if (shipType == 5) {
			shipMaxHealth = 50; 
		}
		if (shipType == 6) {
			shipMaxHealth = 60; 
		}
		shipHealth = shipMaxHealth;
		// Types 1, 3 and 5 share 0.5. Any other type keeps its inspector speed.
		if (shipType == 1) {
			shipSpeed = 0.5f;
		}
		if (shipType == 2) {
			shipSpeed = 1.0f; 
		}
		if (shipType == 3) {
			shipSpeed = 0.5f; 
		}
		if (shipType == 4) {
			shipSpeed = 2.0f; 
		}
		if (shipType == 5) {
			shipSpeed = 0.5f; 
		}
		if (shipType == 6) {
			shipSpeed = 1.5f; 
		}
		maxspeed = shipSpeed;
		freezingTime = 0.0f;
		freezing = false;
		parking = false;
		speed = 0.0f;
		shootInterval = 0;
		waitFire = 0.0f;
		// The integer overload excludes the upper bound, so this gives 5 to 24. Since waitFire
		// grows by 10 per second, the first shot comes after 0.5 to 2.4 seconds.
		maxWaitFire = Random.Range (5, 25);
		targetrot = Random.Range (-1.0f, 1.0f);

		// unit text
		GameObject unitText = (GameObject)Instantiate (Resources.Load ("Prefabs/UnitText"));
		// TakeDamage, TakeHeal and the death cleanup find this label through this name suffix.
		unitText.name = gameObject.name + "_UnitText";
		unitText.transform.parent = GameObject.Find ("TextLayer").transform;
		// The label sits 2 units below the ship at z 1.
		unitText.transform.position = new Vector3 (transform.position.x, transform.position.y - 2f, 1);
		unitText.GetComponent<UnitTextController> ().unitName = gameObject.name;
		unitText.GetComponent<UnitTextController> ().unitTag = gameObject.tag;
	}

	void Update ()
	{
		// A pending freeze or a timer still above zero keeps the ship disabled. While freezing
		// stays set, the timer keeps falling below zero.
		if (freezingTime > 0.0f || freezing) {
			freezingTime -= Time.deltaTime;
			shipEnabled = false;
		}
		// An expired freeze re-enables the ship only in GameMode 2. In any other mode freezing
		// stays set, so the ship stays disabled.
		if (freezingTime <= 0.0f && freezing && PlayerPrefs.GetInt ("GameMode") == 2) {
			freezingTime = 0.0f;
			freezing = false;
			shipEnabled = true;
		}

		if (shipEnabled) {
			// Speed steps 0.05 per frame toward maxspeed, so going from 0 to 1.0 takes 20 frames.
			if (speed < maxspeed) {
				speed += 0.05f;
			}
			if (speed > maxspeed) {
				speed -= 0.05f;
			}
			if (!parking) {
				// Translate works in local space, so the ship moves along its own up axis, which
				// is its facing.
				gameObject.transform.Translate (0, speed * Time.deltaTime, 0);	
				// The ship turns at 50 degrees per second until the quaternion z crosses
				// targetrot. After that it swings back and forth around the target by one frame's
				// step.
				if (gameObject.transform.rotation.z > targetrot) {
					gameObject.transform.Rotate (0, 0, -50 * Time.deltaTime);
				}
				if (gameObject.transform.rotation.z < targetrot) {
					gameObject.transform.Rotate (0, 0, 50 * Time.deltaTime);
				}
			}

			// The cannon is moved onto the ship every enabled frame, including while parked.
			GameObject.Find (gameObject.name + "Cannon").transform.position = transform.position;

			// With maxWaitFire at 12, the shot fires after about 1.2 seconds, and then a new
			// random wait is drawn.
			waitFire += 10 * Time.deltaTime;
			if (waitFire > maxWaitFire) {
				ShootShipBall ();
				waitFire = 0.0f;
				maxWaitFire = Random.Range (5, 25);
			}


			// desplegar paracaidista
			if (shipType == 3 && parking) {
				// Only a parked type 3 ship accumulates time, so the block below runs once per
				// second of parking.
				deployWait += Time.deltaTime;
			}

			if (deployWait > 1.0f) {
				deployWait = 0.0f;
				if (shipType == 3 && parking) {//parachuteman deployment
					// Each offset is a whole number from 0 to 5. For example, a ship at (0.3,
					// -2.7) with offsets of 2 gives rx 39.3 and ry 36.3, which snap below to x
					// -0.5 and y -3.5.
					float rx = transform.position.x + 37f + Random.Range (0, 6);
					float ry = transform.position.y + 37f + Random.Range (0, 6);
					// Clamping to 20 to 60 keeps the cell offset within -20 to 20 of the grid
					// centre.
					if (rx < 20f) {
						rx = 20f;
					}
					if (rx > 60f) {
						rx = 60f;
					}
					if (ry < 20f) {
						ry = 20f;
					}
					if (ry > 60f) {
						ry = 60f;
					}
					// Snaps to the cell centre at integer plus 0.5, so a tank standing exactly
					// there is matched by equality.
					float x = (int)(rx) + 0.5f - 40f;
					float y = (int)(ry) + 0.5f - 40f;
					bool canDeploy = true;
					// A tank already standing on the exact same point blocks the drop.
					for (int j = 0; j < GameObject.Find ("TanksLayer").transform.childCount; j++) {	
						if (x == GameObject.Find ("TanksLayer").transform.GetChild (j).transform.position.x) {
							if (y == GameObject.Find ("TanksLayer").transform.GetChild (j).transform.position.y) {
								canDeploy = false;	
							}
						}
					}
					// A castle or cannon less than 1 unit away on both axes blocks the drop.
					for (int j = 0; j < GameObject.Find ("CastlesLayer").transform.childCount; j++) {	
						if (x > GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.x - 1) {
							if (x < GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.x + 1) {
								if (y > GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.y - 1) {
									if (y < GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.y + 1) {
										canDeploy = false;	
									}
								}
							}
						}
					}
					for (int j = 0; j < GameObject.Find ("CannonsLayer").transform.childCount; j++) {	
						if (x > GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.x - 1) {
							if (x < GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.x + 1) {
								if (y > GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.y - 1) {
									if (y < GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.y + 1) {
										canDeploy = false;	
									}
								}
							}
						}
					}	
					// Map cells are indexed as column (int)rx - 19 and row 60 - (int)ry; rx 39.3
					// and ry 36.3 give [20, 24]. The drop needs a map value of 5 and a wall value
					// other than 5.
					if (canDeploy == true && GameObject.Find ("GameCamera").GetComponent<LevelController> ().mapArray [(int)(rx) + 21 - 40, 40 - ((int)(ry) + 20 - 40)] == 5 && GameObject.Find ("GameCamera").GetComponent<LevelController> ().wallArray [(int)(rx) + 21 - 40, 40 - ((int)(ry) + 20 - 40)] != 5) {
						GameObject clone = (GameObject)Instantiate (Resources.Load ("Prefabs/Tank"));
						clone.name = gameObject.name + "Tank";
						clone.transform.parent = GameObject.Find ("TanksLayer").transform;
						clone.transform.position = new Vector3 (x, y, gameObject.transform.position.z);
					}
				}
			}
		}
	}

	/* disparar proyectil */
	public void ShootShipBall ()
	{  
		// A shot happens only if no ball named after this ship is active, the pooled ball itself
		// is idle, and the ship is enabled.
		canShoot = true;
		/* evitar dobles disparos */
		if (GameObject.Find ("ShipBallsLayer").transform.childCount > 0) {
			for (int j = 0; j < GameObject.Find ("ShipBallsLayer").transform.childCount; j++) {	
				if (GameObject.Find ("ShipBallsLayer").transform.GetChild (j).name == gameObject.name + "Ball" && GameObject.Find ("ShipBallsLayer").transform.GetChild (j).GetComponent<ShipBallController> ().enabled) {
					canShoot = false;
				}
			}
		}
		// The ball is a single object reused for every shot, and an enabled controller marks it as
		// in flight.
		if (GameObject.Find (gameObject.name + "Ball").GetComponent<ShipBallController> ().enabled) {
			canShoot = false;
		}
		if (!shipEnabled) {
			canShoot = false;
		}

		if (canShoot) {
			GameObject ball = GameObject.Find (gameObject.name + "Ball");
			ball.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, 4);
			if (shipType == 1) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 5.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 1;
			}
			if (shipType == 2) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 7.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 1;
			}
			if (shipType == 3) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 6.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 1;
			}
			if (shipType == 4) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 8.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 2;
			}
			if (shipType == 5) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 5.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 1;
			}
			if (shipType == 6) {
				ball.GetComponent<ShipBallController> ().ballSpeed = 10.0f;	
				ball.GetComponent<ShipBallController> ().ballType = 1;
			}
			// The default target is a whole point from -19 to 18 on each axis. Each later block
			// overwrites it: first a live castle, then any cannon, then any wall. So when walls
			// exist, a ship of any type but 6 always aims at a wall, and type 4 skips castles and
			// cannons.
			ball.GetComponent<ShipBallController> ().targetPosition = new Vector3 (Random.Range (-19, 19), Random.Range (-19, 19), 4);
			if (GameObject.Find ("CastlesLayer").transform.childCount > 0 && shipType != 4) {

				int j = Random.Range (0, GameObject.Find ("CastlesLayer").transform.childCount);
				// A castle at zero health is not re-picked; the previous target simply stays.
				if (GameObject.Find ("CastlesLayer").transform.GetChild (j).GetComponent<CastleController> ().health > 0) {
					ball.GetComponent<ShipBallController> ().targetPosition = new Vector3 (GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.x, GameObject.Find ("CastlesLayer").transform.GetChild (j).transform.position.y, 4);
				}
			}
			if (GameObject.Find ("CannonsLayer").transform.childCount > 0 && shipType != 4) {
				int j = Random.Range (0, GameObject.Find ("CannonsLayer").transform.childCount);
				ball.GetComponent<ShipBallController> ().targetPosition = new Vector3 (GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.x, GameObject.Find ("CannonsLayer").transform.GetChild (j).transform.position.y, 4);
			}
			if (GameObject.Find ("WallsLayer").transform.childCount > 0 && shipType != 6) {
				int j = Random.Range (0, GameObject.Find ("WallsLayer").transform.childCount);
				ball.GetComponent<ShipBallController> ().targetPosition = new Vector3 (GameObject.Find ("WallsLayer").transform.GetChild (j).transform.position.x, GameObject.Find ("WallsLayer").transform.GetChild (j).transform.position.y, 4);
			}
	
			// LookAt points the cannon's forward axis at the target. The angles are then remapped
			// into a z rotation for the flat sprite.
			GameObject.Find (gameObject.name + "Cannon").transform.LookAt (new Vector3 (ball.GetComponent<ShipBallController> ().targetPosition.x, ball.GetComponent<ShipBallController> ().targetPosition.y, ball.GetComponent<ShipBallController> ().targetPosition.z));
			GameObject.Find (gameObject.name + "Cannon").transform.eulerAngles = new Vector3 (0.0f, GameObject.Find (gameObject.name + "Cannon").transform.eulerAngles.y + 90f, GameObject.Find (gameObject.name + "Cannon").transform.eulerAngles.x + 90f);

			// The ball starts on the ship at the target's depth of 4, takes the cannon's angle,
			// and moves 0.5 along that heading.
			ball.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, ball.GetComponent<ShipBallController> ().targetPosition.z);
			ball.transform.eulerAngles = GameObject.Find (gameObject.name + "Cannon").transform.eulerAngles;
			ball.transform.Translate (0, 0.5f, 0);
			ball.GetComponent<ShipBallController> ().enabled = true;
			ball.GetComponent<ShipBallController> ().newBall = true;

			// sonido
			GetComponent<AudioSource> ().Play ();
			// Pan runs from -1 to 1, so x from -20 to 20 covers the full range; x 10 gives 0.5.
			GetComponent<AudioSource> ().panStereo = transform.position.x / 20;
			GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");
		}
	}

//detectar colisiones
	void OnTriggerEnter2D (Collider2D col)
	{
		// Type 3 ignores the Map collider, so only other colliders stop or steer it.
		if (shipType == 3 && col.name == "Map") {
			return;
		}
		if (col.tag != "ShipBalls" && col.tag != "UnitText") {
			ii = 0;		
			// The heading is re-rolled only once the current turn has settled within 0.01 of
			// targetrot, so a contact in the middle of a turn keeps the course.
			if ((gameObject.transform.rotation.z > targetrot && gameObject.transform.rotation.z - targetrot < 0.01f) || (gameObject.transform.rotation.z < targetrot && targetrot - gameObject.transform.rotation.z < 0.01f)) {
				targetrot = Random.Range (-1f, 1f);
				// Named barriers replace the random heading with their own values.
				if (col.name == "BarrierN") {
					targetrot = Random.Range (-1, 1);
					if (targetrot > 0.0f) {
						targetrot = 0.99f;
					}
					if (targetrot <= 0.0f) {
						targetrot = -0.99f;
					}
				}
				if (col.name == "BarrierS") {
					targetrot = Random.Range (-1, 1);
					if (targetrot > 0.0f) {
						targetrot = 0.01f;
					}
					if (targetrot <= 0.0f) {
						targetrot = -0.01f;
					}
				}
				if (col.name == "BarrierW") {
					targetrot = Random.Range (-0.5f, -0.6f);
				}
				if (col.name == "BarrierE") {
					targetrot = Random.Range (0.5f, 0.6f);
				}
			}
		}
	}

	void OnTriggerStay2D (Collider2D col)
	{
		if (shipType == 3 && col.name == "Map") {
			return;
		}
		if (col.tag != "ShipBalls" && col.tag != "UnitText") {
			// Any contact caps speed at zero, and Update then brings speed down by 0.05 per frame.
			maxspeed = 0.0f;
			ii = ii + 1;
			// After 100 frames of contact the ship retries a new heading, again only once its turn
			// has settled. ii resets only when that succeeds.
			if (ii > 100) {	
				if ((gameObject.transform.rotation.z > targetrot && gameObject.transform.rotation.z - targetrot < 0.01f) || (gameObject.transform.rotation.z < targetrot && targetrot - gameObject.transform.rotation.z < 0.01f)) {
					targetrot = Random.Range (-1f, 1f);
					if (col.name == "BarrierN") {
						targetrot = Random.Range (-1, 1);
						if (targetrot > 0.0f) {
							targetrot = 0.99f;
						}
						if (targetrot <= 0.0f) {
							targetrot = -0.99f;
						}
					}
					if (col.name == "BarrierS") {
						targetrot = Random.Range (-1, 1);
						if (targetrot > 0.0f) {
							targetrot = 0.01f;
						}
						if (targetrot <= 0.0f) {
							targetrot = -0.01f;
						}
					}
					if (col.name == "BarrierW") {
						targetrot = Random.Range (-0.5f, -0.6f);
					}
					if (col.name == "BarrierE") {
						targetrot = Random.Range (0.5f, 0.6f);
					}
					ii = 0;
				}
			}
		}
	}

	void OnTriggerExit2D (Collider2D col)
	{
		// Unlike enter and stay, only ShipBalls is excluded here. Leaving any other collider,
		// including UnitText or the Map for type 3, restores cruise speed.
		if (col.tag != "ShipBalls") {
			ii = 0;	
			maxspeed = shipSpeed;
		}
	}

	/* recibir disparo */
	public void TakeDamage (int damage)
	{
		if (shipHealth <= 0) return; // already sunk: it goes at the end of the frame
		// Health is not clamped and may go below zero; the check below treats any such value as
		// sunk.
		shipHealth -= damage;

		// unit text
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<TextMesh> ().characterSize = 0.4f;
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<TextMesh> ().color = new Vector4 (1, 1, 0, 1);
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<UnitTextController> ().upp = 0.0f;

		if (shipHealth <= 0) {
			// Each type keeps its own loss count in PlayerPrefs, which persists between sessions.
			if (shipType == 1) {
				PlayerPrefs.SetInt ("deadship1", PlayerPrefs.GetInt ("deadship1") + 1);
			}
			if (shipType == 2) {
				PlayerPrefs.SetInt ("deadship2", PlayerPrefs.GetInt ("deadship2") + 1);
			}
			if (shipType == 3) {
				PlayerPrefs.SetInt ("deadship3", PlayerPrefs.GetInt ("deadship3") + 1);
			}
			if (shipType == 4) {
				PlayerPrefs.SetInt ("deadship4", PlayerPrefs.GetInt ("deadship4") + 1);
			}
			if (shipType == 5) {
				PlayerPrefs.SetInt ("deadship5", PlayerPrefs.GetInt ("deadship5") + 1);
			}
			if (shipType == 6) {
				PlayerPrefs.SetInt ("deadship6", PlayerPrefs.GetInt ("deadship6") + 1);
			}
			
			// The explosion takes the ship's position and rotation under GroundBoomLayer before
			// the ship goes.
			GameObject clone = (GameObject)Instantiate (Resources.Load ("Prefabs/Boom2"));
			clone.name = gameObject.name + "ShipCrash";
			clone.transform.parent = GameObject.Find ("GroundBoomLayer").transform;
			clone.transform.position = gameObject.transform.position;
			clone.transform.eulerAngles = gameObject.transform.eulerAngles;	
			
			// The companion objects are removed by their name suffix together with the ship.
			Destroy (GameObject.Find (gameObject.name + "Ball"));	
			Destroy (GameObject.Find (gameObject.name + "BallBoom"));	
			Destroy (GameObject.Find (gameObject.name + "BallWaterBoom"));	
			Destroy (GameObject.Find (gameObject.name + "Cannon"));
			Destroy (GameObject.Find (gameObject.name + "_UnitText"));
			Destroy (gameObject);
		}
	}

	/* recibir reparación */
	public void TakeHeal ()
	{
		// Healing adds 1 per call and stops at max health; at max the label does not flash.
		if (shipHealth >= shipMaxHealth) {
			return;
		}	
		if (shipHealth < shipMaxHealth) {
			shipHealth += 1;
		}

		// unit text
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<TextMesh> ().characterSize = 0.4f;
		// The label flashes larger and light green.
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<TextMesh> ().color = new Vector4 (0.5f, 1, 0.5f, 1);
		GameObject.Find (gameObject.name + "_UnitText").GetComponent<UnitTextController> ().upp = 0.0f;
	}

	/* hacer congelar nave */
	public void Freeze ()
	{
		// This only sets the flag. Update then disables the ship and decides when it wakes. The
		// effect is parented to the ship, so it moves and is destroyed with it.
		freezing = true;
		GameObject clone = (GameObject)Instantiate (Resources.Load ("Prefabs/Skill3"));
		clone.name = gameObject.name + "Skill3";
		clone.transform.parent = gameObject.transform;
		clone.transform.position = gameObject.transform.position;
	}
}
