/*
 * Keeps the labels of an in-game UI in Russian or English, choosing the language each frame from
 * the integer PlayerPrefs key Language: 1 means Russian, and any other value means English,
 * including a missing key, which reads as 0. Within the chosen language it reads the GameMode key
 * and fills the title, briefing, right-hand button and three small button captions for that mode.
 * It then reads Product to fill a market description. Labels are reached by GameObject.Find on
 * fixed object names plus one Inspector-assigned Text, and market prices come from a
 * MarketController on the Border2 object. The component only reads its PlayerPrefs keys and never
 * writes them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;


/// <summary>
/// Holds no state beyond one Text reference; all its work is the per-frame refresh in Update.
/// </summary>
public class TextController : MonoBehaviour {
	/// <summary>
	/// Caption of the right-hand action button, assigned in the Inspector. Every mode block reads
	/// and writes it, so it must be set before GameMode selects any mode block, or Update throws a
	/// NullReferenceException.
	/// </summary>
	public Text rightButtonText;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Language 1 selects this Russian branch, and the English branch below tests Language !=
		// 1, so exactly one of the two runs per frame. GameObject.Find returns null for a missing
		// or inactive object, so each named object must be present and active whenever its line
		// runs.
		if (PlayerPrefs.GetInt ("Language") == 1) {
			// Each label write is guarded by a comparison with the wanted text. A label that
			// already shows that text is left untouched, so only a change of language or state
			// causes an assignment.
			if (GameObject.Find ("TextExit").GetComponent<Text> ().text != "Главное меню") {
				GameObject.Find ("TextExit").GetComponent<Text> ().text = "Главное меню";
			}
			// LevelText shows the level word, two spaces and LevelNum; for example, LevelNum 7
			// gives "Уровень  7". Modes 1, 2 and 3 overwrite LevelText with their own title in the
			// same frame. In those modes this guard and the mode guard each see a mismatch and
			// both write every frame, leaving the mode title showing.
			if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Уровень  " + PlayerPrefs.GetInt ("LevelNum")) {
				GameObject.Find ("LevelText").GetComponent<Text> ().text = "Уровень  " + PlayerPrefs.GetInt ("LevelNum");
			}
			// GameMode selects a screen state. The handled values are 0 to 5, 10, 20 and 21, each
			// tested by a separate if. Any other value only gets the exit, level and product
			// labels.
			if (PlayerPrefs.GetInt ("GameMode") == 0) {
				// In mode 0 the briefing and small button captions are written only inside this
				// block. That happens only in the frame when the right button caption changes to
				// the select label, such as on entering mode 0 or switching language. If those
				// labels are altered later while still in mode 0, they are not restored.
				if (rightButtonText.text != "Выбрать") {
					rightButtonText.text = "Выбрать";
					if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Выберите основной замок. (Для перемещения курсора - двигайте пальцем по левой стороне экрана)") {
						GameObject.Find ("BriefText").GetComponent<Text> ().text = "Выберите основной замок. (Для перемещения курсора - двигайте пальцем по левой стороне экрана)";
					}
					// SmallButton1 to 3 are found by name and their caption is the Text on child
					// 0, so each button needs a first child carrying a Text. Writing an empty
					// string leaves the button with no visible words.
					if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
					if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
					if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
				}
			}
			// Mode 1 replaces the level label with the cannon-placement title and gives
			// SmallButton3 the done caption, while the other two small buttons stay blank.
			if (PlayerPrefs.GetInt ("GameMode") == 1) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Расположите пушки") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Расположите пушки";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Пушки активны только внутри крепости.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Пушки активны только внутри крепости.";
				}
				if (rightButtonText.text != "Построить") {
					rightButtonText.text = "Построить";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				// SmallButton3 gets a caption only in modes 1 and 3; every other mode block blanks
				// all three small buttons.
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != "Готово") {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = "Готово";
				}
			}
			// Mode 2 switches the title and briefing to the attack texts; its briefing and mode
			// 0's are the two that carry the cursor hint.
			if (PlayerPrefs.GetInt ("GameMode") == 2) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Готовьтесь к бою!") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Готовьтесь к бою!";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Стреляйте по вражеским кораблям. (Для перемещения курсора - двигайте пальцем по левой стороне экрана)") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Стреляйте по вражеским кораблям. (Для перемещения курсора - двигайте пальцем по левой стороне экрана)";
				}
				if (rightButtonText.text != "Атака") {
					rightButtonText.text = "Атака";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// Mode 3 follows mode 1's layout, with building texts in place of placement texts and
			// the same done caption on SmallButton3.
			if (PlayerPrefs.GetInt ("GameMode") == 3) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Стройка и починка") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Стройка и починка";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Огородите замки стенами и почините разломы.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Огородите замки стенами и почините разломы.";
				}
				if (rightButtonText.text != "Строить") {
					rightButtonText.text = "Строить";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != "Готово") {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = "Готово";
				}
			}
			// Mode 4 leaves LevelText showing the level number and adds the MarketText1 heading
			// and the BuyText caption. Both objects must be findable whenever GameMode is 4.
			if (PlayerPrefs.GetInt ("GameMode") == 4) {
				if (rightButtonText.text != "Старт") {
					rightButtonText.text = "Старт";
				}
				if (GameObject.Find ("MarketText1").GetComponent<Text> ().text != "Рынок") {
					GameObject.Find ("MarketText1").GetComponent<Text> ().text = "Рынок";
				}
				if (GameObject.Find ("BuyText").GetComponent<Text> ().text != "КУПИТЬ") {
					GameObject.Find ("BuyText").GetComponent<Text> ().text = "КУПИТЬ";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// Mode 5 sets the results heading and an Ok caption, which is the same string in both
			// languages.
			if (PlayerPrefs.GetInt ("GameMode") == 5) {
				if (rightButtonText.text != "Ok") {
					rightButtonText.text = "Ok";
				}
				if (GameObject.Find("ResultsText").GetComponent<Text>().text != "Результаты") {
					GameObject.Find ("ResultsText").GetComponent<Text> ().text = "Результаты";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// Mode 10 puts the Restart count on a second line of the right button; Restart 2 gives
			// the restart word, a newline and 2. Because the count is part of the compared string,
			// the guard also rewrites the caption whenever Restart changes during this mode.
			if (PlayerPrefs.GetInt ("GameMode") == 10) {
				if (rightButtonText.text != ("Заново\n" + PlayerPrefs.GetInt("Restart"))) {
					rightButtonText.text = ("Заново\n" + PlayerPrefs.GetInt("Restart"));
				}
				// Besides the shared labels and the small buttons, GameOverText is the only object
				// this mode looks up, so it must exist while GameMode is 10.
				if (GameObject.Find ("GameOverText").GetComponent<Text> ().text != "Игра окончена") {
					GameObject.Find ("GameOverText").GetComponent<Text> ().text = "Игра окончена";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// Mode 20 keeps the level label and only swaps the briefing to the all-ships-destroyed
			// line and the button to the next caption.
			if (PlayerPrefs.GetInt ("GameMode") == 20) {
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Все корабли уничтожены.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Все корабли уничтожены.";
				}
				if (rightButtonText.text != "Далее") {
					rightButtonText.text = "Далее";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 21) {
				// Levels below the last one show a plain victory line and clear the second line. From
				// the last level upward both lines carry the final congratulation. These two writes are
				// not guarded, so they happen every frame while GameMode is 21.
				if (PlayerPrefs.GetInt ("LevelNum") < GameObject.Find ("GameCamera").GetComponent<LevelController> ().lastLevel) {
					GameObject.Find ("VictoryText1").GetComponent<Text> ().text = "Победа!";
					GameObject.Find ("VictoryText2").GetComponent<Text> ().text = string.Empty;
				}
				if (PlayerPrefs.GetInt ("LevelNum") >= GameObject.Find ("GameCamera").GetComponent<LevelController> ().lastLevel) {
					GameObject.Find ("VictoryText1").GetComponent<Text> ().text = "Поздравляем!";
					GameObject.Find ("VictoryText2").GetComponent<Text> ().text = "Вы захватили весь мир.";
				}
				if (rightButtonText.text != "Далее") {
					rightButtonText.text = "Далее";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// The product description runs after the mode blocks regardless of GameMode, so
			// ProductText must be findable in every mode. These writes are unguarded and happen
			// every frame. Product at or below -1 means no selection. Values 7, 8, 9 and anything
			// above 10 match no branch and leave the previous text.
			if (PlayerPrefs.GetInt ("Product") <= -1) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Выберите товар.";
			}
			if (PlayerPrefs.GetInt ("Product") == 0) {
				// The price is pr0 times 100. Multiplication binds tighter than string
				// concatenation, so pr0 of 3 prints 300 rather than 3 followed by 100.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Пушка" + "\n\n" + "Цена: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr0 * 100 + "\n\n" + "Пушка +1" + "\n\n" + "Добавляет новую пушку в ваш резерв.";
			}
			if (PlayerPrefs.GetInt ("Product") == 1) {
				// The strength line shows base 20 plus 2 per level above 1, with the total in
				// brackets. With pr1 = 3: price 300, (3 - 1) * 2 = 4, and total 20 + 4 = 24,
				// giving a current line of 20 + 4 (24). The bracketed sum is parenthesized as a
				// whole, so it is added numerically before being joined to the string.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Прочность пушки" + "\n\n" + "Цена: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 * 100 + "\n\n" + "Прочность пушки: +2" + "\n\n" + "Увеличивает прочность пушки." + "\n\n" + "Сейчас: 20 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 - 1) * 2 + " (" + (20 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 - 1) * 2) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 2) {
				// Power uses base 3 plus one per level above 1: pr2 = 4 gives price 400 and a
				// current line of 3 + 3 (6).
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Мощность удара:" + "\n\n" + "Цена: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 * 100 + "\n\n" + "Мощность удара: +1" + "\n\n" + "Увеличивает мошность удара всех пушек." + "\n\n" + "Сейчас: 3 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 - 1) + " (" + (3 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 - 1)) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 3) {
				// Shot speed uses base 5 plus one per level above 1 and has no per-purchase line;
				// pr3 = 1 gives price 100 and 5 + 0 (5).
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Пушечная скорость выстрела." + "\n\n" + "Цена: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 * 100 + "\n\n" + "Увеличивает скорость пушечных ядер." + "\n\n" + "Сейчас: 5 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 - 1) + " (" + (5 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 - 1)) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 4) {
				// Products 4, 5 and 6 carry fixed prices of 50, 150 and 200 in the text and show
				// the owned count from Skill1, Skill2 and Skill3 respectively. They do not look up
				// Border2.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Ремонт пушки." + "\n\n" + "Цена: 50" + "\n\n" + "Полностью восстанавливает прочность самой повреждённой пушки." + "\n\n" + "У вас есть: " + PlayerPrefs.GetInt("Skill1");
			}
			if (PlayerPrefs.GetInt ("Product") == 5) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Ремонт всех пушек." + "\n\n" + "Цена: 150" + "\n\n" + "Полностью восстанавливает прочность всех пушек." + "\n\n" + "У вас есть: " + PlayerPrefs.GetInt("Skill2");
			}
			if (PlayerPrefs.GetInt ("Product") == 6) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Заморозка." + "\n\n" + "Цена: 200" + "\n\n" + "Обездвиживает все корабли на несколько секунд." + "\n\n" + "У вас есть: " + PlayerPrefs.GetInt("Skill3");
			}
			if (PlayerPrefs.GetInt ("Product") == 10) {
				// Product 10 shows the same Restart count that the mode 10 button displays, with a
				// fixed price of 1000 in the text.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Перезапуск." + "\n\n" + "Цена: 1000" + "\n\n" + "Позволяет перезапустить уровень если вы проиграли." + "\n\n" + "У вас есть: " + PlayerPrefs.GetInt("Restart");
			}
		}
		// The English branch uses the same object names, mode and product values and guard pattern
		// as the Russian branch. A new mode or product has to be added to both to keep the
		// languages in step.
		if (PlayerPrefs.GetInt ("Language") != 1) {
			if (GameObject.Find ("TextExit").GetComponent<Text> ().text != "Main Menu") {
				GameObject.Find ("TextExit").GetComponent<Text> ().text = "Main Menu";
			}
			if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Level  " + PlayerPrefs.GetInt ("LevelNum")) {
				GameObject.Find ("LevelText").GetComponent<Text> ().text = "Level  " + PlayerPrefs.GetInt ("LevelNum");
			}
			// As in the Russian branch, the briefing and small buttons are written only in the
			// frame when the right button first changes to Select.
			if (PlayerPrefs.GetInt ("GameMode") == 0) {
				if (rightButtonText.text != "Select") {
					rightButtonText.text = "Select";
					if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Select your home castle. (To move the cursor - slide your finger on the left side of the screen)") {
						GameObject.Find ("BriefText").GetComponent<Text> ().text = "Select your home castle. (To move the cursor - slide your finger on the left side of the screen)";
					}
					if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
					if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
					if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
						GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
					}
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 1) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Place cannons") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Place cannons";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Position inside fort walls.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Position inside fort walls.";
				}
				if (rightButtonText.text != "Build") {
					rightButtonText.text = "Build";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				// Done on SmallButton3 in modes 1 and 3 corresponds to the Russian done caption in
				// the same modes.
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != "Done") {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = "Done";
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 2) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Prepare for battle!") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Prepare for battle!";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Shoot at enemy ships. (To move the cursor - slide your finger on the left side of the screen)") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Shoot at enemy ships. (To move the cursor - slide your finger on the left side of the screen)";
				}
				if (rightButtonText.text != "Attack") {
					rightButtonText.text = "Attack";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 3) {
				if (GameObject.Find ("LevelText").GetComponent<Text> ().text != "Build and repair") {
					GameObject.Find ("LevelText").GetComponent<Text> ().text = "Build and repair";
				}
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "Surround castles, repair holes.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "Surround castles, repair holes.";
				}
				// Modes 1 and 3 share the Build caption in English, whereas the Russian branch
				// uses two different words. In English the right button alone does not tell these
				// modes apart.
				if (rightButtonText.text != "Build") {
					rightButtonText.text = "Build";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != "Done") {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = "Done";
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 4) {
				if (rightButtonText.text != "Start") {
					rightButtonText.text = "Start";
				}
				// BuyText is written before MarketText1 here, the reverse of the Russian branch.
				// The two writes are independent, so the order has no effect.
				if (GameObject.Find ("BuyText").GetComponent<Text> ().text != "BUY") {
					GameObject.Find ("BuyText").GetComponent<Text> ().text = "BUY";
				}
				if (GameObject.Find ("MarketText1").GetComponent<Text> ().text != "Market") {
					GameObject.Find ("MarketText1").GetComponent<Text> ().text = "Market";
				}
				if (GameObject.Find ("SmallButton1").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild(0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 5) {
				if (rightButtonText.text != "Ok") {
					rightButtonText.text = "Ok";
				}
				if (GameObject.Find("ResultsText").GetComponent<Text>().text != "Results") {
					GameObject.Find ("ResultsText").GetComponent<Text> ().text = "Results";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// The English game-over caption follows the same pattern: Restart 0 gives Restart, a
			// newline and 0.
			if (PlayerPrefs.GetInt ("GameMode") == 10) {
				if (rightButtonText.text != ("Restart\n" + PlayerPrefs.GetInt("Restart"))) {
					rightButtonText.text = ("Restart\n" + PlayerPrefs.GetInt("Restart"));
				}
				if (GameObject.Find("GameOverText").GetComponent<Text>().text != "Game over") {
					GameObject.Find ("GameOverText").GetComponent<Text> ().text = "Game over";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 20) {
				if (GameObject.Find ("BriefText").GetComponent<Text> ().text != "All ships destroyed.") {
					GameObject.Find ("BriefText").GetComponent<Text> ().text = "All ships destroyed.";
				}
				if (rightButtonText.text != "Next") {
					rightButtonText.text = "Next";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			if (PlayerPrefs.GetInt ("GameMode") == 21) {
				// The threshold is the last level, as in the Russian branch, so the two languages
				// show the same ending for the same level.
				if (PlayerPrefs.GetInt ("LevelNum") < GameObject.Find ("GameCamera").GetComponent<LevelController> ().lastLevel) {
					GameObject.Find ("VictoryText1").GetComponent<Text> ().text = "Victory!";
					GameObject.Find ("VictoryText2").GetComponent<Text> ().text = string.Empty;
				}
				// Both languages reach lastLevel through the same GameCamera lookup, so GameCamera
				// with a LevelController must exist during mode 21 in either language.
				if (PlayerPrefs.GetInt ("LevelNum") >= GameObject.Find ("GameCamera").GetComponent<LevelController> ().lastLevel) {
					GameObject.Find ("VictoryText1").GetComponent<Text> ().text = "Congratulations!";
					GameObject.Find ("VictoryText2").GetComponent<Text> ().text = "You have conquered the world.";
				}
				if (rightButtonText.text != "Next") {
					rightButtonText.text = "Next";
				}
				if (GameObject.Find("SmallButton1").transform.GetChild(0).GetComponent<Text>().text != string.Empty) {
					GameObject.Find ("SmallButton1").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton2").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
				if (GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text != string.Empty) {
					GameObject.Find ("SmallButton3").transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
				}
			}
			// Same Product dispatch as the Russian branch, with the same unguarded per-frame
			// writes to ProductText.
			if (PlayerPrefs.GetInt ("Product") <= -1) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Select a product.";
			}
			if (PlayerPrefs.GetInt ("Product") == 0) {
				// pr0 is read from Border2 on every frame that Product is 0, so a change in pr0
				// shows up in the price on the next frame.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Cannon" + "\n\n" + "Price: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr0 * 100 + "\n\n" + "Cannon +1" + "\n\n" + "Adding new cannon in your reserve.";
			}
			if (PlayerPrefs.GetInt ("Product") == 1) {
				// Same arithmetic as the Russian strength line: pr1 = 1 gives Price: 100 and Now:
				// 20 + 0 (20).
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Cannon strength" + "\n\n" + "Price: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 * 100 + "\n\n" + "Strength of cannons: +2" + "\n\n" + "Increases the structural strength of the cannons." + "\n\n" + "Now: 20 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 - 1) * 2 + " (" + (20 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr1 - 1) * 2) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 2) {
				// pr2 = 2 gives Price: 200 and Now: 3 + 1 (4).
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Cannon power" + "\n\n" + "Price: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 * 100 + "\n\n" + "Power of cannons attack: +1" + "\n\n" + "Increases attack power of cannons." + "\n\n" + "Now: 3 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 - 1) + " (" + (3 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr2 - 1)) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 3) {
				// pr3 = 6 gives Price: 600 and Now: 5 + 5 (10).
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Cannon's shot speed." + "\n\n" + "Price: " + GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 * 100 + "\n\n" + "Increases the speed of cannon shells." + "\n\n" + "Now: 5 + " + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 - 1) + " (" + (5 + (GameObject.Find ("Border2").GetComponent<MarketController> ().pr3 - 1)) + ")";
			}
			if (PlayerPrefs.GetInt ("Product") == 4) {
				// PlayerPrefs.GetInt returns 0 for a key never saved, so a fresh profile shows You
				// have: 0.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Restoration of the cannon." + "\n\n" + "Price: 50" + "\n\n" + "Fully restores the strength of the most damaged cannon." + "\n\n" + "You have: " + PlayerPrefs.GetInt("Skill1");
			}
			if (PlayerPrefs.GetInt ("Product") == 5) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Restoration of all cannons." + "\n\n" + "Price: 150" + "\n\n" + "Fully restores the strength of all cannons." + "\n\n" + "You have: " + PlayerPrefs.GetInt("Skill2");
			}
			if (PlayerPrefs.GetInt ("Product") == 6) {
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Freezing." + "\n\n" + "Price: 200" + "\n\n" + "Immobilizes all ships for a few seconds." + "\n\n" + "You have: " + PlayerPrefs.GetInt("Skill3");
			}
			if (PlayerPrefs.GetInt ("Product") == 10) {
				// Restart is the same key the mode 10 button shows, so this count and the
				// game-over caption agree within a frame.
				GameObject.Find ("ProductText").GetComponent<Text> ().text = "Restart." + "\n\n" + "Price: 1000" + "\n\n" + "Allows you to restart the level if you lose." + "\n\n" + "You have: " + PlayerPrefs.GetInt("Restart");
			}
		}
	}
}
