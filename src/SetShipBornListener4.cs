using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener4 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN4", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN4", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
