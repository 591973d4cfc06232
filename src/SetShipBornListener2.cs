using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener2 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN2", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN2", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
