/*
 * Counts frames while nothing touches its trigger and replaces itself with a level-1 ship once the
 * count passes 100. Any trigger enter, stay or exit resets the count, and Start sets triggered, so
 * counting only begins after a trigger exit.
 */
using UnityEngine;

public class ShipBornChecker : MonoBehaviour
{
	bool triggered;
	int ok;
	// Use this for initialization
	void Start ()
	{
		triggered = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!triggered) 
		{
			// ok is tested before it is incremented, so spawning happens on the frame after it
			// reaches 101.
			if(ok > 100)
			{
				raBornShip ();
			}
		}
		if (!triggered) {
			ok++;
		}
		Debug.Log (ok);

	}
	public void raBornShip()
	{
		// The new ship takes this object's name and position, goes under ShipLayer1 with
		// shipEnabled false, and the checker then destroys itself.
		GameObject ship = Instantiate (Resources.Load ("Prefabs/ShipLevel1")) as GameObject;
		ship.name = this.gameObject.name;
		ship.transform.parent = GameObject.Find ("ShipLayer1").transform;
		ship.GetComponent<ShipController> ().shipEnabled = false;
		ship.transform.position = this.gameObject.transform.position;
		Destroy (this.gameObject);
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		triggered = true;
		Debug.Log ("Borner "+this.gameObject.name+" triggerEnter => " + col.gameObject.name+" pos: "+ this.gameObject.transform.position);
		ok = 0;
	}
	void OnTriggerStay2D(Collider2D col)
	{
		triggered = true;
		Debug.Log ("Borner "+this.gameObject.name+" triggerStay => " + col.gameObject.name+" pos: "+ this.gameObject.transform.position);
		ok = 0;
	}
	void OnTriggerExit2D(Collider2D col)
	{
		triggered = false;
		Debug.Log ("Borner "+this.gameObject.name+" triggerExit => " + col.gameObject.name+" pos: "+ this.gameObject.transform.position);
		ok = 0;
	}
}
