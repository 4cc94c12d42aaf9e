/*
 * Starts a new game through the menu with text commands and follows the intro until the player can
 * move. StartNewGame types a name, picks Easy and waits for the Main scene. The test then checks
 * the stand-up animation, the locked controls, the quest and tutorial texts, and finally that
 * holding W moves the player.
 */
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
            ToMenu();
            Host.Program.Execute("click Canvas/Main/MainMenu/Play");
            // 0.6 seconds of frames let the character window open before anything is typed into
            // it.
            StandIn.Run(0.6f);
            Host.Program.Execute("type " + Window + "Name Ada");
            Host.Program.Execute("click " + Window + "Difficulties/Easy");
            Host.Program.Execute("click " + Window + "Play");
            RunUntilScene("Main");
            Assert.Equal("Ada", GameplayManager.playerName);
        }

        [Fact]
        public void NewGamePlaysTheIntroThenGivesTheControlsBack()
        {
            StartNewGame();
            var player = PlayerController.instance;
            // One second in, the StandUp animation is playing, and both movement and the default
            // control map are off.
            StandIn.Run(1f);
            Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("StandUp"));
            Assert.False(player.canMove);
            Assert.False(ControlMapsManager.instance.EnableDefault);

            StandIn.Run(4.5f);
            // Split(' ', 3)[2] drops the first two words of the notification text before
            // comparing.
            Assert.Equal("New Quest | Awakening", Look("Canvas/Notices/QuestNotification").Split(' ', 3)[2]);
            Assert.Contains("Move with W, A, S, D.", Look("Canvas/Tutorial/Start01"));
            Assert.Contains("Talk to the engineer", Look("Canvas/PlayerGUI/Quest"));
            Assert.True(StandIn.Find("Canvas/PlayerGUI").activeInHierarchy);
            Assert.Equal("Skills (active) 0 | 0 | 0 | 0", Look("Canvas/PlayerGUI/Skills"));

            CloseTutorial("Start01");
            Assert.Null(StandIn.Find("Canvas/Tutorial/Start01"));
            StandIn.Run(0.5f);
            Assert.Contains("Press F to use objects", Look("Canvas/Tutorial/Start02"));
            CloseTutorial("Start02");

            // Closing the second tutorial gives both control maps back. One second of W must then
            // move the player more than 1 unit along Z.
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
