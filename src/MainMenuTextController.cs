/*
 * Translates the main menu and options labels into Russian or English. On first launch, when no
 * language file exists yet, Start picks the language from the system language and stores the index
 * in the Language pref and the LanguageSelect dropdown. It then writes the language file so this
 * branch runs only once, and calls raSaveOptions on the Border7 options controller. Update
 * rewrites every label each frame from the Language pref, so a change to that pref shows on the
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class MainMenuTextController : MonoBehaviour {

	StreamWriter sw;
	// Use this for initialization
	void Start () {
		if(!File.Exists(Application.persistentDataPath+"/language")){
			// Concatenating with an empty string turns the SystemLanguage enum into its name, so
			// this is a name comparison; any other system language selects index 0.
			if(""+Application.systemLanguage == "Russian"){
				GameObject.Find ("LanguageSelect").GetComponent<Dropdown>().value = 1;
				PlayerPrefs.SetInt ("Language", 1);
			}else{
				GameObject.Find ("LanguageSelect").GetComponent<Dropdown>().value = 0;
				PlayerPrefs.SetInt ("Language", 0);
			}
			// The file holds the system language name, but this code only checks whether the file
			// exists.
			sw = new StreamWriter(Application.persistentDataPath+"/language");
			sw.WriteLine(Application.systemLanguage);
			sw.Close();
			// Called after the pref and the dropdown value are set, so both already hold the
			// chosen index when raSaveOptions runs.
			GameObject.Find ("Border7").GetComponent<OptionsController>().raSaveOptions();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Index 1 means Russian. GameObject.Find returns null for a name it cannot find, so every
		// object named below must exist in the scene, or the chained GetComponent call throws.
		if(PlayerPrefs.GetInt ("Language") == 1){ // Русский
			GameObject.Find ("LoadingText").GetComponent<Text>().text = "Загрузка...";
			GameObject.Find ("TextExit").GetComponent<Text>().text = "Главное меню";
			GameObject.Find ("MainMenuText").GetComponent<Text>().text = "Главное меню";
			GameObject.Find ("ButtonText1").GetComponent<Text>().text = "Новая игра";
			GameObject.Find ("ButtonText2").GetComponent<Text>().text = "Продолжить";
			GameObject.Find ("ButtonText3").GetComponent<Text>().text = "Настройки";
			GameObject.Find ("ButtonText5").GetComponent<Text>().text = "Убрать рекламу";
			GameObject.Find ("ButtonText4").GetComponent<Text>().text = "Выход";

			GameObject.Find ("OptionsText").GetComponent<Text>().text = "Настройки";
			GameObject.Find ("TextOptions1").GetComponent<Text>().text = "Сохранить";
			GameObject.Find ("TextOptions2").GetComponent<Text>().text = "Отмена";
			GameObject.Find ("TextOptions3").GetComponent<Text>().text = "Сброс";

			GameObject.Find ("Option1").GetComponent<Text>().text = "Основыные звуки:";
			GameObject.Find ("Option2").GetComponent<Text>().text = "Фоновые звуки:";
			GameObject.Find ("Option3").GetComponent<Text>().text = "Скорость курсора (Посторойка):";
			GameObject.Find ("Option4").GetComponent<Text>().text = "Скорость курсора (Атака):";
			GameObject.Find ("NavToggleLabel").GetComponent<Text>().text = "Курсор навигации";
			GameObject.Find ("Option6").GetComponent<Text>().text = "Выбор языка:";
		}
		// This is the complement of the test above, so any other value, including 0 from an unset
		// pref, shows English.
		if(PlayerPrefs.GetInt ("Language") != 1){ // Английский
			GameObject.Find ("LoadingText").GetComponent<Text>().text = "Loading...";
			GameObject.Find ("TextExit").GetComponent<Text>().text = "Main Menu";
			GameObject.Find ("MainMenuText").GetComponent<Text>().text = "Main Menu";
			GameObject.Find ("ButtonText1").GetComponent<Text>().text = "New game";
			GameObject.Find ("ButtonText2").GetComponent<Text>().text = "Continue";
			GameObject.Find ("ButtonText3").GetComponent<Text>().text = "Options";
			GameObject.Find ("ButtonText5").GetComponent<Text>().text = "Remove ads";
			GameObject.Find ("ButtonText4").GetComponent<Text>().text = "Quit";
			
			GameObject.Find ("OptionsText").GetComponent<Text>().text = "Options";
			GameObject.Find ("TextOptions1").GetComponent<Text>().text = "Save";
			GameObject.Find ("TextOptions2").GetComponent<Text>().text = "Cancel";
			GameObject.Find ("TextOptions3").GetComponent<Text>().text = "Reset";
			
			GameObject.Find ("Option1").GetComponent<Text>().text = "Basic sounds:";
			GameObject.Find ("Option2").GetComponent<Text>().text = "Background sounds:";
			GameObject.Find ("Option3").GetComponent<Text>().text = "Cursor speed (Construction):";
			GameObject.Find ("Option4").GetComponent<Text>().text = "Cursor speed (Attack):";
			GameObject.Find ("NavToggleLabel").GetComponent<Text>().text = "Navigation cursor";
			GameObject.Find ("Option6").GetComponent<Text>().text = "Select language:";
		}
	}
}
