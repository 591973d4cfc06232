/*
 * Runs the main menu: it enables the continue button only when a savegame file exists, polls for a
 * premium purchase, and sends button clicks to the Border6, Border7 and Border8 panels or into the
 * Game scene. Starting and continuing take two steps: the Anim handlers show Border6 and record
 * the choice in select, and raNewGame and raContinueGame do the file work and load the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class MainMenuController : MonoBehaviour {
	/// <summary>
	/// Holds 0 until a choice is made, then 1 for new game or 2 for continue.
	/// </summary>
	public int select;
	// Use this for initialization
	void Start () {
		select = 0;
		// The two checks are complementary, so Button2 is interactable exactly when the savegame
		// file is present.
		if(File.Exists(Application.persistentDataPath+"/savegame")){
			GameObject.Find ("Button2").GetComponent<Button>().interactable = true;
		}
		if(!File.Exists(Application.persistentDataPath+"/savegame")){
			GameObject.Find ("Button2").GetComponent<Button>().interactable = false;
		}
		checkPremium = true;

	}
	StreamWriter sw;
	StreamReader sr;
	public bool checkPremium;
	
	void LateUpdate () {
		// чекаем покупку
		if(checkPremium){
			// Once the purchase is seen, it is stored both as the Premium pref and as a premium
			// file holding "True". Clearing checkPremium stops the polling, so the file is written
			// once.
			if(PurchaseManager.CheckBuyState("premium")){
				PlayerPrefs.SetInt("Premium", 1);
				sw = new StreamWriter(Application.persistentDataPath+"/premium");
				sw.WriteLine("True");
				sw.Close();
				checkPremium = false;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// возращение на 0 позицию при выходе из окна
		if(GameObject.Find ("Border6").GetComponent<Board6Controller>().hiding &&
		   GameObject.Find ("Border7").GetComponent<OptionsController>().hiding &&
		   GameObject.Find ("Border8").GetComponent<Board8Controller>().hiding)
			transform.position = new Vector3(0, 0, transform.position.z);

		if(PlayerPrefs.GetInt("Premium") == 1){
			GameObject.Find ("PremiumText").GetComponent<Text>().color = new Vector4(GameObject.Find ("PremiumText").GetComponent<Text>().color.r,
			                                  GameObject.Find ("PremiumText").GetComponent<Text>().color.g,
			                                  GameObject.Find ("PremiumText").GetComponent<Text>().color.b, 1);
		}
	}
	public void raNewGameAnim(){
		GameObject.Find ("Border6").GetComponent<Board6Controller>().visible = true;
		select = 1;
	}
	public void raContinueGameAnim(){
		GameObject.Find ("Border6").GetComponent<Board6Controller>().visible = true;
		select = 2;
	}
	public void raNewGame(){
		// Removing both files gives the Game scene a fresh start. File.Delete does not throw when
		// a file is absent.
		File.Delete (Application.persistentDataPath + "/continue");
		File.Delete (Application.persistentDataPath + "/savegame");
		Application.LoadLevel ("Game");
	}
	public void raContinueGame(){
		// Creates or empties the continue file as a marker before the scene loads; raNewGame
		// deletes it.
		sw = new StreamWriter(Application.persistentDataPath+"/continue");
		sw.Close();
		Application.LoadLevel ("Game");
	}
	public void raShowDonate(){
		GameObject.Find ("Border8").GetComponent<Board8Controller>().visible = true;
	}
	public void raQuitGame(){
		Application.Quit();
	}
	public void raShowOptions(){
		GameObject.Find ("Border7").GetComponent<OptionsController>().visible = true;
	}
}
