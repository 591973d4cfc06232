/*
 * Pulses a sprite's alpha between 0 and 1, adding j each frame and reversing j at either end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using GoogleMobileAds.Api;

public class WaterController : MonoBehaviour {
    public float trans;
    public float j;

    void Update() {
        trans += j;
        // The step is per frame rather than per second, so at ±0.05 one full sweep takes 20
        // frames.
        if (trans >= 1.0f) { trans = 1.0f; j = -0.05f; }
        if (trans <= 0.0f) { trans = 0.0f; j = 0.05f; }
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, trans);
    }
}
