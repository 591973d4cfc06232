/*
 * Keeps the camera's viewport square and centered. It trims the longer screen axis by the
 * difference between width and height, centering the remaining square. It does this at start and
 * again whenever Update sees a screen size different from the one stored in oscrX and oscrY. A
 * square screen matches neither branch and keeps the current rect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;

public class ViewportCorrectorBox : MonoBehaviour {
    float scrX, scrY, delX, delY, oscrX, oscrY;

    void Start() {
        Rect cc = GetComponent<Camera>().rect;
        scrX = UnityEngine.Screen.width;
        scrY = UnityEngine.Screen.height;

        if (scrX > scrY) {
            delX = scrX - scrY;
            // The percent arithmetic reduces to delX / scrX. For 1920x1080, delX is 840, so the
            // width is 1 − 0.4375 = 0.5625 (1080 pixels) and x is 0.21875.
            cc.width = 1.0f - ((delX / (scrX / 100.0f)) / 100.0f);
            cc.x = ((delX / (scrX / 100.0f)) / 100.0f / 2.0f);
            GetComponent<Camera>().rect = cc;
            Debug.Log("scrX > scrY");
        }

        if (scrY > scrX) {
            delY = scrY - scrX;
            cc.height = 1.0f - ((delY / (scrY / 100.0f)) / 100.0f);
            cc.y = ((delY / (scrY / 100.0f)) / 100.0f / 2.0f);
            GetComponent<Camera>().rect = cc;
            Debug.Log("scrY > scrX");
        }

        // Обновляем параметры
        oscrX = scrX;
        oscrY = scrY;
    }

    void Update() {
        Rect cc = GetComponent<Camera>().rect;
        scrX = UnityEngine.Screen.width;
        scrY = UnityEngine.Screen.height;

        if (scrX != oscrX || scrY != oscrY) {
            // Сбрасываем
            cc.x = 0.0f; cc.y = 0.0f;
            cc.width = 1.0f; cc.height = 1.0f;
            GetComponent<Camera>().rect = cc;

            // Вычисляем
           if (scrX > scrY) {
                delX = scrX - scrY;
                cc.width = 1.0f - ((delX / (scrX / 100.0f)) / 100.0f);
                cc.x = ((delX / (scrX / 100.0f)) / 100.0f / 2.0f);
                GetComponent<Camera>().rect = cc;
                Debug.Log("scrX > scrY");
            }

            if (scrY > scrX) {
                delY = scrY - scrX;
                cc.height = 1.0f - ((delY / (scrY / 100.0f)) / 100.0f);
                cc.y = ((delY / (scrY / 100.0f)) / 100.0f / 2.0f);
                GetComponent<Camera>().rect = cc;
                Debug.Log("scrY > scrX");
            }
            
            // Обновляем параметры
            oscrX = scrX;
            oscrY = scrY;
            Debug.Log("Разрешение поменялось!");
        }
    }
}
