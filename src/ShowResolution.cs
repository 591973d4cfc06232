using UnityEngine;

public class ShowResolution : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Logs the screen size every frame.
		Debug.Log (Screen.width + "x" + Screen.height);
	}
}
