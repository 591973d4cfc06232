/*
 * Marks the parent ShipController as parking whenever this trigger enters or stays on the collider
 * named "Map"; this component never clears it.
 */
using UnityEngine;

public class DeployController : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "Map")
        {
            transform.GetComponentInParent<ShipController>().parking = true;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name == "Map")
        {
            transform.GetComponentInParent<ShipController>().parking = true;
        }
    }
}
