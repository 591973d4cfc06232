using UnityEngine;

public class HealController : MonoBehaviour {
	private float healTime;

	private void Start () {
		healTime = 0;
	}

	private void Update () {
		healTime += Time.deltaTime;
		// Strict comparison means a cycle lasts just over two seconds, depending on frame length.
		if (healTime > 2) {
			healTime = 0;
		}
	}

	private void OnTriggerStay2D (Collider2D col) {
		// Heals only on frames where healTime was just reset to exactly zero, once per two-second
		// cycle.
		if (col.tag == "Ships" && healTime == 0) {
			col.GetComponent<ShipController> ().TakeHeal ();
		}
	}
}
