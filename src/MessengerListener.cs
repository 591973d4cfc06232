/*
 * Logs the test broadcasts, and subscribes only while the component is enabled, so disabled
 * objects receive nothing.
 */
using UnityEngine;

public class MessengerListener : MonoBehaviour {

	void OnEnable() {
		Messenger.AddListener ("LOL", raLogLOL);
		Messenger<int, float, string>.AddListener ("Mes", raLogMes);
	}
	void OnDisable() {
		Messenger.RemoveListener ("LOL", raLogLOL);
		Messenger<int, float, string>.RemoveListener ("Mes", raLogMes);
	}

	void raLogLOL() {
		Debug.Log ("LOL");
	}

	void raLogMes(int a, float b, string c) {
		Debug.Log (a + " " + b + " " + c);
	}
}
