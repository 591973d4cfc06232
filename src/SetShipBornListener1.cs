/*
 * Writes each integer broadcast under "SHIPBORN1" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener1 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN1", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN1", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
