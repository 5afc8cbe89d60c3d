// Stand-in of the Unity engine for running the game's scripts without Unity: the player loop. It runs
// frames at a fixed step and takes typed commands, one a line, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30f;   // `wait` runs 30 frames a second

        static TextWriter output;
        public static TextWriter Output { get => output ?? Console.Out; set => output = value; }

        // Called each frame after Update and before the end-of-frame destroys (the tweens run here). Kept by Reset.
        public static event Action OnFrame;

        // One command a line until `quit` or the end of the input, then Quit(). An exception in the
        // game's code is written to standard error and the game goes on, as the engine logs it (Execute throws it).
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                try { if (!Execute(line)) return; }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
            Quit();
        }

        // OnApplicationQuit on every active behaviour, then PlayerPrefs.Save().
        static void Quit()
        {
            Hierarchy.Walk(g => { foreach (var b in g.GetComponents<Behaviour>()) Hierarchy.Call(b, "OnApplicationQuit"); });
            PlayerPrefs.Save();
        }

        // Runs one command and then its frames (one, `tap` two, `wait` as many as its time); false after `quit`.
        // Blank lines and lines starting with # do nothing. The scene's first frame runs before the first command.
        public static bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line[0] == '#') return true;
            if (Time.frameCount == 0) Frame();
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            int frames = 1;
            switch (cmd)
            {
                case "quit":
                    Quit();
                    return false;
                case "click":
                    var button = Find<Button>(arg);
                    if (button == null) break;
                    if (button.interactable && button.enabled) button.onClick.Invoke();
                    else Say("disabled: " + arg);
                    break;
                case "type":
                    int s = arg.IndexOf(' ');
                    string text = s < 0 ? "" : arg.Substring(s + 1);
                    var input = Find<InputField>(s < 0 ? arg : arg.Substring(0, s));
                    if (input == null) break;
                    input.text = text;
                    input.onEndEdit.Invoke(text);
                    break;
                case "tap":
                    var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Vector2 point;
                    if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                        && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) point = new Vector2(x, y);
                    else if (Find<Transform>(arg) is Transform t) point = ScreenPoint(t.gameObject);
                    else break;
                    Input.mousePosition = point;
                    Input.down = true;
                    Frame();   // pressed
                    (Input.down, Input.up, frames) = (false, true, 0);
                    Frame();   // released
                    Input.up = false;
                    break;
                case "enter":
                    var handler = Find<IPointerEnterHandler>(arg);
                    if (handler == null) break;
                    foreach (var h in ((Component)handler).gameObject.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData(EventSystem.current));
                    break;
                case "wait":
                    if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                        frames = Math.Max(1, (int)Math.Round(seconds * 30, MidpointRounding.AwayFromZero));
                    else Say("bad command: " + line);
                    break;
                case "screen":
                    PrintScreen();
                    break;
                default:
                    Say("unknown command: " + line);
                    break;
            }
            for (int i = 0; i < frames; i++) Frame();
            return true;
        }

        // Start of behaviours not started yet, Update of every active enabled one, OnFrame, destroys, then time.
        public static void Frame()
        {
            var list = new List<MonoBehaviour>();
            Hierarchy.Walk(g => { foreach (var c in g.components) if (c is MonoBehaviour b && b.live) list.Add(b); });
            foreach (var b in list) if (b.live && !b.started) { b.started = true; Hierarchy.Call(b, "Start"); }
            foreach (var b in list) if (b.live && b.started) Hierarchy.Call(b, "Update");
            OnFrame?.Invoke();
            Hierarchy.EndOfFrame();
            Time.time += FrameTime;
            Time.frameCount++;
        }

        // Destroys every object at once (no callbacks) and clears input, time, PlayerPrefs cache, loaded files.
        public static void Reset()
        {
            Hierarchy.Clear();
            Input.down = Input.up = false;
            Input.mousePosition = Vector3.zero;
            Time.time = 0;
            Time.frameCount = 0;
            EventSystem.current = null;
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.Reset();
        }

        static void Say(string s) => Output.WriteLine(s);

        // PATH matches the end of an active object's path on '/' boundaries; PATH#N takes the Nth match
        // (scene order) among the objects that have a T.
        static T Find<T>(string path) where T : class
        {
            int n = 1, hash = path.LastIndexOf('#');
            string want = path;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out var k)) { n = k; want = path.Substring(0, hash); }
            T found = null;
            Hierarchy.Walk((g, p) =>
            {
                if (found != null || !(p == want || p.EndsWith("/" + want, StringComparison.Ordinal)) || g.GetComponent<T>() is not T c) return;
                if (--n == 0) found = c;
            });
            if (found == null) Say("no object: " + path);
            return found;
        }

        // UI: the RectTransform's position (pixels); world: the collider's centre or the position, through the main camera.
        static Vector2 ScreenPoint(GameObject g)
        {
            if (g.transform is RectTransform) return g.transform.position;
            var box = g.GetComponent<BoxCollider2D>();
            Vector3 w = box != null ? box.center : g.transform.position;
            var cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(w) : w;
        }

        static string F(float v, string format) => v.ToString(format, CultureInfo.InvariantCulture);
        static string Esc(string s) => (s ?? "").Replace("\r\n", "\n").Replace("\n", "\\n");

        static void PrintScreen()
        {
            Hierarchy.Walk((g, p) =>
            {
                foreach (var c in g.components)
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    switch (c)
                    {
                        case Text t: Say("text " + p + ": " + Esc(t.text)); break;
                        case InputField i: Say("input " + p + ": " + Esc(i.text)); break;
                        case Button bt: Say("button " + p + (bt.interactable ? "" : " [disabled]")); break;
                        case Slider sl: Say("bar " + p + ": " + F(sl.value, "0.00")); break;
                        case Image im: Say("image " + p + (im.sprite != null ? ": " + im.sprite.name : "")); break;
                        case SpriteRenderer sr: Say("sprite " + p + (sr.sprite != null ? ": " + sr.sprite.name : "")); break;
                        case BoxCollider2D _: var sp = ScreenPoint(g); Say("tappable " + p + " @ " + F(sp.x, "0") + " " + F(sp.y, "0")); break;
                        case AudioSource a when a.isPlaying: Say("sound " + p + ": " + a.clip.name + " volume " + F(a.volume, "0.##")); break;
                    }
                }
            });
        }
    }
}
