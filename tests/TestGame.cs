using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts the game afresh with its own temporary persistent data folder.</summary>
    public abstract class TestGame : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected TestGame()
        {
            Directory.CreateDirectory(dataPath);
            Host.Scenes.Start(dataPath);
        }

        public void Dispose() => Directory.Delete(dataPath, true);

        /// <summary>Boot loads the Menu in the next frames.</summary>
        protected static void ToMenu()
        {
            StandIn.Step();
            StandIn.Step();
        }

        protected static GameObject Find(string path) => StandIn.Find(path) ?? throw new ArgumentException("No active object " + path);

        protected static void Click(string path) => Click(Find(path));

        protected static void Click(GameObject target)
        {
            StandIn.Click(target);
            StandIn.Step();
        }

        protected static string Label(string path) => Find(path).GetComponent<TMP_Text>().text;

        /// <summary>The object's state and the texts under it, as the host's look line prints them.</summary>
        protected static string Look(string path) => Host.Program.Look(Find(path));

        protected static void Hold(string key, float seconds)
        {
            StandIn.PressKey(key);
            StandIn.Run(seconds);
            StandIn.ReleaseKey(key);
            StandIn.Step();
        }

        protected static void RunUntilScene(string scene)
        {
            for (int i = 0; i < 600 && StandIn.ActiveScene != scene; i++) StandIn.Step();
            Assert.Equal(scene, StandIn.ActiveScene);
        }

        /// <summary>Holds the left button on a tutorial window's close button until it closes.</summary>
        protected static void CloseTutorial(string window)
        {
            StandIn.PressKey("Mouse0");
            StandIn.Click(Find("Canvas/Tutorial/" + window + "/Close"));
            StandIn.Run(1f);
            StandIn.ReleaseKey("Mouse0");
            StandIn.Step();
        }

        /// <summary>In the open building menu, picks its first item and places it where the pointer is at the screen point.</summary>
        protected static void PlaceFirstBuilding(Vector3 screenPoint)
        {
            Click(Find("Canvas/Building/Slots").transform.GetChild(0).gameObject);
            Input.mousePosition = screenPoint;
            StandIn.Step();
            Hold("Mouse0", 0.05f);
        }

        /// <summary>Main as a new game reaches it from the menu, past the intro and its tutorials: the player has control.</summary>
        protected static void PlayNewGame()
        {
            GameplayManager.currentDifficultyLevel = DifficultyLevel.Normal;
            GameplayManager.playerName = "Ada";
            GameplayManager.isLocked = false;
            SaveSystem.savePath = null;
            StandIn.LoadScene("Main");
            StandIn.Run(5.5f);
            CloseTutorial("Start01");
            StandIn.Run(0.5f);
            CloseTutorial("Start02");
        }
    }
}
