/*
 * Writes each integer broadcast under "SHIPBORN3" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipBornListener3 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPBORN3", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPBORN3", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
