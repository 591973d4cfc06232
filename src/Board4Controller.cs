/*
 * Drives an information panel that slides up to local y 0, stays for a timed interval, then slides
 * back to y -800 at 500 units per second. The private down flag marks the bottom position. Its
 * edges trigger mode-dependent work on the level controller: a ground redraw when the panel
 * finishes rising, and starting cannons and ships when it finishes falling in GameMode 2. The
 * panel sound plays when visible changes while the other boards are hidden. The game-over, market
 * and victory boards are pushed at least 800 units above this panel while they are shown. Setting
 * visible to true brings the panel back up.
 */
using UnityEngine;

public class Board4Controller : MonoBehaviour {

	public bool showing;
	public bool hiding;

	/// <summary>
	/// Starts equal to visible, so no sound plays on the first frame.
	/// </summary>
	private bool oldVisible = true;
	public bool visible = true;
	/// <summary>
	/// Becomes true once the panel reaches the bottom. It defaults to false, so if the panel
	/// reaches the top before it has ever gone down, no redraw runs.
	/// </summary>
	private bool down;

	public float wait;
	public float maxWait;

	// Use this for initialization
	void Start () {
		wait = 0f;
	}

	// Update is called once per frame
	void Update () {

		// звук появления
		if (GameObject.Find ("Border1").GetComponent<GameOverController> ().visible == false && GameObject.Find ("Border2").GetComponent<MarketController> ().visible == false && GameObject.Find ("Border3").GetComponent<VictoryController>().visible == false && GameObject.Find ("Border5").GetComponent<Board5Controller>().visible == false) {
			// The sound plays only on a change of visible and only while no other board is up.
			// oldVisible is not updated while another board is shown, so a change made then plays
			// its sound once that board closes.
			if (oldVisible != visible) {
				oldVisible = visible;
				GameObject.Find ("Border2").GetComponent<AudioSource>().Play();
				GameObject.Find ("Border2").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
			}
		}

		// поправим высоту
		if (GameObject.Find ("Border1").GetComponent<GameOverController> ().visible == true) {
			// Keeps the game-over board at least 800 units above this panel, so it moves up with
			// the panel but is never pulled down.
			if (GameObject.Find("Border1").transform.localPosition.y < transform.localPosition.y + 800f) {
				GameObject.Find("Border1").transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 800f, transform.localPosition.z);
			}
		}

		if (GameObject.Find ("Border2").GetComponent<MarketController>().visible == true) {
			if (GameObject.Find("Border2").transform.localPosition.y < transform.localPosition.y + 800f) {
				GameObject.Find("Border2").transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 800f, transform.localPosition.z);
			}
		}

		if (GameObject.Find ("Border3").GetComponent<VictoryController>().visible == true) {
			if (GameObject.Find("Border3").transform.localPosition.y < transform.localPosition.y + 800f) {
				GameObject.Find("Border3").transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 800f, transform.localPosition.z);
			}
		}

		// таймер показания инфопанели
		// после скрывается обратно
		if (visible == true) {
			// The timer counts only while the panel is fully up. With maxWait 4 s in GameMode 0,
			// the panel stays about 4 s and then needs 1.6 s to descend 800 units.
			if (transform.localPosition.y >= 0f){
				wait += Time.deltaTime;
			}
		}

        // разное в зависимости от типа геймплея
        if (PlayerPrefs.GetInt("GameMode") == 0) {
			maxWait = 4f;
		}

		if (PlayerPrefs.GetInt("GameMode") != 0) {
			maxWait = 1f;
		}

		// время истекло, скрываемся
		// если сейчас видимы
		if (wait > maxWait && visible == true) {
			// wait is cleared here so the next appearance times from zero.
			wait = 0f;
			visible = false;
		}

		// управление появлением панели
		// отображение нижнего информационного бара
		if (visible == true) {

			// поиск позиции
			if (transform.localPosition.y < 0f) {
				// Rises at 500 units per second, so climbing from -800 takes 1.6 s.
				transform.localPosition = new Vector3(0f, transform.localPosition.y + 500f * Time.deltaTime, transform.localPosition.z);
			}
			
			// выделение позиции
			if (transform.localPosition.y > 0f) {
				// The snap runs only after the panel overshoots past 0. The branches below see
				// down still true only on this first snapped frame, so each redraw runs once per
				// rise.
				transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);

                // перерисовка земли при первом появлении панели
                if (PlayerPrefs.GetInt("GameMode") == 1) {
                    if (down == true) {
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raWallsCorrection();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearFillLayer();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearWallsLayer(-1000f, -1000f);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().fullUpdating = true;
                    }
                }

                // перерисовка земли на миссии
                if (PlayerPrefs.GetInt("GameMode") == 2) {
                    if (down == true) {
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raWallsCorrection();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearFillLayer();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearWallsLayer(-1000f, -1000f);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().fullUpdating = true;
                    }
                }

                // перерисовка земли на тетрисе
                if (PlayerPrefs.GetInt("GameMode") == 3) {
                    if (down == true) {
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raRandomizeTetris(PlayerPrefs.GetInt("TetrisDifficultLevel"));
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearRuins();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearFillLayer();
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raClearWallsLayer(-1000f, -1000f);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().fullUpdating = true;
                    }
                }

                if (PlayerPrefs.GetInt("GameMode") == 20)
                {
                    if (down == true)
                    {
                        // GameMode 20 is switched to 21 once, on the first full rise after the
                        // panel was down.
                        PlayerPrefs.SetInt("GameMode", 21);
                    }
                }


                down = false;
			}
		}

		// фаза скрытия панели
		if (visible == false) {
			
			// поиск позиции
			if (transform.localPosition.y > -800f) {
				transform.localPosition = new Vector3(0f, transform.localPosition.y - 500f * Time.deltaTime, transform.localPosition.z);
			}
			
			// выделение позиции
			if (transform.localPosition.y < -800f) {
				transform.localPosition = new Vector3(0f, -800f, transform.localPosition.z);

                // запуск пушек и кораблей на миссии
                if (PlayerPrefs.GetInt("GameMode") == 2) {
                    // down is still false only on the first snapped frame at the bottom, so
                    // cannons and ships are started once per descent.
                    if (down == false) {
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raNavigateCannons(true);
                        GameObject.Find("GameCamera").GetComponent<LevelController>().raEnableShips(true);
                    }
                }

				down = true;
			}
		}

		// сведем регулирование к двум переменным
		if (visible == false && down == true) {
			// The four assignments reduce to hiding = !visible && down and showing = visible &&
			// !down. Hiding means fully down and staying down; showing means fully up and staying
			// up. While the panel moves in either direction, both are false.
			hiding = true;
		}

		if (visible == true || down == false) {
			hiding = false;
		}

		if (visible == true && down == false) {
			showing = true;
		}
		
		if (visible == false || down == true) {
			showing = false;
		}
	}
}
