/*
 * Builds scene objects and UI controls in code. Obj creates a named object, optionally parented,
 * at a local position, and With adds a component, lets a callback set it and returns the object so
 * calls chain. Button, Field and Slider stack an Image and a control on one object and then add a
 * caption child or set values, with Get pulling the control back out.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Small helpers for building scene objects as a scene file would hold them.</summary>
    static class Kit
    {
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
        {
            var g = new GameObject(name);
            // Passing false keeps the local values rather than the world position, so the position
            // set next is measured from the parent.
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        /// <summary>Adds a component, sets its fields and gives the object back.</summary>
        public static GameObject With<T>(this GameObject g, Action<T> set = null) where T : Component, new()
        {
            var c = g.AddComponent<T>();
            set?.Invoke(c);
            return g;
        }

        public static T Get<T>(this GameObject g) => g.GetComponent<T>();

        public static Sprite Sprite(string name) => new Sprite { name = name };

        public static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0, float z = 0) =>
            Obj(name, parent, x, y, z).With<SpriteRenderer>();

        public static GameObject Label(string name, GameObject parent, float x = 0, float y = 0, string text = "") =>
            Obj(name, parent, x, y).With<Text>(t => t.text = text);

        /// <summary>A button with an image and its caption as the first child.</summary>
        public static GameObject Button(string name, GameObject parent, float x, float y, string caption, UnityAction onClick, string text = "")
        {
            var b = Obj(name, parent, x, y).With<Image>().With<Button>(c => c.onClick.AddListener(onClick));
            // The caption string names the child and text is what it shows; it sits at the
            // button's origin.
            Label(caption, b, 0, 0, text);
            return b;
        }

        /// <summary>An input field showing its text in a child Text.</summary>
        public static InputField Field(string name, GameObject parent, float x, float y, string text = "")
        {
            var f = Obj(name, parent, x, y).With<Image>().With<InputField>().Get<InputField>();
            // A child named from the field, as "Name" gives "NameText", is linked as the text
            // component before the text is assigned.
            f.textComponent = Label(name + "Text", f.gameObject).Get<Text>();
            f.text = text;
            return f;
        }

        public static Slider Slider(string name, GameObject parent, float x, float y, float min, float max, float value)
        {
            var s = Obj(name, parent, x, y).With<Image>().With<Slider>().Get<Slider>();
            // The range is set before the value so that value is clamped to the new range, not to
            // the slider's default 0..1; with min 0, max 10 and value 5, it stays 5.
            s.minValue = min;
            s.maxValue = max;
            s.value = value;
            return s;
        }
    }
}
