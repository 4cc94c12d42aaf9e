/*
 * Builds the main menu scene in code. It creates the camera, light, platform, two audio sources
 * and three manager objects, then a canvas that carries every menu component. The builder methods
 * create the panels, windows and widgets, and Set is given field names and values that link the
 * components to those objects. All UI objects come from UI, which puts a RectTransform first and
 * parents without keeping world position; Text, LangText, MenuButton, MenuToggle, MenuSlider and
 * MenuDropdown build on it. MenuActions drives both the controls panel and the help window, so
 * both list the same rows in the same order, and MenuPrefabs registers the load slot under the
 * name Menu later asks for.
 */
using System;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The keyboard fields of the controls panel: row name, action, axis range.</summary>
        static readonly (string row, string action, AxisRange range)[] MenuActions =
        {
            ("MoveForward", "Vertical", AxisRange.Positive), ("MoveBack", "Vertical", AxisRange.Negative),
            ("MoveLeft", "Horizontal", AxisRange.Negative), ("MoveRight", "Horizontal", AxisRange.Positive),
            ("Run", "Run", AxisRange.Positive), ("AlwaysRun", "AlwaysRun", AxisRange.Positive),
            ("Skip", "Skip", AxisRange.Positive), ("FightMode", "FightMode", AxisRange.Positive),
            ("CameraLeft", "CameraLeft", AxisRange.Positive), ("CameraRight", "CameraRight", AxisRange.Positive),
            ("Interact", "Interact", AxisRange.Positive), ("Build", "Build", AxisRange.Positive),
            ("Slot1", "Slot1", AxisRange.Positive), ("Slot2", "Slot2", AxisRange.Positive), ("Slot3", "Slot3", AxisRange.Positive),
            ("Slot4", "Slot4", AxisRange.Positive), ("Slot5", "Slot5", AxisRange.Positive), ("Slot6", "Slot6", AxisRange.Positive),
            ("Slot7", "Slot7", AxisRange.Positive), ("Slot8", "Slot8", AxisRange.Positive), ("Slot9", "Slot9", AxisRange.Positive),
        };

        /// <summary>Menu: the turning camera and the platform, the menu's managers and its canvas.</summary>
        static void Menu()
        {
            // The MainCamera tag lets Camera.main find this camera.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(PostProcessVolume), typeof(RotateCam)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 2, -10);
            var light = new GameObject("Directional Light").AddComponent<Light>();
            // This light is also handed to VideoSettings as directionalLight, so the shadow
            // widgets in VideoPanel work on this same object.
            light.shadows = LightShadows.Soft;
            var platform = new GameObject("Platform").AddComponent<MeshRenderer>();
            platform.material = new Material { name = "Platform" };
            // One UI sound source is shared by the language box, each difficulty tile and both
            // lockpads; the music source goes only to MenuManager.
            var sound = new GameObject("UISound").AddComponent<AudioSource>();
            var music = new GameObject("Music").AddComponent<AudioSource>();
            // The managers are created by type alone and no reference is kept, so nothing in this
            // scene sets their fields.
            new GameObject("GameLoaderManager", typeof(GameLoaderManager));
            new GameObject("ControlMapsManager", typeof(ControlMapsManager));
            new GameObject("HelpBoxManager", typeof(HelpBoxManager));

            // The canvas has no parent and becomes the root that every later panel hangs under.
            var canvas = UI("Canvas", null, typeof(CanvasScaler), typeof(RatioChanger));
            // The menu components are added before any button exists, because MenuButton and the
            // widget builders bind these instances' methods as click and change listeners.
            var menu = canvas.AddComponent<MenuManager>();
            var newGame = canvas.AddComponent<MenuNewGame>();
            var video = canvas.AddComponent<VideoSettings>();
            var audio = canvas.AddComponent<AudioSettings>();
            // The remap screen starts inactive, and its counter text starts empty.
            var remapScreen = UI("RemapScreen", canvas);
            var remap = Set(canvas.AddComponent<RemapManager>(), ("remapScreen", Inactive(remapScreen)),
                ("counter", Text("Counter", remapScreen, "")));

            // Ids 1 to 4 are LangReader text ids, so each main menu label is replaced by its
            // translated text.
            var main = UI("Main", canvas);
            var mainMenu = UI("MainMenu", main);
            MenuButton("Play", mainMenu, 1, "New Game", newGame.ShowCharacterMenu);
            MenuButton("Load", mainMenu, 2, "Load Game", menu.Load);
            MenuButton("Settings", mainMenu, 3, "Settings", menu.Settings);
            MenuButton("Exit", mainMenu, 4, "Exit", menu.ExitGame);

            // Load menu starts hidden; its Slots transform becomes slotParent and Preview's three
            // components are read back when MenuManager is wired.
            var loadMenu = Inactive(UI("LoadMenu", main));
            var slots = UI("Slots", loadMenu);
            MenuButton("Back", loadMenu, 5, "Back", menu.Back);
            var preview = UI("Preview", loadMenu, typeof(RawImage), typeof(Animator), typeof(AspectRatioFitter));

            // The settings buttons' ids are text keys, not positions: Controls uses 8 and Audio 7,
            // although Controls comes first.
            var settings = Inactive(UI("Settings", main));
            MenuButton("Video", settings, 6, "Video", menu.VideoMenu);
            MenuButton("Controls", settings, 8, "Controls", menu.ControlMenu);
            MenuButton("Audio", settings, 7, "Audio", menu.AudioMenu);
            MenuButton("Back", settings, 5, "Back", menu.Back);
            // Only the video panel stays active, so it is the one showing when settings first
            // opens; the controls and audio panels start inactive.
            var videoPanel = VideoPanel(settings, video, light);
            var controlsPanel = Inactive(ControlsPanel(settings, remap));
            var audioPanel = Inactive(AudioPanel(settings, audio));

            // Both boxes are built before newGame is wired, because unactiveAll needs the main
            // menu and the language box, and playerNameText is found as the window's direct child
            // named Name.
            var languageBox = LanguageBox(main, video, sound);
            var characterWindow = CharacterWindow(main, newGame, platform, sound);
            Set(newGame, ("playerNameText", characterWindow.transform.Find("Name").GetComponent<TMP_InputField>()),
                ("fadeEffect", Inactive(UI("Fade", canvas, typeof(Image)))), ("characterWindow", characterWindow),
                ("unactiveAll", new[] { mainMenu, languageBox }));

            // Links and the help window are added to main after the character window, so they come
            // later among main's children.
            Links(main);
            // The button needs the player: the menu shows the window only.
            HelpControls(main, false);

            // The prologue starts active; its Close button uses id 0, so the label is plain text,
            // and the lambda captures the prologue object to hide it.
            var prologue = UI("Prologue", canvas);
            Text("Text", prologue, "Prologue");
            MenuButton("Close", prologue, 0, "Close", () => prologue.SetActive(false));

            // The loading screen has its own inactive fade image, separate from the one given to
            // MenuNewGame.
            var loading = Inactive(UI("Loading", canvas));
            Set(canvas.AddComponent<MenuLoad>(), ("progressBar", UI("ProgressBar", loading).AddComponent<Image>()),
                ("progressText", Text("Progress", loading, "0%")), ("fadeEffect", Inactive(UI("Fade", loading, typeof(Image)))));

            // MenuManager is wired last because it needs every panel built above, the load slot
            // prefab and a 2×2 cursor texture.
            Set(menu, ("mainUI", main), ("loadingUI", loading), ("settingsMenu", settings), ("videoSettings", videoPanel),
                ("controlSettings", controlsPanel), ("audioSettings", audioPanel), ("mainMenu", mainMenu), ("loadMenu", loadMenu),
                ("languageBox", languageBox), ("imagePreview", preview.GetComponent<RawImage>()),
                ("savePreviewAnimator", preview.GetComponent<Animator>()), ("aspectRatioFitter", preview.GetComponent<AspectRatioFitter>()),
                ("musicSource", music), ("slotParent", slots.transform), ("slotPrefab", StandIn.GetPrefab("LoadSlot")),
                ("prologue_window", prologue), ("menuCursor", new Texture2D(2, 2) { name = "MenuCursor" }));
        }

        /// <summary>The video settings: each widget calls its VideoSettings setter.</summary>
        static GameObject VideoPanel(GameObject settings, VideoSettings video, Light light)
        {
            // Each dropdown and toggle listener drops the new value, so the setters are called
            // with no argument; FullScreen has two listeners, called in order SetFullScreen then
            // SetRatio.
            var panel = UI("VideoPanel", settings);
            // Resolution and Language get no options here, while the other three dropdowns get
            // fixed labels; contrast and brightness run from -10 to 10 and start at 0.
            Set(video, ("resolution", MenuDropdown("Resolution", panel, video.SetResolution)),
                ("fullScreen", MenuToggle("FullScreen", panel, true, video.SetFullScreen, video.SetRatio)),
                ("shadows", MenuDropdown("Shadows", panel, video.SetShadows, "Off", "Low", "Medium", "High", "Very High")),
                ("softShadows", MenuToggle("SoftShadows", panel, true, video.SetSoftShadows)),
                ("highQualityFog", MenuToggle("Fog", panel, true, video.SetFogQuality)),
                ("helpButton", MenuToggle("HideHelp", panel, false, video.SetHelpButton)),
                ("textures", MenuDropdown("Textures", panel, video.SetTexturesQuality, "Full", "Half", "Quarter", "Eighth")),
                ("ambientOccluson", MenuToggle("AmbientOcclusion", panel, true, video.SetAmbientOcclusion)),
                ("antyAliasing", MenuDropdown("AntiAliasing", panel, video.SetAntyaliasing, "Off", "2x", "4x", "8x")),
                ("language", MenuDropdown("Language", panel, video.SetLanguage)),
                ("vSync", MenuToggle("VSync", panel, true, video.SetVsync)),
                ("contrast", MenuSlider("Contrast", panel, -10, 10, 0, _ => video.SetContrast())),
                ("brightness", MenuSlider("Brightness", panel, -10, 10, 0, _ => video.SetBrightness())),
                ("directionalLight", light));
            return panel;
        }

        /// <summary>The volume sliders, with the settings file's defaults.</summary>
        static GameObject AudioPanel(GameObject settings, AudioSettings audio)
        {
            // Each slider runs from 0 to 1 and, unlike the video widgets, passes its value on to
            // the setter; for example, music starts at 0.45.
            var panel = UI("AudioPanel", settings);
            Set(audio, ("audioMixer", new AudioMixer { name = "Mixer" }),
                ("sliderMusic", MenuSlider("Music", panel, 0, 1, 0.45f, audio.SetMusic)),
                ("sliderSfx", MenuSlider("SFX", panel, 0, 1, 0.62f, audio.SetSfx)),
                ("ambientSlider", MenuSlider("Ambient", panel, 0, 1, 0.2f, audio.SetAmbient)));
            return panel;
        }

        /// <summary>The controls: a ButtonRemap for each keyboard field, and the map buttons.</summary>
        static GameObject ControlsPanel(GameObject settings, RemapManager remap)
        {
            var panel = UI("ControlsPanel", settings);
            // One row for each of the 21 entries in MenuActions.
            foreach (var (row, action, range) in MenuActions)
            {
                var line = UI(row, panel);
                Text("Label", line, row);
                var key = UI("Key", line, typeof(Image));
                // buttonName is the action, not the row: MoveForward and MoveBack both use
                // Vertical and differ only in axisRange, Positive or Negative.
                Set(key.AddComponent<ButtonRemap>(), ("buttonText", Text("Text", key, "")), ("buttonName", action),
                    ("controllerType", ControllerType.Keyboard), ("axisRange", range));
            }
            // Id 0 gives these map buttons plain text labels with no LangReader.
            MenuButton("Defaults", panel, 0, "Default", remap.LoadDefaultMap);
            MenuButton("SaveMap", panel, 0, "Save", remap.SaveMap);
            MenuButton("LoadMap", panel, 0, "Load", remap.LoadMap);
            return panel;
        }

        /// <summary>The store's wishlist button, shown on its platform only, and a web link.</summary>
        static void Links(GameObject main)
        {
            // ShowForPlatform gets a single platform value, so the wishlist button is meant for
            // that platform only, while the link beside it has no such component.
            var wishlist = UI("Wishlist", main, typeof(Image), typeof(WishlistButton), typeof(ShowForPlatform));
            Set(wishlist.GetComponent<WishlistButton>(), ("url", "https://example.com/wishlist"));
            Set(wishlist.GetComponent<ShowForPlatform>(), ("gamePlatform", GamePlatform.STEAM));
            Text("Label", wishlist, "Wishlist");
            var link = UI("Link", main);
            // The link button gets its own Label text to show, besides its url.
            Set(link.AddComponent<LinkButton>(), ("url", "https://example.com/community"), ("text", Text("Label", link, "Community")));
        }

        /// <summary>The help-controls window, which reads the key of each field, and on the HUD its button.</summary>
        static void HelpControls(GameObject main, bool withButton = true)
        {
            // The window lists the same rows as the controls panel, but with ReadButtonKey, which
            // is given the same action and range fields.
            var help = UI("HelpControls", main);
            var window = UI("HelpWindow", help, typeof(Animator));
            foreach (var (row, action, range) in MenuActions)
            {
                var line = UI(row, window);
                Text("Label", line, row);
                Set(line.AddComponent<ReadButtonKey>(), ("buttonText", Text("Key", line, "")), ("buttonName", action),
                    ("controllerType", ControllerType.Keyboard), ("axisRange", range));
            }
            // Menu passes false, so the scene gets the window with no button; callers that keep
            // the default true also get the button and its animators.
            if (!withButton) return;
            var button = UI("HelpButton", help, typeof(Animator));
            // The button's icons and lights are empty child objects, and its Animator comes from
            // the button while the window's Animator comes from the window.
            Set(button.AddComponent<HelpControlsButton>(), ("parent", help), ("showIcon", UI("Show", button)),
                ("showSelectedIcon", UI("ShowSelected", button)), ("closeIcon", UI("Close", button)),
                ("lightNormal", UI("Light", button)), ("lightSelected", UI("LightSelected", button)),
                ("buttonAnimator", button.GetComponent<Animator>()), ("windowAnimator", window.GetComponent<Animator>()),
                ("clickSound", new AudioClip { name = "Click" }));
        }

        /// <summary>The language box: the current flag, and a flag button for each language.</summary>
        static GameObject LanguageBox(GameObject main, VideoSettings video, AudioSource sound)
        {
            var box = UI("LanguageBox", main);
            // Id 9 is the label's text id; Language is the default text.
            LangText("Label", box, 9, "Language");
            var selected = UI("SelectedLanguage", box, typeof(Animator));
            var flag = UI("Flag", selected).AddComponent<Image>();
            var flagsParent = UI("Flags", box);
            // One flag for each entry of LangCodeManager.Languages, in the same order.
            var flags = new SelectedLanguageButton.CountryFlag[LangCodeManager.Languages.Length];
            for (int i = 0; i < flags.Length; i++)
            {
                // The language is copied into a local declared inside the loop, so each click
                // lambda captures its own value instead of a shared loop variable.
                SystemLanguage language = LangCodeManager.Languages[i].systemLanguage;
                flags[i] = new SelectedLanguageButton.CountryFlag { systemLanguage = language, flagIcon = new Sprite { name = "Flag" + language } };
                var button = UI(language.ToString(), flagsParent, typeof(Image), typeof(Button));
                button.GetComponent<Image>().sprite = flags[i].flagIcon;
                button.GetComponent<Button>().onClick.AddListener(() => video.SetLanguageButton(language));
            }
            // The selected flag starts as the first language's icon, so Languages needs at least
            // one entry, or flags[0] throws.
            flag.sprite = flags[0].flagIcon;
            Set(selected.AddComponent<SelectedLanguageButton>(), ("flags", flags), ("flagImage", flag), ("audioSource", sound));
            return box;
        }

        /// <summary>The new game's character window: name, difficulty tiles, description and lock.</summary>
        static GameObject CharacterWindow(GameObject main, MenuNewGame newGame, MeshRenderer platform, AudioSource sound)
        {
            // The window starts hidden; MenuNewGame gets it as characterWindow to show it.
            var window = Inactive(UI("CharacterWindow", main));
            var level = window.AddComponent<MenuDifficultyLevel>();
            // The Name child must keep that name and stay a direct child, because Menu looks it up
            // with transform.Find.
            UI("Name", window, typeof(TMP_InputField));
            var tiles = UI("Difficulties", window);
            var descriptions = UI("Description", window);
            var description = descriptions.AddComponent<MenuDifficultyDescription>();
            // One tile for each DifficultyLevel value, in the order Enum.GetValues returns.
            foreach (DifficultyLevel difficulty in Enum.GetValues(typeof(DifficultyLevel)))
            {
                string name = difficulty.ToString();
                var tile = UI(name, tiles, typeof(Image));
                var hint = Inactive(UI("Hint", tile));
                // The hint's text id is 97 plus the enum's number, so a value of 0 reads id 97 and
                // a value of 2 reads id 99.
                Set(tile.AddComponent<MenuDifficultyButton>(), ("difficultyLevel", difficulty), ("border", tile.GetComponent<Image>()),
                    ("icon", UI("Icon", tile).AddComponent<Image>()), ("hint", hint),
                    ("hintText", LangText("Text", hint, 97 + (int)difficulty, name)), ("audioSource", sound));
                // The description field is named by the lower-case enum name, so a value named
                // Easy fills the field easy with a child text of the same name.
                Set(description, (name.ToLowerInvariant(), Text(name, descriptions, "").gameObject));
            }
            var lockpad = UI("Lock", window);
            // The two lockpads differ only in their locked flag: Open is built with false and
            // Closed with true.
            Set(level, ("difficultyBarText", Text("DifficultyBar", window, "")), ("platformRenderer", platform), ("intensity", 2f),
                ("lockpad_open", Lockpad("Open", lockpad, false, sound)), ("lockpad_close", Lockpad("Closed", lockpad, true, sound)));
            MenuButton("Play", window, 1, "New Game", newGame.PlayButton);
            MenuButton("Back", window, 5, "Back", newGame.BackCharacterMenu);
            return window;
        }

        /// <summary>A lockpad icon: a click sets the lock opposite to the state this icon shows.</summary>
        static GameObject Lockpad(string name, GameObject parent, bool locked, AudioSource sound)
        {
            // The glow child starts inactive.
            var pad = UI(name, parent, typeof(Image));
            Set(pad.AddComponent<MenuLockpadButton>(), ("locked", locked), ("glowIcon", Inactive(UI("Glow", pad))), ("audioSource", sound));
            return pad;
        }

        /// <summary>The prefabs the menu scenes instantiate.</summary>
        static void MenuPrefabs()
        {
            // Each call builds a new slot, whose Delete button binds to that slot's own
            // LoadSlotMenu, and the name matches the one Menu passes to GetPrefab.
            StandIn.RegisterPrefab("LoadSlot", () =>
            {
                // The slot has no parent; whoever instantiates it places it.
                var slot = UI("LoadSlot", null, typeof(Image));
                var load = slot.AddComponent<LoadSlotMenu>();
                Set(load, ("description", Text("Description", slot, "")));
                MenuButton("Delete", slot, 0, "X", load.DeleteSave);
                return slot;
            });
        }

        /// <summary>A button whose click calls the given methods; its label is a LangReader text when id is not 0.</summary>
        static GameObject MenuButton(string name, GameObject parent, int id, string label, UnityAction onClick)
        {
            var button = UI(name, parent, typeof(Image), typeof(Button));
            // With id 0 the label stays plain text; any other id adds a LangReader that reads the
            // menu text with that id.
            if (id != 0) LangText("Text", button, id, label);
            else Text("Text", button, label);
            button.GetComponent<Button>().onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Adds LangReader to a text object with LangType.Menu, the id, and the given text as its
        /// default, which is also the text shown at first.
        /// </summary>
        static TextMeshProUGUI LangText(string name, GameObject parent, int id, string text)
        {
            var t = Text(name, parent, text);
            Set(t.gameObject.AddComponent<LangReader>(), ("langType", LangType.Menu), ("id", id), ("textDefault", text));
            return t;
        }

        /// <summary>
        /// Builds a labelled toggle; the initial state goes into its m_IsOn field, and the
        /// listeners are added afterwards, so setting it calls none of them.
        /// </summary>
        static Toggle MenuToggle(string name, GameObject parent, bool isOn, params UnityAction[] onChange)
        {
            var toggle = UI(name, parent).AddComponent<Toggle>();
            Text("Label", toggle.gameObject, name);
            Set(toggle, ("m_IsOn", isOn));
            // Each listener ignores the new bool and calls its action, in the order the actions
            // were given.
            foreach (var call in onChange) toggle.onValueChanged.AddListener(_ => call());
            return toggle;
        }

        /// <summary>
        /// Builds a labelled slider; its range and start value are written into fields before the
        /// listener is added, and the listener then gets each new value.
        /// </summary>
        static Slider MenuSlider(string name, GameObject parent, float min, float max, float value, UnityAction<float> onChange)
        {
            var slider = UI(name, parent).AddComponent<Slider>();
            Text("Label", slider.gameObject, name);
            Set(slider, ("m_MinValue", min), ("m_MaxValue", max), ("m_Value", value));
            slider.onValueChanged.AddListener(onChange);
            return slider;
        }

        /// <summary>
        /// Builds a labelled dropdown; with no options given, its list gets nothing added, and the
        /// listener discards the index.
        /// </summary>
        static TMP_Dropdown MenuDropdown(string name, GameObject parent, UnityAction onChange, params string[] options)
        {
            var dropdown = UI(name, parent).AddComponent<TMP_Dropdown>();
            Text("Label", dropdown.gameObject, name);
            dropdown.AddOptions(new System.Collections.Generic.List<string>(options));
            dropdown.onValueChanged.AddListener(_ => onChange());
            return dropdown;
        }

        /// <summary>A UI object: its transform is a RectTransform.</summary>
        internal static GameObject UI(string name, GameObject parent, params Type[] components)
        {
            // The type array is one longer than the given components, with RectTransform first;
            // with Image and Button given, it holds three types.
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var go = new GameObject(name, types);
            // worldPositionStays is false, so the child keeps its local layout values; a null
            // parent leaves the object at the scene root.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        internal static TextMeshProUGUI Text(string name, GameObject parent, string text)
        {
            // Adds a TextMeshProUGUI to a new UI object and sets its text; callers may pass an
            // empty string for text filled later.
            var t = UI(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }
    }
}
