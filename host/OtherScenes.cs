using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Load: the loading screen between the game and a save; LoadSceneManager loads Main.</summary>
        static void Load()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            var canvas = UI("Canvas", null, typeof(CanvasScaler));
            Set(canvas.AddComponent<LoadSceneManager>(), ("progressBar", UI("ProgressBar", canvas).AddComponent<Image>()),
                ("progressText", Text("Progress", canvas, "0%")), ("fadeEffect", Inactive(UI("Fade", canvas, typeof(Image)))));
        }

        /// <summary>Dead: the death screen, with what the player died of and a button back to the menu.</summary>
        static void Dead()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            var canvas = UI("Canvas", null, typeof(CanvasScaler));
            Text("Title", canvas, "You died");
            var screen = Set(canvas.AddComponent<DeathScreen>(), ("deathText", Text("Cause", canvas, "")),
                ("deathTexts", new[] { "", "Your wounds killed you.", "You starved to death.", "You ran out of air." }));
            MenuButton("Menu", canvas, 12, "Main Menu", screen.LoadMenu);
        }

        /// <summary>EndProlog: the end of the prologue, which EndPrologInteraction loads.</summary>
        static void EndProlog()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            Text("Title", UI("Canvas", null, typeof(CanvasScaler)), "The end of the prologue");
        }
    }
}
