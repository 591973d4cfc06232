using UnityEngine;

public class MessengerListener : MonoBehaviour {

	void OnEnable() {
		Messenger.AddListener ("LOL", MessangerMetod);
		Messenger<int, float, string>.AddListener ("Mes", MessangerMetod1);
	}
	void OnDisable() {
		Messenger.RemoveListener ("LOL", MessangerMetod);
		Messenger<int, float, string>.RemoveListener ("Mes", MessangerMetod1);
	}

	void MessangerMetod() {
		Debug.Log ("LOL");
	}

	void MessangerMetod1(int a, float b, string c) {
		Debug.Log (a + " " + b + " " + c);
	}
}
