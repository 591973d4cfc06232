using UnityEngine;

public class HealController : MonoBehaviour {
	private float healTime;

	private void Start () {
		healTime = 0;
	}

	// Timed in the physics steps, so the trigger pass of the step that resets healTime is the one
	// that heals.
	private void FixedUpdate () {
		healTime += Time.deltaTime;
		// Strict comparison means a cycle lasts just over two seconds, depending on the step length.
		if (healTime > 2) {
			healTime = 0;
		}
	}

	private void OnTriggerStay2D (Collider2D col) {
		// Heals only in the step where healTime was just reset to exactly zero, once per two-second
		// cycle.
		if (col.tag == "Ships" && healTime == 0) {
			col.GetComponent<ShipController> ().TakeHeal ();
		}
	}
}
