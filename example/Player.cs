/*
 * Drives a loaded Unity scene from text commands, one line at a time. The constructor resets Host,
 * registers the prefabs and then the scenes, loads the named scene and steps one frame. Run splits
 * a line into words and dispatches on the first word. Input commands change Input or invoke
 * handlers through Host.Call, then advance frames through Host.Frame so the scene's scripts react
 * before the next line. The Ended flag and Host.QuitRequested are checked after every command and
 * between frames, so once the scene asks to quit, later lines do nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's part for the game: registers the prefabs and scenes, loads a scene and carries out the
    /// start's commands (click, mouse, down, up, drag, set, wait, show, list, prefs, scene, quit).
    /// As Unity's event system does, an exception in a button, field or pointer handler is logged and
    /// the scene goes on.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Only End sets this. Once it is true, Run returns at its first check and the Program loop
        /// stops reading stdin.
        /// </summary>
        public bool Ended { get; private set; }

        public Player(string scene)
        {
            // Both the current and the default thread culture become invariant, so
            // Convert.ToSingle in level loading and any number formatted with the current culture
            // use '.' decimals whatever the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Host.Reset();
            // Prefabs.Register must run before a MapEditor scene is built, because that builder
            // copies Prefabs.Shore, Castle and TextObject into MapLoadSave.
            Prefabs.Register();
            Scenes.Register();
            // The name must be a key that Scenes.Register put in Host.Scenes: MainMenu, Game,
            // Editor or MapEditor.
            Host.LoadScene(scene);
            // The first frame is up before a player can tap anything.
            Host.Frame();
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public string Run(string line)
        {
            var output = new StringWriter();
            // Buffers the output of one command so it can be returned as a string, with the final
            // newline trimmed off.
            Run(line, output);
            return output.ToString().TrimEnd('\n');
        }

        public void Run(string line, TextWriter output)
        {
            // Splitting on spaces with empty entries removed means repeated spaces between words
            // are harmless. Command words are matched case-sensitively.
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line, or any line after End, prints nothing and advances no frames.
            if (w.Length == 0 || Ended) return;
            // arg is null when the line holds only the command word. mouse and drag read w[2] and
            // w[3] directly, so all of their numbers must be on the line.
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "click": Click(arg, output); break;
                // mouse X Y sets the pointer position in screen pixels, then runs one frame so
                // Update-driven scripts see it.
                case "mouse": Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0); Frames(1); break;
                // down and up default to button 0 when no index is given. Each runs one frame so a
                // script polling the button sees the new state.
                case "down": Input.SetButton(arg == null ? 0 : int.Parse(arg), true); Frames(1); break;
                case "up": Input.SetButton(arg == null ? 0 : int.Parse(arg), false); Frames(1); break;
                case "drag": Drag(arg, new Vector2(Num(w[2]), Num(w[3])), output); break;
                case "set": Set(arg, string.Join(" ", w.Skip(2)), output); break;
                // Seconds are turned into frames at 60 per second and rounded: "wait 1.5" runs 90
                // frames, and "wait 0.01" rounds 0.6 up to 1 frame.
                case "wait": Frames((int)Math.Round(Num(arg) * 60)); break;
                case "show": output.WriteLine(Show(arg)); break;
                case "list": List(arg, output); break;
                case "prefs": output.WriteLine(arg + " = " + Prefs(arg)); break;
                case "scene": output.WriteLine(SceneManager.GetActiveScene().name); break;
                case "quit": End(); break;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
            // A quit raised by the scene during this command, for example from a quit button, ends
            // the player right away.
            if (Host.QuitRequested) End();
        }

        public void End()
        {
            // End can be called any number of times, but PlayerPrefs are saved only on the first
            // call.
            if (Ended) return;
            PlayerPrefs.Save();
            Ended = true;
        }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" parses the same way everywhere.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        void Frames(int n)
        {
            // Stops early when the scene requests quit, so a long wait does not keep stepping a
            // scene that is closing.
            for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
        }

        static void Click(string name, TextWriter output)
        {
            // GameObject.Find returns only active objects, so a hidden button is reported as "no
            // active button" rather than clicked.
            var g = GameObject.Find(name);
            var button = g?.GetComponent<Button>();
            if (button == null) output.WriteLine(name + ": no active button");
            else if (!button.interactable) output.WriteLine(name + ": not interactable");
            else Host.Call(button.onClick.Invoke);
        }

        /// <summary>
        /// Pointer down on the object's centre, dragged to the screen point and held there a second,
        /// then released. UI world positions are pixels from the screen's centre.
        /// </summary>
        void Drag(string name, Vector2 to, TextWriter output)
        {
            var g = GameObject.Find(name);
            if (g == null) { output.WriteLine(name + ": not found"); return; }
            // UI world positions count pixels from the screen centre, so half the screen size is
            // added. On a 1280 x 800 screen, an object at (0, 150) is pressed at (640, 550).
            var data = new PointerEventData { position = new Vector2(g.transform.position.x + Screen.width / 2f, g.transform.position.y + Screen.height / 2f) };
            // The same PointerEventData goes through down, drag and up. The up handlers therefore
            // see the target position as the release point.
            foreach (var h in g.GetComponents<IPointerDownHandler>()) Host.Call(() => h.OnPointerDown(data));
            // The pointer jumps straight to the target, and each drag handler gets a single OnDrag
            // there.
            data.position = to;
            foreach (var h in g.GetComponents<IDragHandler>()) Host.Call(() => h.OnDrag(data));
            // Holds at the target for 60 frames, one second at the rate that wait assumes, before
            // the release.
            Frames(60);
            foreach (var h in g.GetComponents<IPointerUpHandler>()) Host.Call(() => h.OnPointerUp(data));
            // One more frame lets scripts react to the release before the next command.
            Frames(1);
        }

        static void Set(string name, string value, TextWriter output)
        {
            var g = GameObject.Find(name);
            // The component checks run in this order and the first match wins: input field,
            // slider, dropdown, then toggle.
            if (g?.GetComponent<InputField>() is InputField field)
            {
                field.text = value;
                // The text is set first and then onEndEdit fires with the same value, so listeners
                // that read the field's text see the new value.
                Host.Call(() => field.onEndEdit.Invoke(value));
            }
            else if (g?.GetComponent<Slider>() is Slider slider) Host.Call(() => slider.value = Num(value));
            else if (g?.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value);
            else if (g?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "1" || value.ToLowerInvariant() == "true";
            else output.WriteLine(name + ": no active input field, slider, dropdown or toggle");
        }

        static string Show(string name)
        {
            // Looks the object up through Host.FindAny, whereas click, drag and set use
            // GameObject.Find.
            var g = Host.FindAny(name);
            if (g == null) return name + ": not found";
            var s = $"{name}: active={g.activeInHierarchy} pos={g.transform.position}";
            // Takes the first text found, from Text, then TextMesh, then InputField. Newlines are
            // escaped so the report stays on one line.
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text ?? g.GetComponent<InputField>()?.text;
            if (text != null) s += $" text=\"{text.Replace("\n", "\\n")}\"";
            // Reports the colour of the first component present, from Graphic, then
            // SpriteRenderer, then TextMesh.
            Color? color = g.GetComponent<Graphic>()?.color ?? g.GetComponent<SpriteRenderer>()?.color ?? g.GetComponent<TextMesh>()?.color;
            if (color != null) s += $" color={color}";
            if (g.GetComponent<Selectable>() is Selectable sel) s += $" interactable={sel.interactable}";
            if (g.GetComponent<Slider>() is Slider slider) s += $" value={slider.value}";
            if (g.GetComponent<Dropdown>() is Dropdown dropdown) s += $" value={dropdown.value}";
            if (g.GetComponent<Toggle>() is Toggle toggle) s += $" isOn={toggle.isOn}";
            var sprite = g.GetComponent<Image>()?.sprite ?? g.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) s += $" sprite={sprite.name}";
            // Only non-zero values of the two Animator integers are printed, so an object in its
            // default state adds nothing to the line.
            if (g.GetComponent<Animator>() is Animator animator)
                foreach (var p in new[] { "CastleSost", "TankSost" })
                    if (animator.GetInteger(p) != 0) s += $" {p}={animator.GetInteger(p)}";
            return s;
        }

        static void List(string name, TextWriter output)
        {
            var g = Host.FindAny(name);
            if (g == null) { output.WriteLine(name + ": not found"); return; }
            output.WriteLine($"{name}: {g.transform.childCount} children");
            for (int i = 0; i < g.transform.childCount; i++)
            {
                var c = g.transform.GetChild(i);
                // Marks a child inactive from its own activeSelf flag, not from whether its
                // parents are active.
                output.WriteLine($"  {c.name} {c.position}{(c.gameObject.activeSelf ? "" : " inactive")}");
            }
        }

        static string Prefs(string key)
        {
            if (!PlayerPrefs.HasKey(key)) return "(none)";
            // int.MinValue is a sentinel. When GetInt returns it for an existing key, the key is
            // read again as a float.
            int i = PlayerPrefs.GetInt(key, int.MinValue);
            return i != int.MinValue ? i.ToString() : PlayerPrefs.GetFloat(key).ToString(CultureInfo.InvariantCulture);
        }
    }
}
