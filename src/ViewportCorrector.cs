/*
 * Letterboxes the camera once at start. It adds 0.128 and 0.08 to a running point until that point
 * passes the screen width or height. It then shrinks the camera rect on the other axis by the
 * leftover fraction and centers it there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;

public class ViewportCorrector : MonoBehaviour {
    float scrX, scrY, delX, delY, oscrX, oscrY, procX, procY, newX, newY;
    bool ex = false;

    void Start() {
        Rect cc = GetComponent<Camera>().rect;
        scrX = UnityEngine.Screen.width;
        scrY = UnityEngine.Screen.height;

        procX = 0.128f; procY = 0.08f;
        newX = procX; newY = procY;

        while (ex == false) {
            newX = newX + procX;
            newY = newY + procY;
            if (newX >= scrX || newY >= scrY) ex = true;
        }

        if (newX >= scrX) {
            delY = scrY - newY;
            cc.height = 1.0f - ((delY / (scrY / 100.0f)) / 100.0f);
            cc.y = ((delY / (scrY / 100.0f)) / 100.0f / 2.0f);
            GetComponent<Camera>().rect = cc;
        }

        // For a 1280x720 screen the Y sum reaches 720 first, near X = 1152, so delX is about 128,
        // the width becomes about 0.9 and x about 0.05.
        if (newY >= scrY) {
            delX = scrX - newX;
            cc.width = 1.0f - ((delX / (scrX / 100.0f)) / 100.0f);
            cc.x = ((delX / (scrX / 100.0f)) / 100.0f / 2.0f);
            GetComponent<Camera>().rect = cc;
        }
    }

    void Update() {
       
    }
}
