/*
 * On Start, sends one test broadcast with no arguments and one with three typed arguments.
 */
using UnityEngine;

public class MessengerBroadcast : MonoBehaviour {
	public int a = 5;
	public float b = 3.0f;
	public string c = "SG";

	// Use this for initialization
	void Start () {

		Messenger.Broadcast ("LOL");
		Messenger<int, float, string>.Broadcast ("Mes", a, b, c);
	
	}
}
