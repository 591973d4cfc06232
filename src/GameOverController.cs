using UnityEngine;

public class GameOverController : MonoBehaviour {

    /// <summary>
    /// Overwritten each frame: true only while the stored GameMode is 10.
    /// </summary>
    public bool visible;

    public bool showing;

    public bool hiding;

    /// <summary>
    /// Previous visible value; a change plays the sound once per transition.
    /// </summary>
    bool oldVisible;


    // Use this for initialization

    void Start () {

    }



    // Update is called once per frame

    void Update () {

        if (PlayerPrefs.GetInt ("GameMode") != 10)
        {
            visible = false;
        }

        if (PlayerPrefs.GetInt("GameMode") == 10) {
            visible = true;
        }

        // oldVisible starts false, so GameMode 10 on the first frame plays the sound at once.
        if (oldVisible != visible) {

            oldVisible = visible;

            GameObject.Find ("Border2").GetComponent <AudioSource> ().Play ();

            // Volume comes from the Option1 setting, applied after Play starts.
            GameObject.Find ("Border2").GetComponent <AudioSource> ().volume = PlayerPrefs.GetFloat ("Option1");

        }


        // Slides down at 500 units per second, clamped at 0; from 800 this takes 1.6 seconds.
        if (visible) {
            if (transform.localPosition.y > 0) {
                transform.localPosition = new Vector3 (0, transform.localPosition.y - 500 * Time.deltaTime, transform.localPosition.z);
            }
            if (transform.localPosition.y < 0) {
                transform.localPosition = new Vector3 (0, 0, transform.localPosition.z);
            }
        }

        // Slides back up at the same speed, clamped at 800.
        if (!visible) {
            if (transform.localPosition.y < 800) {
                transform.localPosition = new Vector3 (0, transform.localPosition.y + 500 * Time.deltaTime, transform.localPosition.z);
            }
            if (transform.localPosition.y > 800) {
                transform.localPosition = new Vector3 (0, 800, transform.localPosition.z);
            }
        }

        // hiding holds only when fully raised while not visible.
        if (!visible) {
            if (transform.localPosition.y >= 800) {
                hiding = true;
            }
        }

        if (visible || transform.localPosition.y < 800) {
            hiding = false;
        }

        if (visible) {
            if (transform.localPosition.y <= 0) {
                showing = true;
            }
        }

        // showing holds only when fully lowered while visible.
        if (!visible || transform.localPosition.y > 0) {
            showing = false;
        }

    }

}
