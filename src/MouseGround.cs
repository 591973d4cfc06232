using UnityEngine;

/// <summary>
/// Declares nothing except an empty Start method.
/// </summary>
public class MouseGround : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

}
