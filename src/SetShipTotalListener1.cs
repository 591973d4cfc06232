using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener1 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL1", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL1", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
