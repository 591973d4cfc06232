/*
 * Runs the results board. It is up only while GameMode is 5 and otherwise slides back to y -800,
 * using the same slide, sound and stacking steps as the information panel. While fully shown, each
 * score line counts up from zero at 60 points per second to its target and is clamped there. Each
 * line is written with its raw count into the Result texts, and the total goes into TotalText.
 * Targets come from PlayerPrefs counters for destroyed ships by class, the castle outcome and
 * TotalResult, plus the current number of wall sections in two layers. Once the board is fully
 * down every counter is zeroed and the texts are reset, so the next showing animates from zero
 * again.
 */
using UnityEngine;

public class Board5Controller : MonoBehaviour {

	public bool visible;
	public bool showing;
	public bool hiding;

	/// <summary>
	/// Starts false like visible, so no sound plays on the first frame. After that the sound plays
	/// both when the board appears and when it disappears.
	/// </summary>
	private bool oldVisible;
	private bool down;

	public float wait;

	/// <summary>
	/// Displayed values that are animated toward their targets, one per score line. result10 is
	/// cleared with the others, but no text here shows it.
	/// </summary>
	public float result1;
	public float result2;
	public float result3;
	public float result4;
	public float result5;
	public float result6;
	public float result7;
	public float result8;
	public float result9;
	public float result10;
	public float totalResult;

	// Use this for initialization
	void Start () {
		result1 = 0f;
		result2 = 0f;
		result3 = 0f;
		result4 = 0f;
		result5 = 0f;
		result6 = 0f;
		result7 = 0f;
		result8 = 0f;
		result9 = 0f;
		result10 = 0f;
		totalResult = 0f;

		visible = false;
		down = true;
		oldVisible = false;
		wait = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		

		// результаты выводятся только в режиме результатов
		if (PlayerPrefs.GetInt ("GameMode") != 5) {
			// visible is rewritten from GameMode on every Update, so a value set from elsewhere
			// lasts only until this board's next frame. Only GameMode 5 keeps the board up.
			visible = false;
		}

		if (PlayerPrefs.GetInt ("GameMode") == 5) {
			visible = true;
		}



		// звук появления
		if (GameObject.Find ("Border1").GetComponent<GameOverController> ().visible == false && GameObject.Find ("Border2").GetComponent<MarketController> ().visible == false && GameObject.Find ("Border3").GetComponent<VictoryController>().visible == false && GameObject.Find ("Border4").GetComponent<Board4Controller>().visible == false) {
			// Same sound rule as the information panel, except that the board checked here is
			// Border4. A change made while another board is up plays once that board closes.
			if (oldVisible != visible) {
				oldVisible = visible;
				GameObject.Find ("Border2").GetComponent<AudioSource>().Play();
				GameObject.Find ("Border2").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
			}
		}

		// поправим высоту
		if (GameObject.Find ("Border1").GetComponent<GameOverController> ().visible == true) {
			// Boards that are shown are kept at least 800 units above this one, so they rise with
			// it but are never pulled down.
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

		// управление появлением панели
		// отображение нижнего информационного бара
		if (visible == true) {
			
			// поиск позиции
			if (transform.localPosition.y < 0f) {
				// Rises at 500 units per second: 1.6 s from the bottom.
				transform.localPosition = new Vector3(0f, transform.localPosition.y + 500f * Time.deltaTime, transform.localPosition.z);
			}
			
			// выделение позиции
			if (transform.localPosition.y > 0f) {
				// down is cleared on reaching the top. Together with visible, this makes showing
				// true and starts the counting below.
				transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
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

				down = true;
			}
		}
		
		// сведем регулирование к двум переменным
		if (visible == false && down == true) {
			// These reduce to hiding = !visible && down and showing = visible && !down. Both are
			// false while the board is moving.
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


		if (showing == true) {

			// переключаем цвет иконок
			if (GameObject.Find ("GameCamera").GetComponent<LevelController>().gameVictory == false) {
				// Without a victory, the castle and wall lines are made fully transparent, both
				// text and icon. Their counters still run underneath.
				GameObject.Find ("Result7").GetComponent<UnityEngine.UI.Text> ().color = new Vector4 (0f, 0f, 0f, 0f);
				GameObject.Find ("Castle1IconResult").GetComponent<UnityEngine.UI.Image> ().color = new Vector4 (0f, 0f, 0f, 0f);
				GameObject.Find ("Result9").GetComponent<UnityEngine.UI.Text> ().color = new Vector4 (0f, 0f, 0f, 0f);
				GameObject.Find ("Wall1IconResult").GetComponent<UnityEngine.UI.Image> ().color = new Vector4 (0f, 0f, 0f, 0f);
			}

			if (GameObject.Find ("GameCamera").GetComponent<LevelController>().gameVictory == true) {
				GameObject.Find ("Result7").GetComponent<UnityEngine.UI.Text> ().color = new Vector4 (1f, 1f, 1f, 1f);
				GameObject.Find ("Castle1IconResult").GetComponent<UnityEngine.UI.Image> ().color = new Vector4 (1f, 1f, 1f, 1f);
				GameObject.Find ("Result9").GetComponent<UnityEngine.UI.Text> ().color = new Vector4 (1f, 1f, 1f, 1f);
				GameObject.Find ("Wall1IconResult").GetComponent<UnityEngine.UI.Image> ().color = new Vector4 (1f, 1f, 1f, 1f);
			}


            // считаем результат

            // 15 за единичный корабль 1-го класса
            if (result1 < PlayerPrefs.GetInt ("deadship1") * 15) {
				// Every line grows by the same 60 per second whatever its weight, so the time
				// taken depends on the target. Example: 3 class-2 ships give a target of 75,
				// reached in 1.25 s.
				result1 += 60f * Time.deltaTime;
			}

			// 25 за единичный корабль 2-го класса
			if (result2 < PlayerPrefs.GetInt ("deadship2") * 25) {
				result2 += 60f * Time.deltaTime;
			}
			
			// 35 за единичный корабль 3-го класса
			if (result3 < PlayerPrefs.GetInt ("deadship3") * 35) {
				result3 += 60f * Time.deltaTime;
			}
			
			// 45 за единичный корабль 4-го класса
			if (result4 < PlayerPrefs.GetInt ("deadship4") * 45) {
				result4 += 60f * Time.deltaTime;
			}
			
			// 55 за единичный корабль 5-го класса
			if (result5 < PlayerPrefs.GetInt ("deadship5") * 55) {
				result5 += 60f * Time.deltaTime;
			}
			
			// 65 за единичный корабль 6-го класса
			if (result6 < PlayerPrefs.GetInt ("deadship6") * 65) {
				result6 += 60f * Time.deltaTime;
			}

			// 75 за наличие неразрушенного замка
			if (result7 < PlayerPrefs.GetInt ("livecastle") * 75) {
				result7 += 60f * Time.deltaTime;
			}

			// -15 за разрушенный замок
			if (result8 < PlayerPrefs.GetInt ("deadcastle") * 15) {
				// The castle-loss penalty is counted as a positive number and gets its minus sign
				// only in the text. This board does not subtract it; the total is read ready-made
				// from TotalResult.
				result8 += 60f * Time.deltaTime;
			}

			// 1 за каждую секцию стены
			if (result9 < (GameObject.Find ("WallsLayer").transform.childCount + GameObject.Find ("WallsLayer2").transform.childCount) * 1) {
				// The wall target is live: it is the current child count of WallsLayer plus
				// WallsLayer2, read again every frame. If walls are destroyed while the board is
				// up, the clamp below lowers the shown value.
				result9 += 60f * Time.deltaTime;
			}

			// тотал
			if (totalResult < PlayerPrefs.GetInt ("TotalResult")) {
				totalResult += 60f * Time.deltaTime;
			}


			// остановка счёта на конечном значении
			if (result1 > PlayerPrefs.GetInt ("deadship1") * 15) {
				// Clamping after the increment removes the overshoot of the last step. Example: a
				// counter at 74.5 with a target of 75 can jump to 75.5 and is set back to 75.
				result1 = PlayerPrefs.GetInt ("deadship1") * 15;
			}

			if (result2 > PlayerPrefs.GetInt ("deadship2") * 25) {
				result2 = PlayerPrefs.GetInt ("deadship2") * 25;
			}
			
			if (result3 > PlayerPrefs.GetInt ("deadship3") * 35) {
				result3 = PlayerPrefs.GetInt ("deadship3") * 35;
			}
			
			if (result4 > PlayerPrefs.GetInt ("deadship4") * 45) {
				result4 = PlayerPrefs.GetInt ("deadship4") * 45;
			}
			
			if (result5 > PlayerPrefs.GetInt ("deadship5") * 55) {
				result5 = PlayerPrefs.GetInt ("deadship5") * 55;
			}
			
			if (result6 > PlayerPrefs.GetInt ("deadship6") * 65) {
				result6 = PlayerPrefs.GetInt ("deadship6") * 65;
			}
			
			if (result7 > PlayerPrefs.GetInt ("livecastle") * 75) {
				result7 = PlayerPrefs.GetInt ("livecastle") * 75;
			}
			
			if (result8 > PlayerPrefs.GetInt ("deadcastle") * 15) {
				result8 = PlayerPrefs.GetInt ("deadcastle") * 15;
			}
			
			if (result9 > (GameObject.Find ("WallsLayer").transform.childCount + GameObject.Find ("WallsLayer2").transform.childCount) * 1) {
				result9 = (GameObject.Find ("WallsLayer").transform.childCount + GameObject.Find ("WallsLayer2").transform.childCount) * 1;
			}
			
			if (totalResult > PlayerPrefs.GetInt ("TotalResult")) {
				totalResult = PlayerPrefs.GetInt ("TotalResult");
			}

			// The (int) cast truncates, so 37.9 shows as 37. The brackets hold the raw count
			// behind the score.
			GameObject.Find ("Result1").GetComponent<UnityEngine.UI.Text>().text = (int)result1 + " (" + PlayerPrefs.GetInt ("deadship1") + ")";
			GameObject.Find ("Result2").GetComponent<UnityEngine.UI.Text>().text = (int)result2 + " (" + PlayerPrefs.GetInt ("deadship2") + ")";
			GameObject.Find ("Result3").GetComponent<UnityEngine.UI.Text>().text = (int)result3 + " (" + PlayerPrefs.GetInt ("deadship3") + ")";
			GameObject.Find ("Result4").GetComponent<UnityEngine.UI.Text>().text = (int)result4 + " (" + PlayerPrefs.GetInt ("deadship4") + ")";
			GameObject.Find ("Result5").GetComponent<UnityEngine.UI.Text>().text = (int)result5 + " (" + PlayerPrefs.GetInt ("deadship5") + ")";
			GameObject.Find ("Result6").GetComponent<UnityEngine.UI.Text>().text = (int)result6 + " (" + PlayerPrefs.GetInt ("deadship6") + ")";
			GameObject.Find ("Result7").GetComponent<UnityEngine.UI.Text>().text = (int)result7 + " (" + PlayerPrefs.GetInt ("livecastle") + ")";

			if (result8 > 0f) {
				GameObject.Find ("Result8").GetComponent<UnityEngine.UI.Text>().text = "-" + (int)result8 + " (" + PlayerPrefs.GetInt ("deadcastle") + ")";
			}

			if (result8 == 0f) {
				GameObject.Find ("Result8").GetComponent<UnityEngine.UI.Text>().text = (int)result8 + " (" + PlayerPrefs.GetInt ("deadcastle") + ")";
			}

			GameObject.Find ("Result9").GetComponent<UnityEngine.UI.Text>().text = (int)result9 + " (" + (GameObject.Find ("WallsLayer").transform.childCount + GameObject.Find ("WallsLayer2").transform.childCount) + ")";
			GameObject.Find ("TotalText").GetComponent<UnityEngine.UI.Text>().text = string.Empty + (int)totalResult;
		}

		// обнулим всё при скрытии
		if (hiding == true) {
			// hiding is true only when the board is fully down, so this reset runs every frame
			// while the board is parked.
			result1 = 0f;
			result2 = 0f;
			result3 = 0f;
			result4 = 0f;
			result5 = 0f;
			result6 = 0f;
			result7 = 0f;
			result8 = 0f;
			result9 = 0f;
			result10 = 0f;
			totalResult = 0f;

			// The texts show 0 with a (0) count rather than the stored counts, so no stale numbers
			// appear while the board rises next time.
			GameObject.Find ("Result1").GetComponent<UnityEngine.UI.Text>().text = (int)result1 + " (0)";
			GameObject.Find ("Result2").GetComponent<UnityEngine.UI.Text>().text = (int)result2 + " (0)";
			GameObject.Find ("Result3").GetComponent<UnityEngine.UI.Text>().text = (int)result3 + " (0)";
			GameObject.Find ("Result4").GetComponent<UnityEngine.UI.Text>().text = (int)result4 + " (0)";
			GameObject.Find ("Result5").GetComponent<UnityEngine.UI.Text>().text = (int)result5 + " (0)";
			GameObject.Find ("Result6").GetComponent<UnityEngine.UI.Text>().text = (int)result6 + " (0)";
			GameObject.Find ("Result7").GetComponent<UnityEngine.UI.Text>().text = (int)result7 + " (0)";
			if (result8 > 0f){GameObject.Find ("Result8").GetComponent<UnityEngine.UI.Text>().text = "-" + (int)result8 + " (0)";}
			if (result8 == 0f){GameObject.Find ("Result8").GetComponent<UnityEngine.UI.Text>().text = (int)result8 + " (0)";}
			GameObject.Find ("Result9").GetComponent<UnityEngine.UI.Text>().text = (int)result9 + " (0)";
			GameObject.Find ("TotalText").GetComponent<UnityEngine.UI.Text>().text = string.Empty + (int)totalResult;
		}
	}
}
