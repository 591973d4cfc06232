/*
 * Animates the main-menu launch board. When visible is set, the board slides up to y 0 while two
 * wood window halves slide apart, and the main-menu border is kept 800 units above it so the two
 * move together. Once the board has been fully up for more than a second, it starts a new game or
 * continues one, depending on the menu controller's select value. When visible is cleared, the
 * board slides back to y -800.
 */
using UnityEngine;

public class Board6Controller : MonoBehaviour {

	public bool visible;
	public bool showing;
	public bool hiding;

	private bool oldVisible;
	private bool down;

	public float wait;

	// Use this for initialization
	void Start () {
		visible = false;
		down = true;
		oldVisible = false;
		wait = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// звук появления
		if (oldVisible != visible) {
			oldVisible = visible;
			GameObject.Find ("MainMenuBorder").GetComponent<AudioSource>().Play();
			GameObject.Find ("MainMenuBorder").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
		}

		// управление появлением панели
		// отображение нижнего информационного бара
		if (visible == true) {
			
			// поиск позиции
			if (transform.localPosition.y < 0f) {
				transform.localPosition = new Vector3(0f, transform.localPosition.y + 500f * Time.deltaTime, transform.localPosition.z);
			}
			
			// выделение позиции
			if (transform.localPosition.y > 0f) {
				transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
				down = false;
			}


			// раздвижка окна
			GameObject.Find ("WoodWindowLeft").transform.localPosition = new Vector3 (GameObject.Find ("WoodWindowLeft").transform.localPosition.x + 500f * Time.deltaTime, 0f, GameObject.Find ("WoodWindowLeft").transform.localPosition.z);
			// The left half moves right at 500 per second and is clamped here at 640 left of the
			// board. The right half below stops at the fixed x 400.
			if (GameObject.Find ("WoodWindowLeft").transform.localPosition.x > transform.localPosition.x - 640f) {
				GameObject.Find ("WoodWindowLeft").transform.localPosition = new Vector3 (transform.localPosition.x - 640f, 0f, GameObject.Find ("WoodWindowLeft").transform.localPosition.z);
			}

			GameObject.Find ("WoodWindowRight").transform.localPosition = new Vector3 (GameObject.Find ("WoodWindowRight").transform.localPosition.x - 500f * Time.deltaTime, 0f, GameObject.Find ("WoodWindowRight").transform.localPosition.z);
			if (GameObject.Find ("WoodWindowRight").transform.localPosition.x < 400f) {
				GameObject.Find ("WoodWindowRight").transform.localPosition = new Vector3 (400f, 0f, GameObject.Find ("WoodWindowRight").transform.localPosition.z);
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

		// роллинг доски
		if (hiding == false) {
			// While the board is not fully hidden, the menu border follows it 800 units higher, so
			// the border rolls out of view as the board rises.
			GameObject.Find ("MainMenuBorder").transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 800f, transform.localPosition.z);
		}
		
		// выполнение запуска игры
		if (showing == true) {
			wait += Time.deltaTime;
			
			// wait is reset after each check, so while showing stays true the launch call repeats
			// every second. A select value other than 1 or 2 launches nothing.
			if (wait > 1f) {
				wait = 0f;
				
				if (GameObject.Find ("MainMenuBorder").GetComponent<MainMenuController> ().select == 1) {
					GameObject.Find ("MainMenuBorder").GetComponent<MainMenuController>().raNewGame();
				}
				
				if (GameObject.Find ("MainMenuBorder").GetComponent<MainMenuController> ().select == 2) {
					GameObject.Find ("MainMenuBorder").GetComponent<MainMenuController>().raContinueGame();
				}
			}
		}
	}
}
