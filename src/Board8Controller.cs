/*
 * Slides this panel along local y between -800 (hidden) and 0 (shown) at 500 units per second,
 * following the public visible flag, and keeps the object named MainMenuBorder 800 units above it
 * unless the panel has settled hidden. Each change of visible plays MainMenuBorder's sound at the
 * "Option1" volume. The showing and hiding flags report whether the panel has reached either end.
 * While it is shown, a timer periodically runs MainMenuController's new-game or continue action,
 * chosen by its select value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Board8Controller : MonoBehaviour
{
    /// <summary>
    /// Target state; raCancel clears it, and Update moves the panel toward the matching end a step
    /// per frame.
    /// </summary>
    public bool visible;
    public bool showing;
    public bool hiding;

    /// <summary>
    /// Last visible value Update has seen, so the sound plays once per change rather than every
    /// frame.
    /// </summary>
    private bool oldVisible;
    /// <summary>
    /// True once the panel reaches -800 and false once it reaches 0; Start sets it true because it
    /// treats the panel as starting hidden.
    /// </summary>
    private bool down;

    /// <summary>
    /// Seconds spent fully shown; reset to 0 whenever the panel is not fully shown.
    /// </summary>
    public float wait;

    // Use this for initialization
    void Start()
    {
        visible = false;
        down = true;
        oldVisible = false;
        wait = 0;
    }

    public void raOpenURL()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.alvitor.rampart");
    }

    public void raCancel()
    {
        visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Any Premium value other than 0 or 1 runs neither branch, and the button keeps its last
        // state.
        if (PlayerPrefs.GetInt("Premium") == 0)
        {
            GameObject.Find("Button11").GetComponent<Button>().interactable = true;
        }

        if (PlayerPrefs.GetInt("Premium") == 1)
        {
            GameObject.Find("Button11").GetComponent<Button>().interactable = false;
        }

        if (oldVisible != visible)
        {
            oldVisible = visible;
            GameObject.Find("MainMenuBorder").GetComponent<AudioSource>().Play();
            GameObject.Find("MainMenuBorder").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
        }

        if (visible)
        {
            // Example: rising from -800 at 500 units per second takes 1.6 seconds.
            if (transform.localPosition.y < 0)
            {
                transform.localPosition = new Vector3(
                    0,
                    transform.localPosition.y + 500 * Time.deltaTime, 
                    transform.localPosition.z);
            }

            // The last step usually overshoots past 0, so the position is snapped back and the
            // panel counts as fully up.
            if (transform.localPosition.y > 0)
            {
                transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
                down = false;
            }
        }

        if (!visible)
        {
            if (transform.localPosition.y > -800)
            {
                transform.localPosition = new Vector3(
                    0,
                    transform.localPosition.y - 500 * Time.deltaTime,
                    transform.localPosition.z);
            }

            // Same snap on the way down, marking the panel as fully lowered.
            if (transform.localPosition.y < -800)
            {
                transform.localPosition = new Vector3(0, -800, transform.localPosition.z);
                down = true;
            }
        }

        // hiding turns true only once the panel has fully lowered, and showing only once it has
        // fully risen while visible.
        if (!visible && down)
        {
            hiding = true;
        }

        if (visible || !down)
        {
            hiding = false;
        }

        if (visible && !down)
        {
            showing = true;
        }

        if (!visible || down)
        {
            showing = false;
            wait = 0;
        }

        // Example: with the panel at -300 the border sits at 500; once hiding is true the border
        // stays wherever it last was.
        if (!hiding)
        {
            GameObject.Find("MainMenuBorder").transform.localPosition =
                new Vector3(
                    transform.localPosition.x,
                    transform.localPosition.y + 800,
                    transform.localPosition.z);
        }

        // After more than one second fully shown, the menu's current select is acted on, and the
        // timer then restarts for another pass; it starts from zero each time the panel is shown.
        if (showing)
        {
            wait = wait + Time.deltaTime;

            if (wait > 1)
            {
                wait = 0;

                // Any select value other than 1 or 2 does nothing when the timer fires.
                if (GameObject.Find("MainMenuBorder").GetComponent<MainMenuController>().select == 1)
                {
                    GameObject.Find("MainMenuBorder").GetComponent<MainMenuController>().raNewGame();
                }

                if (GameObject.Find("MainMenuBorder").GetComponent<MainMenuController>().select == 2)
                {
                    GameObject.Find("MainMenuBorder").GetComponent<MainMenuController>().raContinueGame();
                }
            }
        }
    }
}
