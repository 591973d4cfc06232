using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener5 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN5", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN5", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
