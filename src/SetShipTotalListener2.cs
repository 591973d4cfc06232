/*
 * Writes each integer broadcast under "SHIPTOTAL2" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener2 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL2", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL2", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
