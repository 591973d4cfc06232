/*
 * Makes an effect sprite rise 3 units per second while its alpha drops 1 per second, destroying it
 * after about one second.
 */
using UnityEngine;

public class Skill1Controller : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer> ().color = new Vector4 (1, 1, 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x, transform.position.y + 3f * Time.deltaTime);
		GetComponent<SpriteRenderer> ().color = new Vector4 (1, 1, 1,  GetComponent<SpriteRenderer> ().color.a - 1f * Time.deltaTime);
		if (GetComponent<SpriteRenderer> ().color.a <= 0.0f) {
			Destroy (gameObject);
		}
	}
}
