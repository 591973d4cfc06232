/*
 * Floats a health label above a unit named by unitName. Each frame it finds that unit by name and
 * places the text two units above it plus a rising offset. It writes current/max health from the
 * ShipController or CannonController, chosen by unitTag, and it fades and enlarges the TextMesh.
 * An empty unitName skips all of this and leaves the label where it is.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;

public class UnitTextController : MonoBehaviour {
    public string unitName;
    public string unitTag;
    public float upp;

    void Start() {
    
    }

    // Show text above object
    void Update() {
        // Visible
        if (unitName != string.Empty) {
            // Up
            upp += 1.0f * Time.deltaTime;
            // upp grows by one unit per second, so half a second after spawning the label sits 2.5
            // units above the unit's position.
            transform.position = new Vector3(GameObject.Find(unitName).transform.position.x, GameObject.Find(unitName).transform.position.y + 2.0f + upp, transform.position.z);

            // Set
            if (unitTag == "Ships") GetComponent<TextMesh>().text = "" + GameObject.Find(unitName).GetComponent<ShipController>().shipHealth + "/" + GameObject.Find(unitName).GetComponent<ShipController>().shipMaxHealth;
            if (unitTag == "Cannons") GetComponent<TextMesh>().text = "" + GameObject.Find(unitName).GetComponent<CannonController>().cannonHealth + "/" + GameObject.Find(unitName).GetComponent<CannonController>().maxCannonHealth;

            // Fade
            GetComponent<TextMesh>().color = new Vector4(GetComponent<TextMesh>().color.r, GetComponent<TextMesh>().color.g, GetComponent<TextMesh>().color.b, GetComponent<TextMesh>().color.a - 0.5f * Time.deltaTime);
            // Alpha drops by 0.5 per second, so a label starting fully opaque reaches 0 after two
            // seconds; the clamp keeps it from going negative.
            if (GetComponent<TextMesh>().color.a < 0) {
                GetComponent<TextMesh>().color = new Vector4(GetComponent<TextMesh>().color.r, GetComponent<TextMesh>().color.g, GetComponent<TextMesh>().color.b, 0.0f);
            }

            // Grow
            GetComponent<TextMesh>().characterSize += 0.25f * Time.deltaTime;
            // Character size grows by 0.25 per second and stops at 1.
            if (GetComponent<TextMesh>().characterSize > 1) {
                GetComponent<TextMesh>().characterSize = 1.0f;
            }
        }
    }

}
