/*
 * Play-mode tests that start a fresh game, drive it with simulated keys, clicks and frame steps,
 * and check movement, the camera, stats, the day cycle, the pause menu, tutorials, difficulty,
 * doors and the map. Each test calls PlayNewGame first. It then places the player with Walk or Use
 * and moves time forward with StandIn.Step or StandIn.Run before checking scene objects found by
 * their hierarchy path. Walk, Use and Walked all act on the same player transform, so each call
 * starts from wherever the previous one left the player. Menu paths are built from the Pause and
 * Map prefixes.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayerWorldTests : TestGame
    {
        const string Pause = "Canvas/PauseMenu/PauseGUI/";
        const string Map = "Canvas/PlayerMenu/MainWindow/Map/";

        /// <summary>
        /// Read again on each access, so it reflects any movement from frames run since the last
        /// read.
        /// </summary>
        static Vector3 Position => PlayerController.instance.transform.position;

        /// <summary>Sets the player down at a place, as a walk there would.</summary>
        static void Walk(float x, float z)
        {
            // While a CharacterController is enabled it can overwrite a transform position set
            // directly, so it is switched off around the move. The one Step after re-enabling lets
            // the game see the new place.
            var controller = PlayerController.instance.GetComponent<CharacterController>();
            controller.enabled = false;
            // Height is always forced to 0. The pit test below reaches depth by walking with keys
            // instead.
            PlayerController.instance.transform.position = new Vector3(x, 0, z);
            controller.enabled = true;
            StandIn.Step();
        }

        /// <summary>Goes up to a world object, points at it and presses the interact key.</summary>
        static void Use(string path)
        {
            var target = Find(path);
            // The player stands at the target's x, two units short of it along z, then waits half
            // a second before aiming. The Step after Point lets the aim register before F is held.
            Walk(target.transform.position.x, target.transform.position.z - 2);
            StandIn.Run(0.5f);
            StandIn.Point(target);
            StandIn.Step();
            Hold("F", 0.05f);
        }

        /// <summary>The distance walked along z while the keys are held for a second.</summary>
        static float Walked(params string[] keys)
        {
            float z = Position.z;
            foreach (var key in keys) StandIn.PressKey(key);
            // The keys are held for one second and then released. A second unheld second follows
            // so that any coasting is counted. The result is the z gained and is positive when
            // walking forward along +z.
            StandIn.Run(1f);
            foreach (var key in keys) StandIn.ReleaseKey(key);
            StandIn.Run(1f);
            return Position.z - z;
        }

        [Fact]
        public void KeysWalkSprintAndAutoRunAndTheCameraFollowsTurnsAndZooms()
        {
            PlayNewGame();
            var player = PlayerController.instance;
            var camera = ThirdPersonCamera.instance;
            float run = Walked("W");
            float sprint = Walked("W", "Left Shift");
            // Walked starts from wherever the player stopped, so only the differences count. For
            // example, run = 3 and sprint = 4.2 pass, because 4.2 > 3 + 1.
            Assert.True(run > 2f && sprint > run + 1f, run + " " + sprint);

            // Sprinting shows the stamina bar. Within a second it drains below 0.8, and after four
            // seconds it is empty, the Sprint widget is gone and player.bar reads 0.
            StandIn.PressKey("W");
            StandIn.PressKey("Left Shift");
            StandIn.Run(1f);
            Assert.True(Find("Canvas/PlayerGUI/Sprint").activeSelf);
            float bar = Find("Canvas/PlayerGUI/Sprint/Bar").GetComponent<Image>().fillAmount;
            Assert.True(bar < 0.8f);
            StandIn.Run(3f);
            Assert.Null(StandIn.Find("Canvas/PlayerGUI/Sprint"));
            Assert.Equal(0f, player.bar.fillAmount);
            StandIn.ReleaseKey("Left Shift");
            StandIn.ReleaseKey("W");
            StandIn.Step();
            // The camera should sit camera.offset units back from the player along its forward
            // vector. Only x and z are compared, so the camera's height plays no part.
            Vector3 follow = Position - camera.transform.forward * camera.offset;
            Assert.True(Vector3.Distance(new Vector3(follow.x, 0, follow.z), new Vector3(camera.transform.position.x, 0, camera.transform.position.z)) < 0.1f);

            // A new game starts with auto-run on. C turns it off, the AutoRun button turns it back
            // on, and a Red or Green child shows the current state.
            Assert.True(player.constantRun);
            Hold("C", 0.05f);
            Assert.False(player.constantRun);
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/AutoRun/Red"));
            Click("Canvas/PlayerGUI/AutoRun");
            Assert.True(player.constantRun);
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/AutoRun/Green"));

            Hold("E", 0.1f);
            StandIn.Run(0.5f);
            // E turns the camera yaw to 45 degrees, checked to one decimal place.
            Assert.Equal(45f, camera.transform.eulerAngles.y, 1);
            Hold("Q", 0.1f);
            StandIn.Run(0.5f);
            // Q returns the yaw to 0. Values just under 360 are accepted because eulerAngles wraps
            // into the range 0 to 360.
            Assert.True(camera.transform.eulerAngles.y < 0.1f || camera.transform.eulerAngles.y > 359.9f);
            Hold("Z", 0.05f);
            // The Z press is expected to leave the follow distance at exactly 11.
            Assert.Equal(11f, camera.offset);
        }
    

        [Fact]
        public void HungerFallsOxygenDrainsBelowTheLineAndAtZeroThePlayerDies()
        {
            PlayNewGame();
            var stats = PlayerStats.instance;
            // Hunger is read after seven seconds and must drop by exactly one over the next seven,
            // on the new game's default difficulty.
            StandIn.Run(7f);
            int hunger = stats.currentHunger;
            StandIn.Run(7f);
            Assert.Equal(hunger - 1, stats.currentHunger);
            Assert.Equal(hunger - 1 + " / 100", Label("Canvas/PlayerGUI/Stats/HungerText"));

            // Down the steps into the mine's pit, below the oxygen line (at -2), the air runs out; back up above the line it comes back.
            void WalkUntil(string key, System.Func<bool> there)
            {
                StandIn.PressKey(key);
                // Stops after at most 6000 frames, so a blocked route fails the later checks
                // instead of hanging.
                for (int i = 0; i < 6000 && !there(); i++) StandIn.Step();
                StandIn.ReleaseKey(key);
                StandIn.Step();
            }
            // The route goes north past z 66, east past x 51, then south to below z 57. The player
            // ends at y -3, one unit under the line.
            WalkUntil("W", () => Position.z > 66);
            WalkUntil("D", () => Position.x > 51);
            WalkUntil("S", () => Position.z < 57);
            Assert.Equal(-3f, Position.y, 3);
            StandIn.Run(3f);
            Assert.True(stats.currentOxygen < 100, Position.ToString());
            Assert.Equal(stats.currentOxygen + " / 100", Label("Canvas/PlayerGUI/Stats/OxygenText"));
            // Back above the line at y 0, oxygen must gain at least two points in two seconds.
            WalkUntil("W", () => Position.z > 65);
            Assert.Equal(0f, Position.y, 3);
            int oxygen = stats.currentOxygen;
            StandIn.Run(2f);
            Assert.True(stats.currentOxygen >= oxygen + 2);

            // Reads the texture of the i-th icon in a stats row.
            Texture Icon(string row, int i) => Find("Canvas/PlayerGUI/Stats/" + row).transform.GetChild(i).GetComponent<RawImage>().texture;
            stats.currentHealth = 40;
            // At 40 health the fifth heart, at index 4, must show empty.
            Assert.Equal(stats.emptyHeart, Icon("Health", 4));

            // Starving: the low stats effect shows, then the player dies of hunger.
            stats.currentHunger = 2;
            // Setting hunger to 2 already shows the first carrot empty. One seven-second step
            // takes it to 1 and brings up the low-stats overlay, and the next step takes it to 0
            // and kills the player.
            Assert.Equal(stats.emptyCarrot, Icon("Hunger", 0));
            StandIn.Run(7f);
            Assert.Equal(1, stats.currentHunger);
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/LowStatsEffect"));
            StandIn.Run(7f);
            Assert.True(stats.isDead);
            Assert.Equal(DeathType.Hunger, PlayerStats.deathType);
            Hold("Escape", 0.05f);
            RunUntilScene("Dead");
            // The Dead scene names hunger as the cause, and its Menu button leads back to a main
            // menu that offers Load.
            Assert.Contains("You starved to death.", Look("Canvas"));
            Click("Canvas/Menu");
            RunUntilScene("Menu");
            Assert.True(Find("Canvas/Main/MainMenu/Load").activeInHierarchy);
        }

        [Fact]
        public void TimeRunsAndSleepingAtNightJumpsToDawnHealsSavesAndCountsTheWait()
        {
            PlayNewGame();
            var cycle = DayNightCycle.instance;
            float time = cycle.currentTime;
            StandIn.Run(12f);
            // Twelve seconds move currentTime on by 0.01, so a full 0 to 1 day lasts about 1200
            // seconds.
            Assert.Equal(time + 0.01f, cycle.currentTime, 3);
            Assert.Equal("Day 1", Label("Canvas/PlayerGUI/Day/Text"));
            // The street light's daytime intensity is kept so it can be compared with night.
            var street = Find("Forest/StreetLight").GetComponent<Light>();
            float dayLight = street.intensity;

            // Quest 3 at its step "wait one day", as a game saved there.
            var quest = QuestManager.instance.quests.Find(q => q.id == 3);
            // Every step with a subquest_id below 12 is marked done, so step 12 becomes current
            // and SetNewQuest sets waitDays to 1.
            foreach (var step in quest.subquests) step.isDone = step.subquest_id < 12;
            QuestManager.instance.currentQuest = quest;
            QuestCheck.SetNewQuest();
            Assert.Equal(1, cycle.waitDays);

            // Early in the day the bed refuses sleep, shows a notification and leaves the day at
            // 1.
            Use("Forest/Bed");
            StandIn.Run(1f);
            Assert.Equal(1, cycle.day);
            Assert.Contains("You can't sleep now!", string.Join(" ", Notification.instance.messages.ConvertAll(m => m.text)));

            // At time 0.8 the street light brightens and the bed now works.
            cycle.currentTime = 0.8f;
            StandIn.Step();
            Assert.True(street.intensity > dayLight);
            PlayerStats.instance.currentHealth = 40;
            Use("Forest/Bed");
            StandIn.Run(1f);
            // Sleeping jumps to day 2 at time 0.11–0.12, heals to 100 and writes exactly one save
            // file. It also clears waitDays, which moves the quest on to step 13.
            Assert.Equal(2, cycle.day);
            Assert.InRange(cycle.currentTime, 0.11f, 0.12f);
            Assert.Equal("Day 2", Label("Canvas/PlayerGUI/Day/Text"));
            Assert.Equal(100, PlayerStats.instance.currentHealth);
            Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Saves"), "*.json"));
            Assert.Equal(0, cycle.waitDays);
            Assert.Equal(13, QuestManager.instance.CurrentSubquest.subquest_id);
        }

        [Fact]
        public void PauseStopsTimeAndShowsTheMenuWhereSettingsChangeAndResumeRestores()
        {
            PlayNewGame();
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/HelpControls/HelpButton"));
            Hold("Escape", 0.05f);
            // With timeScale at 0, a second of Run must leave currentTime unchanged.
            Assert.Equal(0f, Time.timeScale);
            float time = DayNightCycle.instance.currentTime;
            StandIn.Run(1f);
            Assert.Equal(time, DayNightCycle.instance.currentTime);

            Click(Pause + "Main/Settings");
            Click(Pause + "Settings/VideoMenu");
            // The help button in video settings toggles the HelpControls panel, so two clicks hide
            // it and show it again.
            Click(Pause + "Settings/Video/HelpButton");
            Assert.Null(StandIn.Find("Canvas/PlayerGUI/HelpControls"));
            Click(Pause + "Settings/Video/HelpButton");
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/HelpControls"));
            Click(Pause + "Settings/Back");
            Click(Pause + "Main/Resume");
            Assert.Null(StandIn.Find("Canvas/PauseMenu/PauseGUI"));
            // Resume closes the menu and restores timeScale to 1, so time advances again.
            Assert.Equal(1f, Time.timeScale);
            StandIn.Run(1f);
            Assert.True(DayNightCycle.instance.currentTime > time);
        }

        [Fact]
        public void TutorialsShowOnceSkipClosesThemAndAnIndependentHintHidesOnItsTimer()
        {
            PlayNewGame();
            // Reaching (6, 11) opens the journal tutorial, which blocks movement until Space is
            // held. Its id 3 is then recorded in displayedMessages, so walking away and back does
            // not show it again.
            Walk(6, 11);
            StandIn.Run(0.5f);
            Assert.Contains("Press J to open the journal", Look("Canvas/Tutorial/Journal"));
            Assert.False(PlayerController.instance.canMove);
            Hold("Space", 1f);
            Assert.Null(StandIn.Find("Canvas/Tutorial/Journal"));
            Assert.True(PlayerController.instance.canMove);
            Assert.Contains(3, HelpNotification.instance.displayedMessages);
            Walk(0, 0);
            Walk(6, 11);
            StandIn.Run(0.5f);
            Assert.Null(StandIn.Find("Canvas/Tutorial/Journal"));

            // The map hint leaves the player free; a tutorial queued behind it shows next.
            Walk(-30, -24);
            // At (-30, -24) the map hint appears together with the queued Skills tutorial. Space
            // closes only Skills, and the map hint goes by itself within ten seconds.
            TutorialManager.instance.ShowMessage("Skills");
            StandIn.Run(0.5f);
            Assert.Contains("Press M to open the map.", Look("Canvas/Tutorial/Map"));
            Assert.Contains("Read books", Look("Canvas/Tutorial/Skills"));
            Hold("Space", 1f);
            Assert.Null(StandIn.Find("Canvas/Tutorial/Skills"));
            StandIn.Run(10f);
            Assert.Null(StandIn.Find("Canvas/Tutorial/Map"));
        }

        [Fact]
        public void DifficultyChangesFromThePauseMenuUnlessLockedAndTheSavedLevelAndAutoRunLoad()
        {
            PlayNewGame();
            var profile = GameplayProfileManager.instance;
            // Auto-run is turned off before saving, so the loaded game must keep it off.
            Hold("C", 0.05f);
            Hold("Escape", 0.05f);
            var dropdown = Find(Pause + "Main/Difficulty/Dropdown").GetComponent<TMP_Dropdown>();
            // The new game's level is index 2. Index 0 gives Peaceful, and index 3 gives Hard
            // along with the profile multipliers checked below.
            Assert.Equal(2, dropdown.value);
            Assert.True(dropdown.interactable);
            dropdown.value = 0;
            Assert.Equal(DifficultyLevel.Peaceful, GameplayManager.currentDifficultyLevel);
            Assert.Equal(2f, profile.hungerTimeMultiplier);
            dropdown.value = 3;
            Assert.Equal(DifficultyLevel.Hard, GameplayManager.currentDifficultyLevel);
            Assert.Equal(0.75f, profile.hungerTimeMultiplier);
            Assert.Equal(1.5f, profile.damageTakenMultiplier);
            Assert.Equal(0.75f, profile.raidTimeMultiplier);
            // Save followed by NewSave writes one JSON file and leaves the game unpaused.
            Click(Pause + "Main/Save");
            Click(Pause + "Save/NewSave");
            string save = Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Saves"), "*.json"));
            Assert.False(PauseMenu.instance.pause);

            // A locked game keeps its level: the choice is not offered.
            GameplayManager.isLocked = true;
            Hold("Escape", 0.05f);
            Assert.False(dropdown.interactable);
            Assert.NotNull(StandIn.Find(Pause + "Main/Difficulty/Lockpad"));
            Click(Pause + "Main/Resume");

            // The saved game loads on Hard, its hunger falls on the Hard timer from the start, and auto-run stays off.
            SaveSystem.savePath = save;
            // Once savePath points at that file, reloading Main restores the saved game.
            StandIn.LoadScene("Main");
            StandIn.Step();
            Assert.Equal(DifficultyLevel.Hard, GameplayManager.currentDifficultyLevel);
            Assert.Equal(0.75f, GameplayProfileManager.instance.hungerTimeMultiplier);
            int hunger = PlayerStats.instance.currentHunger;
            // Hard's 0.75 multiplier cuts the seven-second hunger step to about 5.25 s, so 5.5 s
            // gives exactly one drop.
            StandIn.Run(5.5f);
            Assert.Equal(hunger - 1, PlayerStats.instance.currentHunger);
            Assert.False(PlayerController.instance.constantRun);
        }

        [Fact]
        public void DoorsMoveThePlayerBetweenPlacesAndBiomesAndTheCaveExitTakesHimOut()
        {
            PlayNewGame();
            var cycle = DayNightCycle.instance;
            // The cave moves the player to (200, 0, 200) and marks the cycle inside and dark. It
            // stores (-20, 0, 22) as the last outside spot and removes the fog.
            Use("Forest/CaveEntrance");
            Vector3 before = Position;
            StandIn.Run(1f);
            Assert.True(Vector3.Distance(new Vector3(200, 0, 200), Position) < 0.01f);
            Assert.True(cycle.inside && cycle.isDark);
            Assert.Equal(new Vector3(-20, 0, 22), cycle.lastOutsidePos);
            // Either fog object may be present, depending on the quality variant in use.
            Assert.Null(StandIn.Find("HighQualityFog") ?? StandIn.Find("LowQualityFog"));

            // The exit button returns the player to the spot before entering, brings the fog back
            // and then disappears.
            Click("Canvas/CaveExit/Button");
            StandIn.Run(1f);
            Assert.True(Vector3.Distance(before, Position) < 0.01f);
            Assert.False(cycle.inside || cycle.isDark);
            Assert.NotNull(StandIn.Find("HighQualityFog") ?? StandIn.Find("LowQualityFog"));
            Assert.Null(StandIn.Find("Canvas/CaveExit/Button"));

            // Roads swap the biome roots: the Forest root is gone in the desert, and the Desert
            // root is gone after returning to (0, 0, -40).
            Use("Forest/DesertRoad");
            StandIn.Run(1f);
            Assert.True(Vector3.Distance(new Vector3(300, 0, -300), Position) < 0.01f);
            Assert.Equal(BiomeType.Desert, cycle.currentBiome);
            Assert.Null(StandIn.Find("Forest"));
            Assert.NotNull(StandIn.Find("Desert/ForestRoad"));
            Use("Desert/ForestRoad");
            StandIn.Run(1f);
            Assert.True(Vector3.Distance(new Vector3(0, 0, -40), Position) < 0.01f);
            Assert.Null(StandIn.Find("Desert"));
        }

        [Fact]
        public void TheMapShowsDiscoveredPlacesTakesAnExtraMarkerAndTeleports()
        {
            PlayNewGame();
            // Reaching (-30, -30) discovers the mine, so its marker is active, listed in
            // discoveredMarkers and showing its active icon.
            Walk(-30, -30);
            StandIn.Run(0.5f);
            Hold("M", 0.05f);
            var mine = Find(Map + "Content/Markers/Mine").GetComponent<MapMarker>();
            Assert.True(mine.IsActive);
            Assert.Contains(mine, global::Map.instance.discoveredMarkers);
            Assert.Equal(mine.activeIcon, mine.GetComponent<RawImage>().texture);

            // An extra marker put on the camp's marker points the minimap at the camp.
            Input.mousePosition = Find(Map + "Content/Markers/Camp").transform.position;
            // Clicking the map content while the mouse sits on the camp marker drops an extra
            // marker there. The minimap then targets the camp's world spot (30, 0, -20), and
            // clicking the extra marker removes it and its pointer.
            Click(Map + "Content");
            StandIn.Step();
            Assert.True(Vector3.Distance(new Vector3(30, 0, -20), MiniMapTarget.instance.extraTarget) < 0.01f);
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/Minimap/ExtraPointerCenter/ExtraPointer"));
            Click(Map + "Content/Markers/ExtraMarker");
            Assert.Null(StandIn.Find(Map + "Content/Markers/ExtraMarker"));
            Assert.Null(StandIn.Find("Canvas/PlayerGUI/Minimap/ExtraPointerCenter/ExtraPointer"));

            // An inactive teleport machine's marker does nothing; an active one with the part takes the player there.
            Click(Map + "Content/Markers/TeleportMachine");
            // Before the part is fitted, the player stays at (-30, -30).
            Assert.True(Vector3.Distance(new Vector3(-30, 0, -30), Position) < 0.01f);
            Hold("M", 0.05f);
            Use("Forest/TeleportPart");
            // Once the part is fitted, the machine's marker becomes active. Clicking it lands the
            // player at (50, 0, 10), closes the menu and marks the player inside.
            Use("Forest/TeleportMachine");
            Walk(0, 0);
            Hold("M", 0.05f);
            Assert.True(Find(Map + "Content/Markers/TeleportMachine").GetComponent<MapMarker>().IsActive);
            Click(Map + "Content/Markers/TeleportMachine");
            Assert.True(Vector3.Distance(new Vector3(50, 0, 10), Position) < 0.01f);
            Assert.Null(StandIn.Find("Canvas/PlayerMenu/MainWindow"));
            Assert.True(DayNightCycle.instance.inside);
            Hold("M", 0.05f);
            // After teleporting, the player marker must lie exactly on the machine's marker.
            Assert.Equal(Find(Map + "Content/Markers/TeleportMachine").transform.position, Find(Map + "Content/Markers/PlayerMarker").transform.position);
            Hold("M", 0.05f);

            // The camp's marker takes the player to its powered base teleporter.
            Walk(30, -30);
            // The camp is visited for 1.5 s first. Its marker then lands the player at (32, 0.2,
            // -26).
            StandIn.Run(1.5f);
            Walk(0, 0);
            Hold("M", 0.05f);
            Click(Map + "Content/Markers/Camp");
            Assert.True(Vector3.Distance(new Vector3(32, 0.2f, -26), Position) < 0.01f);
        }
    }
}
