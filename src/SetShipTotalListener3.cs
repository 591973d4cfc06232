/*
 * Writes each integer broadcast under "SHIPTOTAL3" into this object's InputField, listening only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShipTotalListener3 : MonoBehaviour {

	void OnEnable() {
		Messenger<int>.AddListener ("SHIPTOTAL3", raShowCount);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener ("SHIPTOTAL3", raShowCount);
	}

	void raShowCount(int count) {

		GetComponent<InputField>().text = count.ToString();

	}

}
