/*
 * Each frame, this restyles and enables one of three small UI buttons, picked by object name, from
 * the stored GameMode. The label shows only while the button is interactable, the sprite depends
 * on the mode, and the button is disabled while any of five panels is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallButtonController : MonoBehaviour {

	public Sprite sp1;
	public Sprite sp2;
	public Sprite sp3;
	bool hiding;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (GetComponent<Button> ().interactable) {
			// The label is opaque black when the button can be pressed and fully transparent
			// otherwise.
			transform.GetChild (0).GetComponent<Text> ().color = new Vector4 (0, 0, 0, 1);
		}

		if (!GetComponent<Button> ().interactable) {
			transform.GetChild (0).GetComponent<Text> ().color = new Vector4 (0, 0, 0, 0);
		}

		// In mode 3, buttons 1 and 2 first revert to sp1 here and then take sp3 below, so they end
		// every frame on sp3.
		if (PlayerPrefs.GetInt ("GameMode") != 2 && GetComponent<Image>().sprite != sp1) {
			GetComponent<Image>().sprite = sp1;
		}
		if (PlayerPrefs.GetInt ("GameMode") == 2 && GetComponent<Image>().sprite != sp2) {
			GetComponent<Image>().sprite = sp2;
		}
		if (gameObject.name == "SmallButton2" && PlayerPrefs.GetInt ("GameMode") == 3) {
			GetComponent<Image>().sprite = sp3;
		}
		if (gameObject.name == "SmallButton1" && PlayerPrefs.GetInt ("GameMode") == 3) {
			GetComponent<Image>().sprite = sp3;
		}

		hiding = false;
		// A panel whose hiding flag is false is on screen. The early return stops the mode rules
		// below from re-enabling the button.
		if (!GameObject.Find ("Border1").GetComponent<GameOverController> ().hiding ||
			!GameObject.Find ("Border2").GetComponent<MarketController> ().hiding ||
			!GameObject.Find ("Border3").GetComponent<VictoryController> ().hiding ||
			!GameObject.Find ("Border4").GetComponent<Board4Controller> ().hiding ||
			!GameObject.Find ("Border5").GetComponent<Board5Controller> ().hiding) {
				GetComponent<Button> ().interactable = false;
				hiding = true;
		}
		if (hiding) {
			return;
		}

		// Buttons 1 and 2 work in modes 2 and 3, and button 3 also works in mode 1. Every other
		// mode disables them.
		if (gameObject.name == "SmallButton1") {
			if (PlayerPrefs.GetInt("GameMode") == 2 || PlayerPrefs.GetInt("GameMode") == 3) {
				GetComponent<Button>().interactable = true;
			}
		}
		if (gameObject.name == "SmallButton1" && PlayerPrefs.GetInt("GameMode") != 2 && PlayerPrefs.GetInt("GameMode") != 3) {
			GetComponent<Button>().interactable = false;
		}
		if (gameObject.name == "SmallButton2") {
			if (PlayerPrefs.GetInt("GameMode") == 2 || PlayerPrefs.GetInt("GameMode") == 3) {
				GetComponent<Button>().interactable = true;
			}
		}
		if (gameObject.name == "SmallButton2" && PlayerPrefs.GetInt("GameMode") != 2 && PlayerPrefs.GetInt("GameMode") != 3) {
			GetComponent<Button>().interactable = false;
		}
		if (gameObject.name == "SmallButton3") {
			if (PlayerPrefs.GetInt("GameMode") == 1 || PlayerPrefs.GetInt("GameMode") == 2 || PlayerPrefs.GetInt("GameMode") == 3) {
				GetComponent<Button>().interactable = true;
			}
		}
		if (gameObject.name == "SmallButton3" && PlayerPrefs.GetInt("GameMode") != 1 && PlayerPrefs.GetInt("GameMode") != 2 && PlayerPrefs.GetInt("GameMode") != 3) {
			GetComponent<Button>().interactable = false;
		}
	}
}
