using UnityEngine;
 
/// <summary>
/// Counts frames per second of game time and shows the last count; it survives scene loads.
/// </summary>
public class FPSDisplayScript : MonoBehaviour {
 
    float timeA;
    public int fps;
    public int lastFPS;
    public GUIStyle textStyle;
     
    void Start()
    {
        timeA = Time.time;
        DontDestroyOnLoad(this);
    }
 
    void Update()
    {
 
        // Time.time goes on across scene loads, so a load doesn't hold back the next count.
        if (Time.time - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The frame that passes the one-second mark is counted here too, which is why one is
            // added.
            lastFPS = fps+1;
            timeA = Time.time;
            fps = 0;
        }
    }
 
    void OnGUI()
    {
        GUI.Label(new Rect(450, 5, 30, 30), string.Empty + lastFPS, textStyle);
    }
}
