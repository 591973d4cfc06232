/*
 * Moves a cannonball straight along its local up axis each frame until it reaches or flies past
 * its target point. On impact it plays a ground or water explosion and applies damage to whatever
 * it overlaps. Start creates two explosion objects for each ball, names them after the ball and
 * parks them far off-screen; Update later finds them by those names and moves them to the impact
 * point. The 2D trigger callbacks store the last non-ball collider in triggered, objTag and
 * objName, and Update reads that state at impact to choose the explosion and the damage target.
 * Setting enabled and newBall starts a flight; impact or leaving the field parks the ball at
 * (-1000, -1000, -1000) and clears enabled.
 */
using UnityEngine;

public class BallController : MonoBehaviour {

	public GameObject groundBoom;
	public GameObject waterBoom;

	/// <summary>
	/// Only x and y count, because the distance to this point is measured with Vector2.
	/// </summary>
	public Vector3 targetPosition;
	public bool enabled;
	public float ballSpeed;
	public int ballType;		// 0)ball_iron 1)ball_bomb 2)ball_fire
	public bool newBall;

	public float mag1;
	public float mag2;

	private string objTag;
	private string objName;

	private float dis;		// расстояние до цели
	private float tdis;		// время полёта ядра
	private float oldDis;	// прошлое расстояние
    private bool crashed;	// попадание
	private bool triggered;	// в цель
	private float scl = 0.8f;


	// Use this for initialization
	void Start () {

		// груздь
		GameObject go;
		go = Instantiate(groundBoom);
		// The name suffix is the only link between a ball and its explosion: Update finds it again
		// by gameObject.name plus "Boom", so ball names must be unique and must stay the same
		// after Start.
		go.name = gameObject.name+"Boom";
		go.transform.parent = GameObject.Find ("GroundBoomLayer").transform;
		go.transform.position = new Vector3 (-1000f, -1000f, -1000f);

		// вода
		go = Instantiate(waterBoom);
		go.name = gameObject.name+"WaterBoom";
		go.transform.parent = GameObject.Find ("WaterBoomLayer").transform;
		go.transform.position = new Vector3 (-1000f, -1000f, -1000f);

		transform.localScale = new Vector3 (scl, scl, scl);
		crashed = false;
		triggered = false;
		oldDis = dis;
		newBall = false;
	}

	// Update is called once per frame
	void Update () {

		// если ядро летит
		if (enabled == true){

			// движение ядра
			transform.Translate (0f, ballSpeed * Time.deltaTime, 0f);

			// расстояние до цели
			dis = Vector2.Distance(transform.position, targetPosition);

            // newBall marks the first frame of a flight. oldDis is reset to the current distance
            // so the overshoot check below does not compare against the last distance of the
            // previous flight.
            if (newBall == true)
            {
                oldDis = dis;
                newBall = false;
            }

			// подлёт
			if (dis <= 0.5f) {
				crashed = true;
			}

            // Second impact rule: the distance grew since the last frame, so the ball has passed
            // the target. Example: 0.8 then 0.6 keeps flying, but 0.6 then 0.7 counts as an impact
            // even though the ball never came within 0.5.
            if (dis > oldDis)
            {
                crashed = true;
            }

            oldDis = dis;


            // попадание
            if (crashed == true)
            {
                // если это не вода
                if (triggered == true) {
                    GameObject go;
                    // A non-ball collider was overlapping at impact, so the ground explosion
                    // paired with this ball is moved to the impact point, rotated to match and
                    // restarted.
                    go = GameObject.Find(gameObject.name + "Boom");
                    go.transform.position = gameObject.transform.position;
                    go.transform.eulerAngles = gameObject.transform.eulerAngles;
                    go.GetComponent<BoomController>().kill = false;
                    go.GetComponent<Animator>().Rebind();
                    go.GetComponent<AudioSource>().Play();
                    // Pan follows the impact x. The field spans -20 to 20, so x = 10 gives 0.5 and
                    // the field edges give full left or full right.
                    go.GetComponent<AudioSource>().panStereo = transform.position.x / 20;
                    go.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
                }

                // если цель - корабль
                if (triggered == true && objTag == "Ships" && objName != string.Empty) {
					if (GameObject.Find(objName) != null) {
                        // Damage is pr2 + 2, read from the market controller at impact. With pr2 =
                        // 1 a hit deals 3.
                        GameObject.Find(objName).GetComponent<ShipController>().TakeDamage(3 + GameObject.Find("Border2").GetComponent<MarketController>().pr2 - 1);
                    }
                }

                // если цель - палуба корабля
                if (triggered == true && objTag == "Deploys" && objName != string.Empty) {
                    if (GameObject.Find(objName) != null) {
                        // Deck colliders sit on a child of the ship, so damage goes to the
                        // ShipController on the parent.
                        GameObject.Find(objName).transform.parent.GetComponent<ShipController>().TakeDamage(3 + GameObject.Find("Border2").GetComponent<MarketController>().pr2 - 1);
                    }
                }

                // если цель - танк игрока
                if (triggered ==  true) {
					// Tank hits ignore the collider and test a 1 by 1 box around each tank: x and
					// y must each be strictly within 0.5 of the tank. One ball can damage every
					// tank whose box contains the impact point.
					for (int i = 0; i < GameObject.Find("TanksLayer").transform.childCount; i++) {
						if (transform.position.x > GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.x - 0.5f) {
							if (transform.position.x < GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.x + 0.5f) {
								if (transform.position.y > GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.y - 0.5f) {
									if (transform.position.y < GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.y + 0.5f) {
										GameObject.Find("TanksLayer").transform.GetChild(i).GetComponent<TankController>().TakeDamage();
									}
								}
							}
						}
					}
				}

                // если это вода
                if (triggered == false)
                {
                    GameObject go;
                    go = GameObject.Find(gameObject.name + "WaterBoom");
                    go.transform.position = gameObject.transform.position;
                    go.transform.eulerAngles = gameObject.transform.eulerAngles;
                    go.GetComponent<BoomController>().kill = false;
                    go.GetComponent<Animator>().Rebind();
                    go.GetComponent<AudioSource>().Play();
                    go.GetComponent<AudioSource>().panStereo = transform.position.x / 20;
                    go.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
                }


                // The ball is parked out of view rather than destroyed, so it can be reused. The
                // flag resets let the next flight start clean. The field check below also matches
                // this position but only repeats the same reset.
                gameObject.transform.position = new Vector3(-1000f, -1000f, -1000f);

                crashed = false;
                triggered = false;
                enabled = false;
            }

            // поле чистое
            if (transform.position.x < -20f || transform.position.x > 20f || transform.position.y < -20f || transform.position.y > 20f){
				// A ball that leaves the 40 by 40 field around the origin without impact is parked
				// and disabled with no explosion and no damage.
				gameObject.transform.position = new Vector3(-1000f,-1000f,-1000f);
				crashed = false;
				triggered = false;
				enabled = false;
			}
		}
	}

	// столкновение с объектом
	void OnTriggerEnter2D (Collider2D col) {

        // Other balls, the ships' ones too, never count as a landing surface and leave objTag
        // and objName as they were.
        if (col.tag != "Balls" && col.tag != "ShipBalls") {
			triggered = true;
			objTag = col.gameObject.tag;
			objName = col.gameObject.name;
		}
    }

	/// <summary>
	/// Sets the target again on every physics step while overlapping. If the ball leaves one
	/// collider while still inside another, the flag and names come back on the next step.
	/// </summary>
	void OnTriggerStay2D (Collider2D col) {

        if (col.tag != "Balls" && col.tag != "ShipBalls") {
			triggered = true;
			objTag = col.gameObject.tag;
			objName = col.gameObject.name;
		}
    }

    /// <summary>
    /// Leaving any collider but another ball clears the remembered target.
    /// </summary>
    void OnTriggerExit2D (Collider2D col) {

        if (col.tag != "Balls" && col.tag != "ShipBalls") {
			triggered = false;
			objTag = string.Empty;
			objName = string.Empty;
		}
    }
}
