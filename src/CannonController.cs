/*
 * Runs a cannon that aims at cursor coordinates read from preferences, fires one reusable ball,
 * and takes damage. Start derives maximum health from MarketController's pr1 and, for any cannon
 * not named "curCannon", creates that ball and a health label named after the cannon; TakeDamage,
 * ShootCannonBall and the crash cleanup later find them by those names. Update swaps the sprite by
 * cannonEnabled, mirrors it by facing, and fades the red hit tint back to white. RestorationCannon
 * refills health and attaches a skill effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CannonController : MonoBehaviour {
    
    public Sprite spEnabled;
    public Sprite spDisabled;

    public bool cannonEnabled;

    public bool cannonNavigate;

    public GameObject ball;

    public int maxCannonHealth;
    public int cannonHealth;

    bool canShoot;

    float interfaceWait;
    
    // Use this for initialization
    void Start () {
        // Example: pr1 = 1 gives 20 health, pr1 = 4 gives 26.
        maxCannonHealth = 20 + (GameObject.Find("Border2").GetComponent<MarketController>().pr1 - 1) * 2;
        cannonHealth = maxCannonHealth;

        // The object named curCannon gets neither a ball nor a label.
        if (gameObject.name != "curCannon")
        {
            GameObject go = Instantiate(ball);
            go.name = gameObject.name + "Ball";
            go.tag = "Balls";
            go.transform.parent = GameObject.Find("BallsLayer").transform;
            // The ball waits far off-screen until fired; its BallController being enabled marks it
            // as in flight.
            go.transform.position = new Vector3(-1000, -1000, -1000);
            
            go = Instantiate(Resources.Load("Prefabs/UnitText") as GameObject);
            go.name = gameObject.name + "_UnitText";
            go.transform.parent = GameObject.Find("TextLayer").transform;
            go.transform.position = new Vector3(transform.position.x, transform.position.y - 2.0f, 1);
            go.GetComponent<UnitTextController>().unitName = gameObject.name;
            go.GetComponent<UnitTextController>().unitTag = gameObject.tag;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (cannonEnabled)
        {
            GetComponent<SpriteRenderer>().sprite = spEnabled;

            if (cannonNavigate)
            {
                // LookAt points the object's forward axis at the cursor; the angles are then
                // rearranged, with y offset by 90 and the pitch moved into z offset by 90, and the
                // resulting y is what the flip checks below read.
                transform.LookAt(new Vector3(
                    PlayerPrefs.GetFloat("cursorx"),
                    PlayerPrefs.GetFloat("cursory"),
                    transform.position.z));
                transform.eulerAngles = new Vector3(
                    0,
                    transform.eulerAngles.y + 90,
                    transform.eulerAngles.x + 90);
            }


            // Facing past 90 degrees on y mirrors the sprite; the same check runs whether or not
            // the cannon is enabled.
            if (transform.eulerAngles.y > 90)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }

            if (transform.eulerAngles.y <= 90)
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }
        }

        if (!cannonEnabled)
        {
            GetComponent<SpriteRenderer>().sprite = spDisabled;

            if (transform.eulerAngles.y > 90)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }

            if (transform.eulerAngles.y <= 90)
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }
        }

        //ТОЛЬКО СВЕТ
        if (gameObject.GetComponent<SpriteRenderer>().color.g < 1)
        {
            // TakeDamage sets the color to pure red; green and blue climb back by 1 per second, so
            // the tint fades to white in about a second, and the two checks further down clamp any
            // overshoot to 1.
            gameObject.GetComponent<SpriteRenderer>().color = new Color
                (1,
                gameObject.GetComponent<SpriteRenderer>().color.g + 1 * Time.deltaTime,
                gameObject.GetComponent<SpriteRenderer>().color.b);
        }

        if (gameObject.GetComponent<SpriteRenderer>().color.b < 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color
                (1,
                gameObject.GetComponent<SpriteRenderer>().color.g,
                gameObject.GetComponent<SpriteRenderer>().color.b + 1 * Time.deltaTime);
        }

        if (gameObject.GetComponent<SpriteRenderer>().color.g > 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color
                (1,
                1,
                gameObject.GetComponent<SpriteRenderer>().color.b);
        }

        if (gameObject.GetComponent<SpriteRenderer>().color.b > 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color
                (1,
                gameObject.GetComponent<SpriteRenderer>().color.g,
                1);
        }
    }

    public void TakeDamage (int damage)
    {
        // Health has no floor and can go below zero; the crash below triggers at zero or less.
        cannonHealth = cannonHealth - damage;
                        
        // The label is enlarged and turned yellow to mark the hit.
        GameObject.Find(gameObject.name + "_UnitText").GetComponent<TextMesh>().characterSize = 0.4f;
        GameObject.Find(gameObject.name + "_UnitText").GetComponent<TextMesh>().color = new Vector4(1,1,0,1);
        GameObject.Find(gameObject.name + "_UnitText").GetComponent<UnitTextController>().upp = 0;

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);

        if (cannonHealth <= 0)
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/Boom2")) as GameObject;
            go.name = gameObject.name + "CannonCrash";
            go.transform.parent = GameObject.Find("GroundBoomLayer").transform;
            go.transform.position = gameObject.transform.position;
            go.transform.eulerAngles = gameObject.transform.eulerAngles;

            // The ball, its effects and the health label are found by this cannon's name, so they
            // have to be removed before the cannon itself.
            Destroy(GameObject.Find(gameObject.name + "Ball"));
            Destroy(GameObject.Find(gameObject.name + "BallBoom"));
            Destroy(GameObject.Find(gameObject.name + "BallWaterBoom"));
            Destroy(GameObject.Find(gameObject.name + "_UnitText"));
            
            Destroy(gameObject);
        }

        // Destroy takes effect at the end of the frame, so the name is still readable here after a
        // crash.
        Debug.Log(gameObject.name + " cannonHealth: " + cannonHealth);
    }

    public void ShootCannonBall()
    {
        // Starts true and is cleared by any of three checks: this cannon's ball still in flight,
        // the cannon disabled, or the cursor too close.
        canShoot = true;

        if (GameObject.Find("BallsLayer").transform.childCount > 0)
        {
            // Scans every child of BallsLayer for this cannon's ball with its BallController
            // enabled.
            for (int i = 0; i < GameObject.Find("BallsLayer").transform.childCount; i++)
            {
                if (GameObject.Find("BallsLayer").transform.GetChild(i).name == gameObject.name + "Ball" &&
                    GameObject.Find("BallsLayer").transform.GetChild(i).GetComponent<BallController>().enabled == true)
                {
                    canShoot = false;
                }
            }
        }

        if (!cannonEnabled)
        {
            canShoot = false;
        }

        // Blocks a shot when the cursor is strictly inside the 2-by-2 square around the cannon;
        // with the cannon at (3, 4), a cursor at (3.5, 4.9) blocks, one at (4, 4) does not.
        if (GameObject.Find("GameCursor").transform.position.x > gameObject.transform.position.x - 1 &&
            GameObject.Find("GameCursor").transform.position.x < gameObject.transform.position.x + 1 &&
            GameObject.Find("GameCursor").transform.position.y > gameObject.transform.position.y - 1 &&
            GameObject.Find("GameCursor").transform.position.y < gameObject.transform.position.y + 1)
        {
            canShoot = false;
        }

        if (canShoot)
        {
            GameObject go = GameObject.Find(gameObject.name + "Ball");
            go.transform.position = gameObject.transform.position;
            go.transform.eulerAngles = gameObject.transform.eulerAngles;
            // After taking the cannon's rotation, the ball starts 0.5 units ahead along its local
            // y.
            go.transform.Translate(0, 0.5f, 0);
            go.GetComponent<BallController>().targetPosition = new Vector3(
                PlayerPrefs.GetFloat("cursorx"),
                PlayerPrefs.GetFloat("cursory"),
                transform.position.z);
            // Example: pr3 = 1 gives speed 5, pr3 = 3 gives 7.
            go.GetComponent<BallController>().ballSpeed = 5 + (GameObject.Find("Border2").GetComponent<MarketController>().pr3 - 1);
            go.GetComponent<BallController>().enabled = true;
            go.GetComponent<BallController>().newBall = true;

            // Each shot fired resets the "CannonsShooting" preference to 0.
            PlayerPrefs.SetInt("CannonsShooting", 0);
            
            GetComponent<AudioSource>().Play();
            // Pan is x divided by 20, so x = -10 pans to -0.5.
            GetComponent<AudioSource>().panStereo = transform.position.x / 20.0f;
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
        }
    }

    public void RestorationCannon()
    {
        // Restores the maximum computed in Start; a later change to pr1 is not reflected.
        cannonHealth = maxCannonHealth;

        GameObject go = Instantiate(Resources.Load("Prefabs/Skill1")) as GameObject;
        go.name = gameObject.name + "Skill1";
        // Parenting the effect to the cannon makes it move with the cannon and go when the cannon
        // is destroyed.
        go.transform.parent = gameObject.transform;
        go.transform.position = gameObject.transform.position;
    }
}
