/*
 * Slides a victory panel down into view while the stored GameMode preference is 21, and back up
 * otherwise. Whenever visibility flips it plays the AudioSource on the Border2 object. The panel
 * moves at 500 units per second between local y 800 (hidden) and 0 (shown). The showing and hiding
 * flags are true only once the panel has fully reached an end. Reaching the hidden end re-arms the
 * victory fanfare, so the fanfare plays once per full appearance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;

public class VictoryController : MonoBehaviour {
    public bool visible;
    public bool showing;
    public bool hiding = false;

    /// <summary>
    /// oldVisible starts false, so if the mode is already 21 on the first frame, the Border2 sound
    /// plays right away.
    /// </summary>
    private bool oldVisible;
    private bool victoryPlay;

    void Start() {
        victoryPlay = false;
    }

    void Update() {
        if (PlayerPrefs.GetInt("GameMode") != 21) visible = false;
        if (PlayerPrefs.GetInt("GameMode") == 21) visible = true;

        if (oldVisible != visible) {
            oldVisible = visible;
            GameObject.Find("Border2").GetComponent<AudioSource>().Play();
        }

        // Up<->down anim
        if (visible == true) {
            // Coming down from 800 takes 1.6 seconds; an overshoot below 0 is snapped back to
            // exactly 0.
            if (transform.localPosition.y > 0) transform.localPosition = new Vector3(0.0f, transform.localPosition.y - 500.0f * Time.deltaTime, transform.localPosition.z);
            if (transform.localPosition.y < 0) transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
        }
        if (visible == false) {
            if (transform.localPosition.y < 800) transform.localPosition = new Vector3(0.0f, transform.localPosition.y + 500.0f * Time.deltaTime, transform.localPosition.z);
            if (transform.localPosition.y > 800) transform.localPosition = new Vector3(0.0f, 800, transform.localPosition.z);
        }

        // Is hiding
        if (visible == false) {
            if (transform.localPosition.y >= 800) {
                hiding = true;
            }
        }
        if (visible == true || transform.localPosition.y < 800) hiding = false;

        // Is showing
        if (visible == true) {
            if (transform.localPosition.y <= 0) {
                showing = true;
            }
        }
        if (visible == false || transform.localPosition.y > 0) showing = false;

        // Play victory fanfare
        if (hiding) victoryPlay = false;
        // victoryPlay blocks replays on later frames while the panel stays shown. The volume is
        // read from the Option1 preference each time it starts.
        if (showing && !victoryPlay) {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
            victoryPlay = true;
        }
    }

}
