/*
 * Plays its sound once on spawn, panned by x position (x = 10 gives 0.5) at the "Option1" volume,
 * and destroys its object once kill is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoomController2 : MonoBehaviour
{

    bool damager = true;
    public bool kill;

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().panStereo = transform.position.x / 20.0f;
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Option1");
        kill = false;
        damager = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (kill)
        {
            Destroy (gameObject);
        }
    }
}
