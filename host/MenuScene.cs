using System;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Menu: the main menu's canvas with the parts that build so far.</summary>
        static void Menu()
        {
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(RotateCam)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 2, -10);
            new GameObject("GameLoaderManager", typeof(GameLoaderManager));
            new GameObject("ControlMapsManager", typeof(ControlMapsManager));
            new GameObject("HelpBoxManager", typeof(HelpBoxManager));

            var canvas = UI("Canvas", null, typeof(CanvasScaler), typeof(RatioChanger));
            var remapScreen = UI("RemapScreen", canvas);
            Set(canvas.AddComponent<RemapManager>(), ("remapScreen", remapScreen), ("counter", Text("Counter", remapScreen, "")));
            remapScreen.SetActive(false);

            var controls = UI("Controls", canvas);
            foreach (var action in new[] { "Horizontal", "Vertical", "Run", "AlwaysRun", "Skip", "FightMode", "CameraLeft", "CameraRight", "Interact" })
            {
                var row = UI(action, controls);
                Set(row.AddComponent<ReadButtonKey>(), ("buttonText", Text("Key", row, "")), ("buttonName", action),
                    ("controllerType", ControllerType.Keyboard), ("axisRange", AxisRange.Positive));
            }

            var wishlist = UI("Wishlist", canvas, typeof(Image), typeof(WishlistButton));
            Text("Label", wishlist, "Wishlist");
            var link = UI("Link", canvas);
            Set(link.AddComponent<LinkButton>(), ("text", Text("Label", link, "Link")));
        }

        /// <summary>The prefabs the menu scenes instantiate.</summary>
        static void MenuPrefabs()
        {
        }

        /// <summary>A UI object: its transform is a RectTransform.</summary>
        internal static GameObject UI(string name, GameObject parent, params Type[] components)
        {
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var go = new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        internal static TextMeshProUGUI Text(string name, GameObject parent, string text)
        {
            var t = UI(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }
    }
}
