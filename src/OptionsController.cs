using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options panel on Border7. Slides between y = -800 (hidden) and y = 0 (shown) like
/// Board8Controller, carrying MainMenuBorder 800 units above it. Its controls hold Option1 and
/// Option2 (sound volumes 0..1), Option3 and Option4 (cursor speeds), NavCursor and Language.
/// </summary>
public class OptionsController : MonoBehaviour {

	public bool visible;
	public bool showing;
	public bool hiding;

	private bool oldVisible;
	private bool down;

	public Slider option1;
	public Slider option2;
	public Slider option3;
	public Slider option4;
	public Toggle navCursor;
	public Dropdown language;

	// значения по умолчанию
	public float defaultVolume = 1f;
	public float defaultSpeed = 1f;

	// Use this for initialization
	void Start () {
		visible = false;
		down = true;
		oldVisible = false;
		raLoadOptions ();
	}

	// Update is called once per frame
	void Update () {

		// звук появления
		if (oldVisible != visible) {
			oldVisible = visible;
			GameObject.Find ("MainMenuBorder").GetComponent<AudioSource>().Play();
			GameObject.Find ("MainMenuBorder").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
		}

		if (visible) {
			if (transform.localPosition.y < 0f) {
				transform.localPosition = new Vector3(0f, transform.localPosition.y + 500f * Time.deltaTime, transform.localPosition.z);
			}
			if (transform.localPosition.y > 0f) {
				transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
				down = false;
			}
		}

		if (!visible) {
			if (transform.localPosition.y > -800f) {
				transform.localPosition = new Vector3(0f, transform.localPosition.y - 500f * Time.deltaTime, transform.localPosition.z);
			}
			if (transform.localPosition.y < -800f) {
				transform.localPosition = new Vector3(0f, -800f, transform.localPosition.z);
				down = true;
			}
		}

		hiding = !visible && down;
		showing = visible && !down;

		// роллинг доски
		if (!hiding) {
			GameObject.Find ("MainMenuBorder").transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 800f, transform.localPosition.z);
		}
	}

	// Сохранить
	public void raSaveOptions () {
		PlayerPrefs.SetFloat ("Option1", option1.value);
		PlayerPrefs.SetFloat ("Option2", option2.value);
		PlayerPrefs.SetFloat ("Option3", option3.value);
		PlayerPrefs.SetFloat ("Option4", option4.value);
		PlayerPrefs.SetInt ("NavCursor", navCursor.isOn ? 1 : 0);
		PlayerPrefs.SetInt ("Language", language.value);
		PlayerPrefs.Save ();
		visible = false;
	}

	// Отмена: вернуть сохранённые значения
	public void raCancelOptions () {
		raLoadOptions ();
		visible = false;
	}

	// Сброс на значения по умолчанию (сохраняется кнопкой "Сохранить")
	public void raResetOptions () {
		option1.value = defaultVolume;
		option2.value = defaultVolume;
		option3.value = defaultSpeed;
		option4.value = defaultSpeed;
		navCursor.isOn = true;
	}

	void raLoadOptions () {
		option1.value = PlayerPrefs.GetFloat ("Option1", defaultVolume);
		option2.value = PlayerPrefs.GetFloat ("Option2", defaultVolume);
		option3.value = PlayerPrefs.GetFloat ("Option3", defaultSpeed);
		option4.value = PlayerPrefs.GetFloat ("Option4", defaultSpeed);
		navCursor.isOn = PlayerPrefs.GetInt ("NavCursor", 1) == 1;
		language.value = PlayerPrefs.GetInt ("Language");
	}
}
