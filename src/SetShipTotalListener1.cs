/*
 * Writes each integer broadcast under "SHIPTOTAL1" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener1 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL1", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL1", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
