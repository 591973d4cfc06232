using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener5 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL5", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL5", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
