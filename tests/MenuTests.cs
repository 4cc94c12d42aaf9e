/*
 * Checks the main menu as a player uses it: new-game setup, the save list, video, audio and
 * language settings, control remapping, the outside links and exit. Each test starts at the Menu
 * scene through the constructor. Tests that check persistence call Restart, which starts the game
 * again from the same dataPath and fails if any exception is logged on the way. Settings are read
 * back from the on-screen widgets and engine state, and straight from settings.json through
 * SettingsFile.
 */
using System;
using System.IO;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The main menu's jobs, driven from the Menu scene as a player drives them.</summary>
    public class MenuTests : TestGame
    {
        const string Window = "Canvas/Main/CharacterWindow/";
        const string Video = "Canvas/Main/Settings/VideoPanel/";
        const string Controls = "Canvas/Main/Settings/ControlsPanel/";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test begins at the Menu.
        /// </summary>
        public MenuTests() => ToMenu();

        /// <summary>Starts the game again up to the Menu, which logs no exception.</summary>
        static void Restart(string dataPath)
        {
            // Console output goes into a buffer for the restart only and is then put back, so the
            // captured log can be searched for "Exception".
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            Host.Scenes.Start(dataPath);
            ToMenu();
            Console.SetOut(console);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        /// <summary>
        /// Reads the TMP text of a named child under the given Transform; the save-list rows use
        /// it.
        /// </summary>
        static string Label(Transform parent, string child) => parent.Find(child).GetComponent<TMP_Text>().text;

        static T Widget<T>(string path) where T : Component => Find(path).GetComponent<T>();

        /// <summary>
        /// Parses settings.json under dataPath as it stands on disk now, so each call sees the
        /// latest write.
        /// </summary>
        SettingsContainer SettingsFile() => JsonUtility.FromJson<SettingsContainer>(File.ReadAllText(Path.Combine(dataPath, "settings.json")));

        [Fact]
        public void NewGameTakesTheNameDifficultyAndLockToMain()
        {
            Click("Canvas/Main/MainMenu/Play");
            StandIn.Run(0.6f);
            Assert.Null(StandIn.Find("Canvas/Main/MainMenu"));
            Find(Window + "Name").GetComponent<TMP_InputField>().text = "Ada";
            // Normal is selected when the window opens.
            Assert.Equal("- Normal -", Label(Window + "DifficultyBar"));

            // Each click must name the bar and show only its own description; the loop ends on
            // Hard, which is the difficulty the game starts with.
            string[] levels = { "Peaceful", "Easy", "Normal", "Hard" };
            foreach (string level in levels)
            {
                Click(Window + "Difficulties/" + level);
                Assert.Equal("- " + level + " -", Label(Window + "DifficultyBar"));
                foreach (string other in levels)
                    Assert.Equal(other == level, StandIn.Find(Window + "Description/" + other) != null);
            }

            // Open and Closed swap on each click, so Open, Closed, Open leaves the lock Closed and
            // the game starts locked.
            Click(Window + "Lock/Open");
            Assert.Null(StandIn.Find(Window + "Lock/Open"));
            Click(Window + "Lock/Closed");
            Click(Window + "Lock/Open");
            Assert.NotNull(StandIn.Find(Window + "Lock/Closed"));

            Click(Window + "Play");
            RunUntilScene("Main");
            Assert.Equal("Ada", GameplayManager.playerName);
            Assert.Equal(DifficultyLevel.Hard, GameplayManager.currentDifficultyLevel);
            Assert.True(GameplayManager.isLocked);
            // A new game has no save path.
            Assert.Null(SaveSystem.savePath);
        }

        /// <summary>
        /// Writes a DataContainer with the given details as JSON under Saves. A manual save also
        /// gets a screenshot under Images, named after the file plus ".png", while an autosave has
        /// no image path.
        /// </summary>
        string WriteSave(string file, string player, DateTime date, bool autosave)
        {
            var data = new DataContainer();
            data.saveInfo.playerName = player;
            data.saveInfo.dateTime = date.ToString();
            data.saveInfo.autosave = autosave;
            data.saveInfo.imagePath = autosave ? null : file + ".png";
            string path = Path.Combine(dataPath, "Saves", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonUtility.ToJson(data));
            if (!autosave)
            {
                Directory.CreateDirectory(Path.Combine(dataPath, "Images"));
                ScreenCapture.CaptureScreenshot(Path.Combine(dataPath, "Images", file + ".png"));
            }
            return path;
        }

        [Fact]
        public void LoadListShowsDeletesAndLoadsTheSaves()
        {
            Click("Canvas/Main/MainMenu/Load");
            Transform slots = Find("Canvas/Main/LoadMenu/Slots").transform;
            Assert.Equal(0, slots.childCount);
            Click("Canvas/Main/LoadMenu/Back");

            // Three saves are written: a newer and an older manual save and an older autosave. The
            // expected list puts the autosave first, labelled "Autosave", then the manual saves
            // newest first, numbered from 1.
            var older = new DateTime(2024, 1, 5, 10, 0, 0);
            var newer = new DateTime(2024, 2, 5, 10, 0, 0);
            string ada = WriteSave("save.json", "Ada", newer, false);
            string bob = WriteSave("save1.json", "Bob", older, false);
            string auto = WriteSave("save2.json", "Ada", older, true);
            Click("Canvas/Main/MainMenu/Load");
            Assert.Equal(3, slots.childCount);
            Assert.Equal("1. Autosave " + older, Label(slots.GetChild(0), "Description"));
            Assert.Equal("2. Ada " + newer, Label(slots.GetChild(1), "Description"));
            Assert.Equal("3. Bob " + older, Label(slots.GetChild(2), "Description"));

            var menu = MenuManager.instance;
            StandIn.PointerEnter(slots.GetChild(0).gameObject);
            // The autosave has no image, so the preview is empty. The manual save's image loads 16
            // pixels wide with a 16:9 ratio.
            Assert.Null(menu.imagePreview.texture);
            StandIn.PointerEnter(slots.GetChild(1).gameObject);
            Assert.Equal(16, menu.imagePreview.texture.width);
            Assert.Equal(16f / 9f, menu.aspectRatioFitter.aspectRatio, 3);
            StandIn.PointerExit(slots.GetChild(1).gameObject);

            // Delete removes both the save and its image, leaves the other files, and renumbers
            // the list, so the older manual save becomes number 2.
            Click(slots.GetChild(1).Find("Delete").gameObject);
            Assert.False(File.Exists(ada));
            Assert.False(File.Exists(Path.Combine(dataPath, "Images", "save.json.png")));
            Assert.True(File.Exists(bob));
            Assert.Equal(2, slots.childCount);
            Assert.Equal("2. Bob " + older, Label(slots.GetChild(1), "Description"));

            // Clicking the autosave row loads it, and its file path becomes the save path.
            Click(slots.GetChild(0).gameObject);
            RunUntilScene("Main");
            Assert.Equal(auto, SaveSystem.savePath);
        }

        [Fact]
        public void VideoAndAudioSettingsAreSavedAndAppliedAtTheNextStart()
        {
            // No file: the engine's and the panel's own values, written as the first file.
            Click("Canvas/Main/MainMenu/Settings");
            // With no settings file, opening Settings writes one from the defaults: Shadows 3,
            // VSync on and music 0.45.
            Assert.Equal(3, Widget<TMP_Dropdown>(Video + "Shadows").value);
            Assert.True(Widget<Toggle>(Video + "VSync").isOn);
            Assert.Equal(0.45f, SettingsFile().music);

            Widget<TMP_Dropdown>(Video + "Shadows").value = 4;
            Widget<TMP_Dropdown>(Video + "Textures").value = 3;
            Widget<TMP_Dropdown>(Video + "AntiAliasing").value = 3;
            Click(Video + "Fog");
            Click(Video + "AmbientOcclusion");
            Click(Video + "VSync");
            Click(Video + "HideHelp");
            Widget<Slider>(Video + "Contrast").value = 5;
            Widget<Slider>(Video + "Brightness").value = -3;
            Click("Canvas/Main/Settings/Audio");
            Widget<Slider>("Canvas/Main/Settings/AudioPanel/Music").value = 0.1f;
            Widget<Slider>("Canvas/Main/Settings/AudioPanel/SFX").value = 0.9f;
            Widget<Slider>("Canvas/Main/Settings/AudioPanel/Ambient").value = 0f;

            // The file already holds every change without any save click.
            var file = SettingsFile();
            Assert.Equal((4, 3, 3), (file.shadowsQuality, file.texturesQuality, file.antyAliasing));
            Assert.Equal((false, false, false, true), (file.highQualityFog, file.ambientOcclusion, file.vSync, file.hideHelpButton));
            Assert.Equal((5f, -3f), (file.contrast, file.brightness));
            Assert.Equal((0.1f, 0.9f, 0f), (file.music, file.soundFX, file.ambient));

            Restart(dataPath);
            // After the restart, Shadows 4 gives All at VeryHigh, Textures 3 gives a texture limit
            // of 3, anti-aliasing 3 gives 8 samples and VSync off gives 0. Contrast 5 becomes 15,
            // brightness -3 becomes -0.3 exposure, and music 0.1 becomes -20 on the mixer, which
            // equals 20 × log10(0.1).
            Assert.Equal((ShadowQuality.All, ShadowResolution.VeryHigh), (QualitySettings.shadows, QualitySettings.shadowResolution));
            Assert.Equal((3, 8, 0), (QualitySettings.masterTextureLimit, QualitySettings.antiAliasing, QualitySettings.vSyncCount));
            Assert.False(HelpBoxManager.instance.IsActive);
            Camera.main.GetComponent<PostProcessVolume>().profile.TryGetSettings(out ColorGrading grading);
            Camera.main.GetComponent<PostProcessVolume>().profile.TryGetSettings(out AmbientOcclusion occlusion);
            Assert.Equal(15f, grading.contrast.value, 3);
            Assert.Equal(-0.3f, grading.postExposure.value, 3);
            Assert.False(occlusion.enabled.value);
            Assert.True(AudioSettings.instance.audioMixer.GetFloat("Music", out float music));
            Assert.Equal(-20f, music, 3);
            Assert.Equal(0.9f, AudioSettings.instance.sliderSfx.value);
            Click("Canvas/Main/MainMenu/Settings");
            Assert.False(Widget<Toggle>(Video + "Fog").isOn);

            // A new game's pause menu takes the same values without changing them, and hides the help button.
            Click("Canvas/Main/Settings/Back");
            Click("Canvas/Main/MainMenu/Play");
            StandIn.Run(0.6f);
            Click(Window + "Play");
            RunUntilScene("Main");
            StandIn.Run(5.5f);
            // Comparing the JSON of both files shows the new game changed no setting.
            Assert.Equal(JsonUtility.ToJson(file), JsonUtility.ToJson(SettingsFile()));
            Assert.NotNull(StandIn.Find("Canvas/PlayerGUI/Skills"));
            Assert.Null(StandIn.Find("Canvas/PlayerGUI/HelpControls"));
        }

        [Fact]
        public void LanguageFromTheListOrAFlagChangesEveryTextAndIsKept()
        {
            var play = Find("Canvas/Main/MainMenu/Play/Text").GetComponent<TMP_Text>();
            string Flag() => Widget<Image>("Canvas/Main/LanguageBox/SelectedLanguage/Flag").sprite.name;
            Click("Canvas/Main/MainMenu/Settings");
            // Index 1 of the language list is Polish. Every LangReader then shows its text for
            // that language, and the flag and the file follow.
            Widget<TMP_Dropdown>(Video + "Language").value = 1;

            Assert.Equal("pl", LanguageManager.lang);
            Assert.Equal("Nowa gra", play.text);
            Assert.Equal("Wstecz", Label("Canvas/Main/Settings/Back/Text"));
            foreach (var reader in UnityEngine.Object.FindObjectsOfType<LangReader>())
                Assert.Equal(LanguageManager.GetLangText(reader.id, reader.langType), reader.GetComponent<TMP_Text>().text);
            Assert.Equal("FlagPolish", Flag());
            Assert.Equal(SystemLanguage.Polish, SettingsFile().language);

            // After a restart Polish is still in use; clicking the English flag switches back and
            // rewrites the file.
            Restart(dataPath);
            play = Find("Canvas/Main/MainMenu/Play/Text").GetComponent<TMP_Text>();
            Assert.Equal(("Nowa gra", "FlagPolish"), (play.text, Flag()));
            Click("Canvas/Main/LanguageBox/Flags/English");
            Assert.Equal("en", LanguageManager.lang);
            Assert.Equal("New Game", play.text);
            Assert.Equal("FlagEnglish", Flag());
            Assert.Equal(SystemLanguage.English, SettingsFile().language);
        }

        /// <summary>
        /// Clicks a row's Key button and waits for the remap screen. With a null key it sends
        /// nothing and waits 5 seconds, after which the tests expect the screen gone and the old
        /// key kept.
        /// </summary>
        void Remap(string row, string key)
        {
            Click(Controls + row + "/Key");
            StandIn.Run(0.2f);
            Assert.NotNull(StandIn.Find("Canvas/RemapScreen"));
            if (key == null)
            {
                StandIn.Run(5f);
                return;
            }
            StandIn.PressKey(key);
            StandIn.Step();
            StandIn.ReleaseKey(key);
            StandIn.Step();
        }

        [Fact]
        public void ControlsAreRemappedResetSavedAndLoaded()
        {
            Click("Canvas/Main/MainMenu/Settings");
            Click("Canvas/Main/Settings/Controls");
            Assert.Equal("Left Shift", Label(Controls + "Run/Key/Text"));

            // Space was Skip's key: the mapper takes it from Skip.
            Remap("Run", "Space");
            // The screen closes once the key is taken. Space now fires Run and not Skip, and the
            // help window shows it too.
            Assert.Null(StandIn.Find("Canvas/RemapScreen"));
            Assert.Equal("Space", Label(Controls + "Run/Key/Text"));
            Assert.Equal("Space", Label("Canvas/Main/HelpControls/HelpWindow/Run/Key"));
            Assert.Equal("-", Label(Controls + "Skip/Key/Text"));
            StandIn.PressKey("Space");
            StandIn.Step();
            Player player = ReInput.players.GetPlayer(0);
            Assert.True(player.GetButton("Run"));
            Assert.False(player.GetButton("Skip"));
            StandIn.ReleaseKey("Space");

            Remap("Run", null);
            Assert.Null(StandIn.Find("Canvas/RemapScreen"));
            Assert.Equal("Space", Label(Controls + "Run/Key/Text"));

            // SaveMap stores the map with Run on Space. Interact is then moved to G, and LoadMap
            // brings back F from the saved map.
            Click(Controls + "SaveMap");
            Remap("Interact", "G");
            Assert.Equal("G", Label(Controls + "Interact/Key/Text"));
            Click(Controls + "LoadMap");
            Assert.Equal("F", Label(Controls + "Interact/Key/Text"));

            // Only the saved map survives the restart. Defaults puts Left Shift back on Run and
            // gives Space back to Skip.
            Restart(dataPath);
            Click("Canvas/Main/MainMenu/Settings");
            Click("Canvas/Main/Settings/Controls");
            Assert.Equal("Space", Label(Controls + "Run/Key/Text"));
            Click(Controls + "Defaults");
            Assert.Equal("Left Shift", Label(Controls + "Run/Key/Text"));
            Assert.Equal("Space", Label(Controls + "Skip/Key/Text"));
        }

        [Fact]
        public void WishlistAndLinkOpenTheirAddressAndExitQuits()
        {
            // Console output is captured while the two buttons are clicked, and the finally block
            // puts it back even if a click throws; the log must then hold one OpenURL line for
            // each button.
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                Click("Canvas/Main/Wishlist");
                Click("Canvas/Main/Link");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("OpenURL: https://example.com/wishlist", log.ToString());
            Assert.Contains("OpenURL: https://example.com/community", log.ToString());

            // Exit is clicked by text command and must set QuitRequested.
            Host.Program.Execute("click Canvas/Main/MainMenu/Exit");
            Assert.True(StandIn.QuitRequested);
        }
    }
}
