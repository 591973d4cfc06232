/*
 * Writes each integer broadcast under "SHIPBORN4" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener4 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN4", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN4", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
