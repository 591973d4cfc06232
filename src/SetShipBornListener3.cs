using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener3 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN3", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN3", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
