using UnityEngine;
 
/// <summary>
/// Counts frames per second of level time and shows the last count; it survives scene loads.
/// </summary>
public class FPSDisplayScript : MonoBehaviour {
 
    float timeA;
    public int fps;
    public int lastFPS;
    public GUIStyle textStyle;
     
    void Start()
    {
        timeA = Time.timeSinceLevelLoad;
        DontDestroyOnLoad(this);
    }
 
    void Update()
    {
 
        // Time.timeSinceLevelLoad restarts on each load, so just after a load the difference is
        // negative and counting continues until it passes one second.
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The frame that passes the one-second mark is counted here too, which is why one is
            // added.
            lastFPS = fps+1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }
    }
 
    void OnGUI()
    {
        GUI.Label(new Rect(450, 5, 30, 30), string.Empty + lastFPS, textStyle);
    }
}
