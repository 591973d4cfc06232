using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener3 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL3", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL3", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
