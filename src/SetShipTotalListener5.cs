/*
 * Writes each integer broadcast under "SHIPTOTAL5" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener5 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL5", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL5", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
