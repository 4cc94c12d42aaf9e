using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainTests : TestGame
    {
        const string Window = "Canvas/Main/CharacterWindow/";

        /// <summary>A new game from the menu: Play, a name, a difficulty, Play.</summary>
        static void StartNewGame()
        {
            StandIn.Step();
            StandIn.Step();
            Host.Program.Execute("click Canvas/Main/MainMenu/Play");
            StandIn.Run(0.6f);
            Host.Program.Execute("type " + Window + "Name Ada");
            Host.Program.Execute("click " + Window + "Difficulties/Easy");
            Host.Program.Execute("click " + Window + "Play");
            for (int i = 0; i < 600 && StandIn.ActiveScene != "Main"; i++) StandIn.Step();
            Assert.Equal("Ada", GameplayManager.playerName);
        }

        /// <summary>Holds the left button on a tutorial window's close button until it closes.</summary>
        static void CloseTutorial(string window)
        {
            StandIn.PressKey("Mouse0");
            StandIn.Click(StandIn.Find("Canvas/Tutorial/" + window + "/Close"));
            StandIn.Run(1f);
            StandIn.ReleaseKey("Mouse0");
            StandIn.Step();
        }

        [Fact]
        public void NewGamePlaysTheIntroThenGivesTheControlsBack()
        {
            StartNewGame();
            var player = PlayerController.instance;
            StandIn.Run(1f);
            Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("StandUp"));
            Assert.False(player.canMove);
            Assert.False(ControlMapsManager.instance.EnableDefault);

            StandIn.Run(4.5f);
            Assert.Equal("New Quest | Awakening", Host.Program.Look(StandIn.Find("Canvas/Notices/QuestNotification")).Split(' ', 3)[2]);
            Assert.Contains("Move with W, A, S, D.", Host.Program.Look(StandIn.Find("Canvas/Tutorial/Start01")));
            Assert.Contains("Talk to the engineer", Host.Program.Look(StandIn.Find("Canvas/PlayerGUI/Quest")));
            Assert.True(StandIn.Find("Canvas/PlayerGUI").activeInHierarchy);

            CloseTutorial("Start01");
            Assert.Null(StandIn.Find("Canvas/Tutorial/Start01"));
            StandIn.Run(0.5f);
            Assert.Contains("Press F to use objects", Host.Program.Look(StandIn.Find("Canvas/Tutorial/Start02")));
            CloseTutorial("Start02");

            Assert.True(ControlMapsManager.instance.EnableDefault);
            Assert.True(ControlMapsManager.instance.EnableUI);
            float z = player.transform.position.z;
            StandIn.PressKey("W");
            StandIn.Run(1f);
            StandIn.ReleaseKey("W");
            Assert.True(player.transform.position.z > z + 1f);
        }
    }
}
