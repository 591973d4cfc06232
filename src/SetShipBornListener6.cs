using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener6 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN6", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN6", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
