/*
 * Writes each integer broadcast under "SHIPBORN6" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener6 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN6", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN6", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
