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
    ///   click PATH         a pointer click on the active object at PATH ("Canvas/Main/Play" or a bare name)
    ///   wait SECONDS       run frames
    ///   look PATH          print the object's state and texts
    ///   type PATH TEXT     type a text into the input field at PATH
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
                    Execute(line.Trim());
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
                case "click":
                    StandIn.Click(Found(rest));
                    StandIn.Step();
                    return null;
                case "wait":
                    StandIn.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return null;
                case "look":
                    string state = Look(Found(rest));
                    Console.WriteLine(state);
                    return state;
                case "type":
                    int end = rest.IndexOf(' ');
                    Found(rest.Substring(0, end)).GetComponent<TMP_InputField>().text = rest.Substring(end + 1);
                    return null;
                default:
                    throw new ArgumentException("Unknown input line: " + line);
            }
        }

        static GameObject Found(string path) => StandIn.Find(path) ?? throw new ArgumentException("No active object " + path);

        /// <summary>The object's name, its active state, its value if it is a widget, and the texts under it.</summary>
        public static string Look(GameObject go)
        {
            string state = go.name + (go.activeInHierarchy ? " (active)" : " (inactive)");
            if (go.GetComponent<Toggle>() is Toggle t) state += " isOn=" + t.isOn;
            if (go.GetComponent<Slider>() is Slider s) state += " value=" + s.value.ToString(CultureInfo.InvariantCulture);
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown d) state += " value=" + d.value;
            var texts = go.transform.GetComponentsInChildren<TMP_Text>().Select(x => x.text).Where(x => !string.IsNullOrEmpty(x));
            return state + " " + string.Join(" | ", texts);
        }
    }
}
