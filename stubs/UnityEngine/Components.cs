// Stand-in for the Unity engine (UnityEngine): the camera (orthographic screen-to-world mapping),
// and rendering and sound components that keep their state only (nothing is drawn or played).
// Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>Viewport rectangle, 0..1 of the screen.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Host.All<Camera>()) if (c.tag == "MainCamera" && c.isActiveAndEnabled) return c;
                return null;
            }
        }

        /// <summary>In whole pixels.</summary>
        internal Rect pixelRect => new Rect(Mathf.Round(rect.x * Screen.width), Mathf.Round(rect.y * Screen.height),
            Mathf.Round(rect.width * Screen.width), Mathf.Round(rect.height * Screen.height));
        public int pixelHeight => (int)pixelRect.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = pixelRect;
            var c = transform.position;
            float size = orthographicSize * 2;
            return new Vector3(c.x + (position.x - (r.x + r.width / 2)) * size / r.height,
                c.y + (position.y - (r.y + r.height / 2)) * size / r.height, c.z + position.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => ints[name] = value;
        /// <summary>Back to the start: parameters to their defaults.</summary>
        public void Rebind() => ints.Clear();

        internal override Component CloneFor(GameObject owner)
        {
            var a = (Animator)base.CloneFor(owner);
            a.ints = new Dictionary<string, int>(ints);
            return a;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float panStereo;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen point to the rectangle's local plane. UI world positions are pixels from the screen's
        /// centre, as under a canvas centred on the camera.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0));
            return true;
        }
    }
}
