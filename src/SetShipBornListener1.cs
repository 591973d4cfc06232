using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener1 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN1", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN1", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
