using UnityEngine;

public class ShipBoriningController : MonoBehaviour
{

	public bool shipBorning;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing reads or acts on shipBorning yet.
		if (shipBorning) 
		{
			
		}
	}
}
