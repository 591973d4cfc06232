/*
 * Drives an in-game shop panel. Each frame it shows the panel only while PlayerPrefs "GameMode" is
 * 4, slides it between local y 800 (hidden) and 0 (shown), refreshes the stock labels, and sets
 * the showing and hiding flags once a slide ends. UI buttons call SelectProduct to store the
 * chosen slot in PlayerPrefs "Product", then BuyProduct to spend Money on it. Money, stock and
 * skill counts live in PlayerPrefs, while the rising price multipliers pr0–pr3 live on the
 * component. Store purchases reported by PurchaseManager events credit 5000 Money for each
 * consumable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MarketController : MonoBehaviour {

	public bool visible;										//Активность панели

	/// <summary>
	/// Update sets this only once the panel has fully reached y 0 while visible, and clears it
	/// during any slide.
	/// </summary>
	public bool showing;										//Флаг, что панель поднимается
	/// <summary>
	/// Update sets this only once the panel has fully reached y 800 while hidden, and clears it as
	/// soon as it becomes visible or moves below 800.
	/// </summary>
	public bool hiding;											//Флаг, что панель убирается

	private bool oldVisible;									//Старая активность панели											

	/// <summary>
	/// The price of product N is prN × 100, so each purchase of products 0–3 makes the next one
	/// cost 100 more.
	/// </summary>
	public int pr0;
	public int pr1;
	public int pr2;
	public int pr3;

	void Start () {

		// Products 1–3 start at 1 on every scene load, so their labels (prN − 1) count only the
		// purchases made since this Start.
		pr0 = 1;
		pr1 = 1;
		pr2 = 1;
		pr3 = 1;

		//Подписываемся на рассылку
		PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
		//Подписываемся на рассылку
		PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
	}

	void OnDestroy () {
		//Отписываемся от рассылки, иначе после новой загрузки сцены покупка засчитывается несколько раз
		PurchaseManager.OnPurchaseNonConsumable -= PurchaseManager_OnPurchaseNonConsumable;
		PurchaseManager.OnPurchaseConsumable -= PurchaseManager_OnPurchaseConsumable;
	}

	private void PurchaseManager_OnPurchaseConsumable(UnityEngine.Purchasing.PurchaseEventArgs args)
	{
		// тут производим то, что нам необходимо сделать, когда купят Consumable(расходуемый) предмет
		Debug.Log(string.Format("Вы купили: {0} ({1})", args.purchasedProduct.definition.id, args.purchasedProduct.definition.type));
		// Every consumable adds the same 5000, whatever its product id.
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 5000);
		Debug.Log ("Money: " + PlayerPrefs.GetInt("Money"));
	}

	private void PurchaseManager_OnPurchaseNonConsumable(UnityEngine.Purchasing.PurchaseEventArgs args)
	{
		// тут можем производить что-то в случае покупки какого-либо Non-Consumable(нерасходуемого) товара.
		Debug.Log(string.Format("Вы купили: {0} ({1})", args.purchasedProduct.definition.id, args.purchasedProduct.definition.type));
	}

	void Update () {

		// The cannon multiplier is rebuilt every frame on the MarketController of the object named
		// "Border2". Example: MaxCannons 2 with 3 children under CannonsLayer gives pr0 6, so the
		// next cannon costs 600.
		GameObject.Find("Border2").GetComponent<MarketController>().pr0 = PlayerPrefs.GetInt ("MaxCannons") + GameObject.Find("CannonsLayer").transform.childCount + 1;

		// visible follows GameMode alone, so the panel opens and closes only through that
		// PlayerPrefs value.
		if (PlayerPrefs.GetInt("GameMode") != 4) visible = false;
		if (PlayerPrefs.GetInt("GameMode") == 4) visible = true;
		
		// The sound plays once for each change between open and closed, not on every frame.
		if (oldVisible != visible) {
			oldVisible = visible;
			GetComponent<AudioSource> ().Play ();
			GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");
		}

	//ВЫДВИЖЕНИЕ И ЗАДВИЖЕНИЕ
		//РАСКРЫВАЕМ ПАНЕЛЬ
		if (visible)
			{
				// The panel slides toward 0 at 500 units per second, and the next check snaps any
				// overshoot back to 0. Going from 800 takes about 1.6 seconds.
				if (transform.localPosition.y > 0) 
				{
					transform.localPosition = new Vector3(0, transform.localPosition.y - 500 * Time.deltaTime, transform.localPosition.z);
				}
				if (transform.localPosition.y < 0) 
				{
					transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
				}
			}
		//ЗАКРЫВАЕМ ПАНЕЛЬ
		if (!visible) 
			{
				// The reverse slide also runs at 500 units per second and is clamped at 800.
				if (transform.localPosition.y < 800) 
				{
					transform.localPosition = new Vector3(0, transform.localPosition.y + 500 * Time.deltaTime, transform.localPosition.z);
				}
				if (transform.localPosition.y > 800) 
				{
					transform.localPosition = new Vector3(0, 800, transform.localPosition.z);
				}
			}
	//ВЫДВИЖЕНИЕ И ЗАДВИЖЕНИЕ

		if (visible) {

				// Labels are refreshed only while the panel is visible, so a hidden panel keeps
				// its last values.
				GameObject.Find("Money").transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerPrefs.GetInt("Money");

				GameObject.Find ("Product0").transform.GetChild (0).GetComponent<Text> ().text = "" + PlayerPrefs.GetInt("MaxCannons");
				// This label shows pr1 − 1, the number of repairs bought since Start.
				GameObject.Find ("Product1").transform.GetChild (0).GetComponent<Text> ().text = "" + (pr1 - 1);
				GameObject.Find ("Product2").transform.GetChild (0).GetComponent<Text> ().text = "" + (pr2 - 1);
				GameObject.Find ("Product3").transform.GetChild (0).GetComponent<Text> ().text = "" + (pr3 - 1);
				GameObject.Find ("Product4").transform.GetChild (0).GetComponent<Text> ().text = "" + PlayerPrefs.GetInt("Skill1");
				GameObject.Find ("Product5").transform.GetChild (0).GetComponent<Text> ().text = "" + PlayerPrefs.GetInt("Skill2");
				GameObject.Find ("Product6").transform.GetChild (0).GetComponent<Text> ().text = "" + PlayerPrefs.GetInt("Skill3");
				GameObject.Find ("Product10").transform.GetChild (0).GetComponent<Text> ().text = "" + PlayerPrefs.GetInt("Restart");
			}

		if (!visible) if (transform.localPosition.y >= 800) hiding = true;
		if (visible || transform.localPosition.y < 800) hiding = false; 

		if (visible) if (transform.localPosition.y <= 0) showing = true;
		if (!visible || transform.localPosition.y > 0) showing = false; 
	}

	//ОПРЕДЕЛЕНИЕ ВЫБРАННОГО ПАКЕТА
	public void SelectProduct(int product) {
		// Negative ids are ignored, and the previous selection stays stored.
		if (product < 0) return;
		PlayerPrefs.SetInt ("Product", product);
		//Окрашиваем белым цветом все слоты кроме выбранного
		for (int i = 0; i <= 30; i++) {
			if (GameObject.Find ("Product" + i) != null)
			if (i != product)
				GameObject.Find ("Product" + i).GetComponent<Image> ().color = new Vector4 (1,1,1,1);
		}
		Debug.Log ("Product" + product);
		// The selected slot is tinted yellow. All the other slots were reset to white above.
		GameObject.Find ("Product" + product).GetComponent<Image> ().color = new Vector4 (1,1,0,1);
		PlayerPrefs.SetInt ("Product", product);
	}
	//ОПРЕДЕЛЕНИЕ ВЫБРАННОГО ПАКЕТА

	//ПОКУПКА ТОВАРА
	public void BuyProduct() {
		// Every branch below returns early when Money is short, so the purchase sound plays only
		// when no branch returns.
		if (PlayerPrefs.GetInt ("Product") < 0) return;
		//Пушка
		if (PlayerPrefs.GetInt ("Product") == 0) {
			// The check uses the same pr0 × 100 price that is then deducted, so Money never goes
			// below zero here.
			if (PlayerPrefs.GetInt ("Money") < pr0 * 100) return;
			PlayerPrefs.SetInt("MaxCannons",PlayerPrefs.GetInt("MaxCannons") + 1);
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - pr0 * 100);
			pr0 += 1;
		}
		//Ремонт пушек
		if (PlayerPrefs.GetInt ("Product") == 1) {
			if (PlayerPrefs.GetInt ("Money") < pr1 * 100) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - pr1 * 100);
			pr1 += 1;
			// Products 1–3 charge the same escalating way. Only product 1 then calls into
			// LevelController.
			GameObject.Find ("GameCamera").GetComponent<LevelController> ().raReHealtCannons ();
		}
		if (PlayerPrefs.GetInt ("Product") == 2) {
			if (PlayerPrefs.GetInt ("Money") < pr2 * 100) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - pr2 * 100);
			pr2 += 1;
		}
		if (PlayerPrefs.GetInt ("Product") == 3) {
			if (PlayerPrefs.GetInt ("Money") < pr3 * 100) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - pr3 * 100);
			pr3 += 1;
		}
		if (PlayerPrefs.GetInt ("Product") == 4) {
			// Products 4, 5, 6 and 10 have fixed prices of 50, 150, 200 and 1000, and each adds
			// one to its PlayerPrefs counter.
			if (PlayerPrefs.GetInt ("Money") < 50) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - 50);
			PlayerPrefs.SetInt ("Skill1", PlayerPrefs.GetInt ("Skill1") + 1);
		}
		if (PlayerPrefs.GetInt ("Product") == 5) {
			if (PlayerPrefs.GetInt ("Money") < 150) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - 150);
			PlayerPrefs.SetInt ("Skill2", PlayerPrefs.GetInt ("Skill2") + 1);
		}
		if (PlayerPrefs.GetInt ("Product") == 6) {
			if (PlayerPrefs.GetInt ("Money") < 200) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - 200);
			PlayerPrefs.SetInt ("Skill3", PlayerPrefs.GetInt ("Skill3") + 1);
		}
		if (PlayerPrefs.GetInt ("Product") == 10) {
			if (PlayerPrefs.GetInt ("Money") < 1000) return;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - 1000);
			PlayerPrefs.SetInt ("Restart", PlayerPrefs.GetInt ("Restart") + 1);
		}
		// The volume is read from PlayerPrefs "Option1" on each purchase, so option changes apply
		// to the next sound.
		GameObject.Find ("ButtonBuy").GetComponent<AudioSource> ().Play ();
		GameObject.Find ("ButtonBuy").GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");
	}
	//ПОКУПКА ТОВАРА
}
