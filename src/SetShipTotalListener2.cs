using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener2 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL2", MessangerMetod);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL2", MessangerMetod);
	}

	void MessangerMetod(int a) {

		GetComponent<InputField>().text = a.ToString();

	}

}
