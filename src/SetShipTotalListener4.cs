/*
 * Writes each integer broadcast under "SHIPTOTAL4" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener4 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL4", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL4", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
