using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moved far off screen rather than destroyed once kill is set, so the object can be reused.
/// </summary>
public class BoomController : MonoBehaviour {

    bool damager = true;
    public bool kill;

    // Use this for initialization
    void Start () {
        kill = false;
        damager = true;
    }

    // Update is called once per frame
    void Update () {
        // Runs on every frame while kill stays true, so position and audio are reset each time.
        if (kill)
        {
            gameObject.transform.position = new Vector3(-1000, -1000, -1000);
            GetComponent<AudioSource>().Stop();

        }
    }
}
