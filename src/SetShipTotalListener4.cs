using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener4 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL4", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL4", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
