/*
 * Runs a castle that counts as active only while wall tiles occupy all four cells of the 2-by-2
 * block at its position, tracks its health, and drives the Animator integer "CastleSost": 1
 * active, 0 inactive, 2 destroyed. Update rechecks the walls every frame by building tile names
 * from the position. TakeDamage tints the sprite red, which Update fades back, and when every
 * castle under CastlesLayer is down it disables all ships in ShipLayer1 to ShipLayer5 and sets
 * LevelController.gameOver.
 */
using UnityEngine;

public class CastleController : MonoBehaviour {

    /// <summary>
    /// Recomputed from scratch at the start of every Update, so outside writes last one frame at
    /// most.
    /// </summary>
    public bool enabled;
    public int health;

    string findName;

    // Use this for initialization
    void Start () {
        enabled = false;
        // Every castle starts at 50 health.
        health = 50;
    }
	
	// Update is called once per frame
	void Update ()
    {
        enabled = false;

        // Tile names use column x + 20 and row 40 - (y + 20), which is 20 - y. Example: a castle
        // at (3, 5) needs wall_gr20_23x15, 24x15, 23x16 and 24x16.
        if (GameObject.Find("wall_gr20_" + 
            (transform.position.x + 20) + 
            "x" +
            (40 - (transform.position.y + 20))) != null)
        {
            if (GameObject.Find("wall_gr20_" +
            (transform.position.x + 20 + 1) +
            "x" +
            (40 - (transform.position.y + 20))) != null)
            {
                if (GameObject.Find("wall_gr20_" +
                (transform.position.x + 20) +
                "x" +
                (40 - (transform.position.y + 20) + 1)) != null)
                {
                    if (GameObject.Find("wall_gr20_" +
                    (transform.position.x + 20 + 1) +
                    "x" +
                    (40 - (transform.position.y + 20) + 1)) != null)
                    {
                        enabled = true;
                    }
                }
            }
        }

        // Each state is written only when the Animator holds a different value, so the parameter
        // and log change once per transition.
        if (enabled && health > 0 && GetComponent<Animator>().GetInteger("CastleSost") != 1)
        {
            GetComponent<Animator>().SetInteger("CastleSost", 1);
            Debug.Log("CastleSost = 1");
        }

        if (!enabled && health > 0 && GetComponent<Animator>().GetInteger("CastleSost") != 0)
        {
            GetComponent<Animator>().SetInteger("CastleSost", 0);
            Debug.Log("CastleSost = 0");
        }

        // Zero health wins over the wall check: state 2 applies whatever the walls, and enabled is
        // forced false for the frame.
        if (health <= 0 && GetComponent<Animator>().GetInteger("CastleSost") != 2)
        {
            GetComponent<Animator>().SetInteger("CastleSost", 2);
            enabled = false;
            Debug.Log("CastleSost = 2");
        }

        //ТОЛЬКО СВЕТ
        if (gameObject.GetComponent<SpriteRenderer>().color.g < 1)
        {
            // Same fade as the hit tint: green and blue return to 1 over about a second while red
            // stays 1.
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

    public void TakeDamage(int damage) 
    {
        // Health has no floor; hits after destruction keep lowering it.
        health = health - damage;

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);

        if (health <= 0)
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/Boom2")) as GameObject;
            go.name = gameObject.name + "CastleCrash";
            go.transform.parent = GameObject.Find("GroundBoomLayer").transform;
            go.transform.position = gameObject.transform.position;
            go.transform.eulerAngles = gameObject.transform.eulerAngles;

            // This castle's health has already been lowered, so it counts as lost in the scan;
            // allLose stays true only if every child of CastlesLayer is at zero or below.
            if (GameObject.Find("CastlesLayer").transform.childCount > 0)
            {
                bool allLose = true;

                for (int i = 0; i < GameObject.Find("CastlesLayer").transform.childCount; i++)
                {
                    if (GameObject.Find("CastlesLayer").transform.GetChild(i).GetComponent<CastleController>().health > 0)
                    {
                        allLose = false;
                    }
                }

                if (allLose)
                {
                    // The same step repeats for each of the five ship layers, clearing shipEnabled
                    // on every ship.
                    if (GameObject.Find("ShipLayer1").transform.childCount > 0)
                    {
                        for (int i = 0; i < GameObject.Find("ShipLayer1").transform.childCount; i++)
                        {
                            GameObject.Find("ShipLayer1").transform.GetChild(i).GetComponent<ShipController>().shipEnabled = false;
                        }
                    }

                    if (GameObject.Find("ShipLayer2").transform.childCount > 0)
                    {
                        for (int i = 0; i < GameObject.Find("ShipLayer2").transform.childCount; i++)
                        {
                            GameObject.Find("ShipLayer2").transform.GetChild(i).GetComponent<ShipController>().shipEnabled = false;
                        }
                    }

                    if (GameObject.Find("ShipLayer3").transform.childCount > 0)
                    {
                        for (int i = 0; i < GameObject.Find("ShipLayer3").transform.childCount; i++)
                        {
                            GameObject.Find("ShipLayer3").transform.GetChild(i).GetComponent<ShipController>().shipEnabled = false;
                        }
                    }

                    if (GameObject.Find("ShipLayer4").transform.childCount > 0)
                    {
                        for (int i = 0; i < GameObject.Find("ShipLayer4").transform.childCount; i++)
                        {
                            GameObject.Find("ShipLayer4").transform.GetChild(i).GetComponent<ShipController>().shipEnabled = false;
                        }
                    }

                    if (GameObject.Find("ShipLayer5").transform.childCount > 0)
                    {
                        for (int i = 0; i < GameObject.Find("ShipLayer5").transform.childCount; i++)
                        {
                            GameObject.Find("ShipLayer5").transform.GetChild(i).GetComponent<ShipController>().shipEnabled = false;
                        }
                    }

                    // Ends the level once the last castle falls.
                    GameObject.Find("GameCamera").GetComponent<LevelController>().gameOver = true;
                }
            }
        }

        // Logged on every hit, including hits that destroy the castle.
        Debug.Log(gameObject.name + " castleHealth: " + health);

    }
}
