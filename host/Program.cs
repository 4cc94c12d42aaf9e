using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: does what the engine does when a player starts the game. Registers the scenes,
    /// loads Boot and runs frames, fed by lines on standard input:
    ///   key NAME SECONDS   hold a key (names as "W", "Space", "Left Shift", "Mouse0") for a time
    ///   press NAME         hold a key or mouse button down until release NAME
    ///   release NAME       let it go
    ///   click PATH         a pointer click on the active object at PATH ("Canvas/Main/Play" or a bare name)
    ///   point PATH         move the mouse over a UI or world object
    ///   mouse X Y          move the mouse to a screen point
    ///   scroll STEPS       turn the mouse wheel (up is positive)
    ///   drag FROM TO       drag with the mouse from one UI object onto another
    ///   choose PATH VALUE  pick a dropdown's option (its text or number) or set a slider's value
    ///   wait SECONDS       run frames
    ///   look PATH          print the object's state and texts (a hidden object's as inactive)
    ///   type PATH TEXT     type a text into the input field at PATH
    ///   add TYPE           add a new object with the named script to the scene
    /// A name in a PATH as "Slot[2]" is the second object of that name there.
    /// Without input it runs a fixed time and exits.
    /// </summary>
    public static class Program
    {
        const float FixedRun = 5f;

        public static int Main(string[] args)
        {
            Scenes.Start(Application.persistentDataPath);
            bool any = false;
            if (Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.In.ReadLine()) != null && !StandIn.QuitRequested)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    any = true;
                    try { Execute(line.Trim()); }
                    catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine(e.Message); }
                }
            }
            if (!any) StandIn.Run(FixedRun);
            return 0;
        }

        /// <summary>Runs one input line; returns what a look prints.</summary>
        public static string Execute(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "key":
                    int last = rest.LastIndexOf(' ');
                    string key = rest.Substring(0, last);
                    StandIn.PressKey(key);
                    StandIn.Run(float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture));
                    StandIn.ReleaseKey(key);
                    StandIn.Step();
                    return null;
                case "press":
                    StandIn.PressKey(rest);
                    return null;
                case "release":
                    StandIn.ReleaseKey(rest);
                    return null;
                case "click":
                    StandIn.Click(Found(rest));
                    StandIn.Step();
                    return null;
                case "point":
                    StandIn.Point(Found(rest));
                    StandIn.Step();
                    return null;
                case "mouse":
                    var (x, y) = Split(rest, "y");
                    StandIn.MoveMouse(new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0));
                    StandIn.Step();
                    return null;
                case "scroll":
                    StandIn.Scroll(float.Parse(rest, CultureInfo.InvariantCulture));
                    return null;
                case "drag":
                    var (from, to) = Split(rest, "object to drag onto");
                    StandIn.Drag(Found(from), Found(to));
                    StandIn.Step();
                    return null;
                case "choose":
                    var (path, value) = Split(rest, "value");
                    var widget = Found(path).GetComponent<Selectable>();
                    if (widget is Slider slider && widget.interactable) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                    else if (widget is TMP_Dropdown dropdown && widget.interactable)
                    {
                        int option = dropdown.options.FindIndex(o => o.text == value);
                        dropdown.value = option >= 0 ? option : int.Parse(value);
                    }
                    else throw new ArgumentException("No slider or dropdown to change at " + path);
                    StandIn.Step();
                    return null;
                case "wait":
                    StandIn.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return null;
                case "look":
                    string state = Look(StandIn.Find(rest) ?? StandIn.Find(rest, true) ?? throw new ArgumentException("No object " + rest));
                    Console.WriteLine(state);
                    return state;
                case "type":
                    var (field, text) = Split(rest, "text");
                    Found(field).GetComponent<TMP_InputField>().text = text;
                    return null;
                case "add":
                    var script = Type.GetType(rest + ", Game") ?? throw new ArgumentException("No script " + rest);
                    new GameObject(script.Name, script);
                    StandIn.Step();
                    return null;
                default:
                    throw new ArgumentException("Unknown input line: " + line);
            }
        }

        static GameObject Found(string path) => StandIn.Find(path) ?? throw new ArgumentException("No active object " + path);

        /// <summary>A line's first word and the rest after it, which names what.</summary>
        static (string, string) Split(string rest, string what)
        {
            int space = rest.IndexOf(' ');
            if (space < 0) throw new ArgumentException("No " + what + " after " + rest);
            return (rest.Substring(0, space), rest.Substring(space + 1).Trim());
        }

        /// <summary>The object's name, its active state, its value if it is a widget, whether it is outlined, the fill of the filled images and the texts under it.</summary>
        public static string Look(GameObject go)
        {
            string state = go.name + (go.activeInHierarchy ? " (active)" : " (inactive)");
            if (go.GetComponent<Toggle>() is Toggle t) state += " isOn=" + t.isOn;
            if (go.GetComponent<Slider>() is Slider s) state += " value=" + s.value.ToString(CultureInfo.InvariantCulture);
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown d) state += " value=" + d.value;
            if (go.GetComponent<Outline>() is Outline o) state += " outlined=" + o.enabled;
            foreach (var image in go.GetComponentsInChildren<Image>().Where(StandIn.IsFilled))
                state += " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture);
            var texts = go.transform.GetComponentsInChildren<TMP_Text>().Select(x => x.text).Where(x => !string.IsNullOrEmpty(x));
            return state + " " + string.Join(" | ", texts);
        }
    }
}
