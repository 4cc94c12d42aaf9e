/*
 * Builds the pause menu and the player menu on the HUD canvas and registers the prefabs their
 * lists create. Each window builder makes its panels as children of a root object, attaches the
 * scripts to that root, fills their fields by name through Set, and binds widgets to the scripts'
 * methods through PanelButton, Dropdown, ToggleWidget and Widget. Panels are switched off only at
 * the end of a builder, after their children and fields exist. Some parts are found by name or
 * path: the player's Armor and Backpack children, the Sun, and Canvas/PlayerGUI/Minimap. Those
 * objects must exist before the builders run.
 */
using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prefabs of the pause menu's lists and of the journal's lists.</summary>
        static void MenuListPrefabs()
        {
            // Each save row's Delete button is bound to that row's own SaveSlot. SaveMenu and
            // LoadMenu both take this prefab.
            StandIn.RegisterPrefab("SaveSlot", () =>
            {
                var slot = UI("SaveSlot", null, typeof(Image));
                var save = Set(slot.AddComponent<SaveSlot>(), ("description", Text("Description", slot, "")));
                PanelButton("Delete", slot, save.DeleteSave);
                return slot;
            });
            // This is a finished quest's row in the journal: a name text plus two new empty
            // AudioClips for select and click.
            StandIn.RegisterPrefab("DoneQuestSlot", () =>
            {
                var slot = UI("DoneQuestSlot", null);
                Set(slot.AddComponent<DoneQuestSlot>(), ("questName", Text("Name", slot, "")), ("selectSound", new AudioClip()), ("clickSound", new AudioClip()));
                return slot;
            });
            // This is a subquest row with separate done and current icons, which JournalMenu
            // receives as subquestSlotPrefab.
            StandIn.RegisterPrefab("SubquestSlot", () =>
            {
                var slot = UI("SubquestSlot", null);
                Set(slot.AddComponent<SubquestMenuSlot>(), ("subquestName", Text("Name", slot, "")),
                    ("doneIcon", UI("Done", slot).AddComponent<Image>()), ("currentIcon", UI("Current", slot).AddComponent<Image>()));
                return slot;
            });
            // This is a quest item row with no game script, only an Icon with a RawImage and a
            // Name text.
            StandIn.RegisterPrefab("QuestItemSlot", () =>
            {
                var slot = UI("QuestItemSlot", null);
                UI("Icon", slot, typeof(RawImage));
                Text("Name", slot, "");
                return slot;
            });
            StandIn.RegisterPrefab("DialogueSlot", () =>
            {
                var slot = UI("DialogueSlot", null);
                Set(slot.AddComponent<DialogueSlot>(), ("topText", Text("Top", slot, "")), ("bottomText", Text("Bottom", slot, "")));
                return slot;
            });
            // The separator is only an Image. JournalMenu gets it as separatorPrefab for the
            // dialogue list.
            StandIn.RegisterPrefab("Separator", () => UI("Separator", null, typeof(Image)));
        }

        /// <summary>The pause menu and the player menu, on the HUD canvas.</summary>
        static void Menus(GameObject canvas, GameObject player)
        {
            // The pause menu and the player menu are built in this order, each as a separate child
            // of the same canvas.
            PauseWindow(canvas);
            PlayerMenuWindow(canvas, player);
        }

        /// <summary>
        /// Makes a button whose object name doubles as its label text, and adds call to its
        /// onClick. For example, "Back" is used on four panels, and each gets its own button bound
        /// to pause.Back.
        /// </summary>
        static GameObject PanelButton(string name, GameObject parent, UnityEngine.Events.UnityAction call)
        {
            var button = UI(name, parent, typeof(Image), typeof(Button));
            Text("Label", button, name);
            button.GetComponent<Button>().onClick.AddListener(call);
            return button;
        }

        /// <summary>
        /// Pause: its panels (main, save and load lists, settings with video, controls and audio,
        /// exit) and the scripts the panels call, on the always active root.
        /// </summary>
        static void PauseWindow(GameObject canvas)
        {
            // PauseMenu sits on PauseMenu, which stays active. Only PauseGUI, with all the panels,
            // is hidden at the end.
            var root = UI("PauseMenu", canvas);
            var pause = root.AddComponent<PauseMenu>();
            var gui = UI("PauseGUI", root);
            var main = UI("Main", gui);
            var save = UI("Save", gui);
            var load = UI("Load", gui);
            var settings = UI("Settings", gui);
            var exit = UI("Exit", gui);
            var video = UI("Video", settings);
            var controls = UI("Controls", settings);
            var audio = UI("Audio", settings);
            // PauseMenu gets the preview's Animator and AspectRatioFitter. LoadMenu gets the
            // RawImage of its Image child.
            var preview = UI("SavePreview", gui, typeof(Animator), typeof(AspectRatioFitter));
            Set(pause, ("pauseGUI", gui), ("mainMenu", main), ("saveMenu", save), ("loadMenu", load), ("settingsMenu", settings),
                ("exitMenu", exit), ("videoSettings", video), ("controlSettings", controls), ("audioSettings", audio),
                ("savePreviewAnimator", preview.GetComponent<Animator>()), ("aspectRatioFitter", preview.GetComponent<AspectRatioFitter>()));

            PanelButton("Resume", main, pause.Resume);
            PanelButton("Save", main, pause.Save);
            PanelButton("Load", main, pause.Load);
            PanelButton("Settings", main, pause.Settings);
            PanelButton("Exit", main, pause.Exit);
            var difficulty = UI("Difficulty", main);
            var dropdown = UI("Dropdown", difficulty).AddComponent<TMP_Dropdown>();
            // The options are added in this order, so index 0 is Peaceful and index 3 is Hard.
            dropdown.AddOptions(new List<string> { "Peaceful", "Easy", "Normal", "Hard" });
            var gameplay = Set(root.AddComponent<GameplayManager>(), ("difficultyLevelDropdown", dropdown));
            // The selected index is dropped. GameplayManager holds the same dropdown as
            // difficultyLevelDropdown, and SetDifficultyLevel is called with no argument.
            dropdown.onValueChanged.AddListener(_ => gameplay.SetDifficultyLevel());
            Set(difficulty.AddComponent<DifficultyLevelButton>(), ("DifficultyLevelDropdown", dropdown),
                ("arrowIcon", UI("Arrow", difficulty)), ("lockpadIcon", UI("Lockpad", difficulty)));

            // SaveMenu and LoadMenu both sit on the root and use the same SaveSlot prefab, each
            // with its own Slots parent.
            var saveMenu = Set(root.AddComponent<SaveMenu>(), ("slotParent", UI("Slots", save).transform), ("slotPrefab", StandIn.GetPrefab("SaveSlot")));
            PanelButton("NewSave", save, saveMenu.NewSave);
            PanelButton("Back", save, pause.Back);
            Set(root.AddComponent<LoadMenu>(), ("slotParent", UI("Slots", load).transform), ("slotPrefab", StandIn.GetPrefab("SaveSlot")),
                ("imagePreview", UI("Image", preview).AddComponent<RawImage>()));
            PanelButton("Back", load, pause.Back);
            PanelButton("ExitToMenu", exit, pause.ExitToMenu);
            PanelButton("Back", exit, pause.Back);

            PanelButton("VideoMenu", settings, pause.VideoMenu);
            PanelButton("ControlMenu", settings, pause.ControlMenu);
            PanelButton("AudioMenu", settings, pause.AudioMenu);
            PanelButton("Back", settings, pause.Back);
            // The three settings builders get the root so their scripts are attached there,
            // outside the panels that start hidden.
            Video(root, video);
            Controls(root, controls);
            Audio(root, audio);
            // PauseGUI is hidden last, after every panel and widget under it has been wired.
            gui.SetActive(false);
        }

        /// <summary>
        /// Creates a child object and returns the added component T rather than the GameObject.
        /// </summary>
        static T Widget<T>(string name, GameObject parent) where T : Component => UI(name, parent).AddComponent<T>();

        /// <summary>
        /// The options are appended as given, so Resolution and Language start with empty lists
        /// here. The listener drops the new index and calls call with no argument.
        /// </summary>
        static TMP_Dropdown Dropdown(string name, GameObject parent, UnityEngine.Events.UnityAction call, params string[] options)
        {
            var dropdown = Widget<TMP_Dropdown>(name, parent);
            dropdown.AddOptions(new List<string>(options));
            dropdown.onValueChanged.AddListener(_ => call());
            return dropdown;
        }

        /// <summary>
        /// The new bool is dropped the same way, and call runs on every change.
        /// </summary>
        static Toggle ToggleWidget(string name, GameObject parent, UnityEngine.Events.UnityAction call)
        {
            var toggle = Widget<Toggle>(name, parent);
            toggle.onValueChanged.AddListener(_ => call());
            return toggle;
        }

        /// <summary>The video settings; the script sits on the root so that it wakes with the scene.</summary>
        static void Video(GameObject root, GameObject panel)
        {
            // VideoSettings is added before Set because its methods are passed as callbacks while
            // the widgets for its own fields are being made.
            var video = root.AddComponent<VideoSettings>();
            // The shadow dropdown has five options and textures and anti-aliasing have four each.
            // The directional light is whatever StandIn.Find returns for "Sun", so a Sun object
            // with a Light must exist.
            Set(video, ("resolution", Dropdown("Resolution", panel, video.SetResolution)), ("fullScreen", ToggleWidget("FullScreen", panel, video.SetFullScreen)),
                ("shadows", Dropdown("Shadows", panel, video.SetShadows, "Off", "Low", "Medium", "High", "Very High")),
                ("softShadows", ToggleWidget("SoftShadows", panel, video.SetSoftShadows)), ("highQualityFog", ToggleWidget("HighQualityFog", panel, video.SetFogQuality)),
                ("helpButton", ToggleWidget("HelpButton", panel, video.SetHelpButton)),
                ("textures", Dropdown("Textures", panel, video.SetTexturesQuality, "Full", "Half", "Quarter", "Eighth")),
                ("ambientOccluson", ToggleWidget("AmbientOcclusion", panel, video.SetAmbientOcclusion)),
                ("antyAliasing", Dropdown("AntiAliasing", panel, video.SetAntyaliasing, "Off", "2x", "4x", "8x")),
                ("language", Dropdown("Language", panel, video.SetLanguage)), ("vSync", ToggleWidget("VSync", panel, video.SetVsync)),
                ("contrast", MenuSlider("Contrast", panel, -10, 10, 0, _ => video.SetContrast())),
                ("brightness", MenuSlider("Brightness", panel, -10, 10, 0, _ => video.SetBrightness())), ("directionalLight", StandIn.Find("Sun").GetComponent<Light>()));
        }

        /// <summary>The controls panel: a remap button for each action, and reset, save and load.</summary>
        static void Controls(GameObject root, GameObject panel)
        {
            // RemapScreen is hidden after RemapManager has it and its Counter text.
            var remapScreen = UI("RemapScreen", panel);
            var remap = Set(root.AddComponent<RemapManager>(), ("remapScreen", remapScreen), ("counter", Text("Counter", remapScreen, "")));
            remapScreen.SetActive(false);
            // Ten rows are made, each named after its action. Each ButtonRemap gets that same name
            // as buttonName, with Rewired's keyboard controller type and a positive axis range.
            foreach (var action in new[] { "Horizontal", "Vertical", "Run", "AlwaysRun", "Skip", "FightMode", "CameraLeft", "CameraRight", "Interact", "Build" })
            {
                var row = UI(action, panel, typeof(Image));
                Set(row.AddComponent<ButtonRemap>(), ("buttonText", Text("Key", row, "")), ("buttonName", action),
                    ("controllerType", ControllerType.Keyboard), ("axisRange", AxisRange.Positive));
            }
            // Default, SaveMap and LoadMap are bound to RemapManager on the root.
            PanelButton("Default", panel, remap.LoadDefaultMap);
            PanelButton("SaveMap", panel, remap.SaveMap);
            PanelButton("LoadMap", panel, remap.LoadMap);
        }

        /// <summary>The audio sliders; AudioSettings sits on the root, active when the scene starts.</summary>
        static void Audio(GameObject root, GameObject panel)
        {
            var audio = root.AddComponent<AudioSettings>();
            var music = Widget<Slider>("Music", panel);
            var sfx = Widget<Slider>("SFX", panel);
            var ambient = Widget<Slider>("Ambient", panel);
            // A new AudioMixer is handed to AudioSettings.
            Set(audio, ("audioMixer", new AudioMixer()), ("sliderMusic", music), ("sliderSfx", sfx), ("ambientSlider", ambient));
            // Unlike the helper widgets, these listeners pass the slider's float straight to the
            // setter.
            music.onValueChanged.AddListener(audio.SetMusic);
            sfx.onValueChanged.AddListener(audio.SetSfx);
            ambient.onValueChanged.AddListener(audio.SetAmbient);
        }

        /// <summary>
        /// The player menu: its main window with the character (armor, backpack, item info), journal
        /// and map windows; the scripts sit on the always active root.
        /// </summary>
        static void PlayerMenuWindow(GameObject canvas, GameObject player)
        {
            // The window builders run before any deactivation, because they add children under the
            // windows and look up objects by name. MainWindow is hidden last.
            var root = UI("PlayerMenu", canvas);
            var main = UI("MainWindow", root);
            var character = UI("Character", main);
            var journal = UI("Journal", main);
            var map = UI("Map", main);
            Set(root.AddComponent<PlayerMenu>(), ("mainWindow", main), ("characterWindow", character), ("journalWindow", journal), ("mapWindow", map));
            Character(root, character, player);
            Journal(root, journal);
            MapWindow(root, map);
            character.SetActive(false);
            journal.SetActive(false);
            map.SetActive(false);
            main.SetActive(false);
        }

        /// <summary>An inventory window with its slots; its CustomInventory (or ChestInventory) sits on owner.</summary>
        static CustomInventory Container<T>(GameObject owner, GameObject window, string name, int count, bool chest = false) where T : Slot
        {
            // The slot container is made under window while the inventory script goes on owner.
            // For the chest, owner and window are the same object.
            var container = UI(name, window);
            var slots = UI("Slots", container);
            for (int i = 0; i < count; i++) SlotUI<T>("Slot" + (i + 1), slots);
            // ChestInventory is a CustomInventory, which lets both branches share one type and be
            // returned as it.
            var inventory = chest ? owner.AddComponent<ChestInventory>() : owner.AddComponent<CustomInventory>();
            return Set(inventory, ("containerUI", container), ("slotsParent", slots.transform));
        }

        static void Character(GameObject root, GameObject window, GameObject player)
        {
            // The player needs an Armor child carrying PlayerArmor, and its CustomInventory is
            // added there. The same holds for the Backpack child and PlayerBackpackExtensions
            // below.
            var armorOwner = player.transform.Find("Armor").gameObject;
            // Armor gets four slots of ArmorSlot, and the backpack gets two of BackpackSlot.
            var armor = Container<ArmorSlot>(armorOwner, window, "Armor", 4);
            Set(armorOwner.GetComponent<PlayerArmor>(), ("armorInventory", armor), ("defenseText", Text("Defense", window, "")));
            var backpackOwner = player.transform.Find("Backpack").gameObject;
            var backpack = Container<BackpackSlot>(backpackOwner, window, "Backpack", 2);
            Set(backpackOwner.GetComponent<PlayerBackpackExtensions>(), ("backpackInventory", backpack));

            var characterUI = UI("CharacterView", window);
            var info = UI("Info", window, typeof(Animator));
            // Part makes each info section as a child of Info. CharacterMenu gets each section
            // together with its texts.
            GameObject Part(string name) => UI(name, info);
            var food = Part("Food");
            var seed = Part("Seed");
            var armorInfo = Part("Armor");
            var weapon = Part("Weapon");
            var normal = Part("Normal");
            // The character camera and light are new children of the player. They are disabled
            // only after CharacterMenu holds their components.
            var camera = Go("CharacterCamera", player, typeof(Camera));
            var light = Go("CharacterLight", player, typeof(Light));
            Set(root.AddComponent<CharacterMenu>(), ("armorInventory", armor), ("backpackInventory", backpack), ("mainWindow", window),
                ("characterUI", characterUI), ("playerCamera", camera.GetComponent<Camera>()), ("characterLight", light.GetComponent<Light>()),
                ("infoUI", info), ("icon", UI("Icon", info).AddComponent<RawImage>()), ("itemName", Text("Name", info, "")),
                ("foodInfo", food), ("foodText", Text("Food", food, "")), ("healthText", Text("Health", food, "")),
                ("seedInfo", seed), ("timeText", Text("Time", seed, "")), ("armorInfo", armorInfo), ("defenseText", Text("Defense", armorInfo, "")),
                ("weaponInfo", weapon), ("attackText", Text("Attack", weapon, "")), ("conditionText", Text("Condition", weapon, "")),
                ("normalInfo", normal), ("normalText", Text("Text", normal, "")));
            camera.GetComponent<Camera>().enabled = false;
            light.GetComponent<Light>().enabled = false;
            // Both containers are hidden after PlayerArmor, PlayerBackpackExtensions and
            // CharacterMenu all have them.
            armor.containerUI.SetActive(false);
            backpack.containerUI.SetActive(false);
        }

        static void Journal(GameObject root, GameObject window)
        {
            var main = UI("Quests", window);
            var dialogues = UI("Dialogues", window);
            var current = UI("CurrentQuest", main);
            // CurrentQuestSlot gets its Name text and two new empty AudioClips.
            Set(current.AddComponent<CurrentQuestSlot>(), ("questName", Text("Name", current, "")), ("selectSound", new AudioClip()), ("clickSound", new AudioClip()));
            var journal = root.AddComponent<JournalMenu>();
            var dialogueButton = UI("DialoguesButton", main, typeof(DialogueQuestButton));
            // JournalMenu gets a parent and a registered prefab for each list: done quests,
            // subquests, items, dialogues and separators. Those prefabs come from MenuListPrefabs.
            Set(journal, ("currentQuest", current), ("mainWindow", main), ("dialoguesWindow", dialogues),
                ("DoneQuestsParent", UI("DoneQuests", main).transform), ("doneSlotPrefab", StandIn.GetPrefab("DoneQuestSlot")),
                ("selectedQuestName", Text("SelectedQuest", main, "")), ("subquestParent", UI("Subquests", main).transform),
                ("subquestSlotPrefab", StandIn.GetPrefab("SubquestSlot")), ("itemsParent", UI("Items", main).transform),
                ("itemSlotPrefab", StandIn.GetPrefab("QuestItemSlot")), ("dialogueParent", UI("List", dialogues).transform),
                ("dialogueSlotPrefab", StandIn.GetPrefab("DialogueSlot")), ("separatorPrefab", StandIn.GetPrefab("Separator")),
                ("dialogueButton", dialogueButton));
            // Close on the dialogues window calls CloseDialogues. The window is then hidden, so
            // the journal's Quests view shows first.
            PanelButton("Close", dialogues, journal.CloseDialogues);
            dialogues.SetActive(false);
        }

        /// <summary>The map: its scale references, the player, target and extra markers, and the zoom.</summary>
        static void MapWindow(GameObject root, GameObject window)
        {
            var content = UI("Content", window, typeof(RawImage), typeof(Button));
            // The map lies in the middle of the screen.
            content.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            var markers = UI("Markers", content);
            // MapPoint places a child at x, y in its parent's local space.
            GameObject MapPoint(string name, GameObject parent, float x, float y)
            {
                var point = UI(name, parent);
                point.transform.localPosition = new Vector3(x, y, 0);
                return point;
            }
            var extra = MapPoint("ExtraMarker", markers, 0, 0);
            extra.AddComponent<RawImage>();
            extra.AddComponent<ExtraMapMarker>();
            // Map gets two reference pairs: map points at -400 and 400 on both axes, and world
            // points at -100 and 100 on X and Z. Across the pairs, 800 map units span 200 world
            // units on each axis.
            Set(root.AddComponent<Map>(), ("undiscoveredSign", Art("Undiscovered")), ("map1", MapPoint("Map1", content, -400, -400).transform),
                ("map2", MapPoint("Map2", content, 400, 400).transform), ("world1", At(Go("World1", null), -100, 0, -100).transform),
                ("world2", At(Go("World2", null), 100, 0, 100).transform), ("worldCenter", Go("WorldCenter", null).transform),
                ("playerMarker", UI("PlayerMarker", markers)), ("targetMarker", UI("TargetMarker", markers)),
                ("markersParent", markers.transform), ("miniMap", StandIn.Find("Canvas/PlayerGUI/Minimap")));
            var zoom = Set(root.AddComponent<MapZoom>(), ("mapContent", content.transform), ("extraMarker", extra));
            // Clicking the map content calls PlaceExtraMarker on MapZoom. MapZoom holds the
            // content and the hidden extra marker.
            content.GetComponent<Button>().onClick.AddListener(zoom.PlaceExtraMarker);
            extra.SetActive(false);
            // MapMenu gets a new empty AudioClip for teleport and the window's Top text.
            Set(root.AddComponent<MapMenu>(), ("teleportSound", new AudioClip()), ("topMapText", Text("Top", window, "")));
        }
    }
}
