/*
 * Destroys its game object once fireHealth, set to 3 at start, reaches zero.
 */
using UnityEngine;

public class FireController : MonoBehaviour {

    public int fireHealth;
	void Start () 
    {
        fireHealth = 3;
    }
	
	
	void Update () 
    {
        if (fireHealth <= 0)
            Destroy(gameObject);

    }

}
