/*
 * Writes each integer broadcast under "SHIPBORN5" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener5 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN5", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN5", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
