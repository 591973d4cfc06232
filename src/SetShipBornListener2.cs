/*
 * Writes each integer broadcast under "SHIPBORN2" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener2 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN2", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN2", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
