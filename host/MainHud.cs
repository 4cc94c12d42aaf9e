/*
 * Builds the HUD canvas and its scripts in code. HudPrefabs registers named factory lambdas with
 * StandIn, and Hud creates the canvas and then calls one builder per area. Each builder creates
 * GameObjects with UI, Text and Go, then passes them to the game's components through Set as pairs
 * of field name and value. Several builders fill components that already exist: PlayerStats,
 * PlayerController, PlayerSkills and PlayerArmor's siblings on the player object, and
 * ThirdPersonCamera on the main camera. Interaction and Panels fetch by name the prefabs
 * HudPrefabs registers, and Quests finds the PlayerGUI child that Hud creates.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prefabs the HUD instantiates: the damage pop-up and the repair list's slot.</summary>
        static void HudPrefabs()
        {
            // Each call of this lambda builds a new pop-up: a root with Animator and
            // UnactiveEffect, and an AnchorGUI whose text field points at an empty Text child.
            // PopUpManager gets it in Interaction as popUpPrefab.
            StandIn.RegisterPrefab("PopUp", () =>
            {
                // Its clip plays when it is switched on and ends with UnactiveEffect.Unactive; the stand-in ties
                // events to triggers only, so here a pop-up stays until the ring reuses it.
                var popUp = UI("PopUp", null, typeof(Animator), typeof(UnactiveEffect));
                Set(popUp.AddComponent<AnchorGUI>(), ("text", Text("Text", popUp, "")));
                return popUp;
            });
            // This is one row of the crafting table's recipe list. TableMenu receives this prefab
            // in Panels as tableSlotPrefab, and each TableSlot field points at a child made here.
            StandIn.RegisterPrefab("TableSlot", () =>
            {
                var slot = UI("TableSlot", null);
                // Arrow is a bare child with no component and is wired as a GameObject. Icon and
                // border, by contrast, are wired as the graphic components added to their
                // children.
                Set(slot.AddComponent<TableSlot>(), ("icon", UI("Icon", slot).AddComponent<RawImage>()), ("itemName", Text("Name", slot, "")),
                    ("border", UI("Border", slot).AddComponent<Image>()), ("arrow", UI("Arrow", slot)));
                return slot;
            });
            // No game script is attached here, only an Image and a Button on the root with Icon
            // and Name children. CraftingMenu receives this prefab in Panels as
            // craftingSlotPrefab.
            StandIn.RegisterPrefab("CraftingSlot", () =>
            {
                var slot = UI("CraftingSlot", null, typeof(Image), typeof(Button));
                UI("Icon", slot, typeof(RawImage));
                Text("Name", slot, "");
                return slot;
            });
            // Interaction hands this prefab to two owners: RepairQuestManagerUI and OxygenFilter
            // both build their slot lists from it.
            StandIn.RegisterPrefab("RepairQuestSlot", () =>
            {
                var slot = UI("RepairQuestSlot", null);
                // Info is created first because it serves twice: Set receives it as infoUI, and it
                // is the parent of the info Text.
                var info = UI("Info", slot);
                Set(slot.AddComponent<RepairQuestSlotUI>(), ("icon", UI("Icon", slot).AddComponent<RawImage>()),
                    ("amount", Text("Amount", slot, "")), ("infoUI", info), ("info", Text("Text", info, "")));
                // Info is switched off only after its Text child has been made and wired. Hiding
                // info also hides that Text, so a new slot shows only its icon and amount.
                info.SetActive(false);
                return slot;
            });
        }

        /// <summary>
        /// The HUD canvas: fades, stat bars, hotbar and inventory slots, notices and their windows,
        /// the tutorial windows, the quest window, minimap, interaction labels and pop-ups.
        /// </summary>
        static GameObject Hud(GameObject player)
        {
            // The canvas carries CanvasScaler and RatioChanger, and its RectTransform is sized to
            // 1920 by 1080 on the next line.
            var canvas = UI("Canvas", null, typeof(CanvasScaler), typeof(RatioChanger));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
            // PlayerGUI is the parent of the bars, slots, minimap and other gameplay widgets, and
            // FadeManager gets it as playerGUI. Quests and MapWindow look it up by the name
            // PlayerGUI, so renaming it breaks those lookups.
            var gui = UI("PlayerGUI", canvas);
            // FullFade is kept as created. The quick, out and in fade objects each pass through
            // Inactive before Set receives them.
            Set(canvas.AddComponent<FadeManager>(), ("fullFadeEffect", UI("FullFade", canvas)), ("quickFadeEffect", Inactive(UI("QuickFade", canvas))),
                ("fadeOutEffect", Inactive(UI("FadeOut", canvas))), ("fadeInEffect", Inactive(UI("FadeIn", canvas))), ("playerGUI", gui));

            // The builders run in this order and each one adds its own children under gui or
            // canvas. Interaction and Panels rely on StandIn.GetPrefab finding the prefabs that
            // HudPrefabs registers.
            StatBars(gui, player);
            Slots(gui, player);
            Notices(canvas);
            Tutorials(canvas);
            Minimap(gui);
            Interaction(canvas);
            Panels(canvas, player);
            // The canvas is returned so that later builders such as Menus and Quests can place
            // their windows on it.
            return canvas;
        }

        /// <summary>
        /// Builds the stat bars and their icons, the sprint bar, the skill texts, auto-run, the day
        /// counter and the help controls. Every field goes to scripts on the player or on new HUD
        /// objects.
        /// </summary>
        static void StatBars(GameObject gui, GameObject player)
        {
            var stats = UI("Stats", gui);
            var health = UI("Health", stats);
            var hunger = UI("Hunger", stats);
            // Each pass adds one heart under Health and one carrot under Hunger, so each bar ends
            // with ten icons.
            for (int i = 0; i < 10; i++)
            {
                UI("Heart", health, typeof(RawImage), typeof(Animator));
                UI("Carrot", hunger, typeof(RawImage), typeof(Animator));
            }
            // LowStatsManager gets a linear curve from (0, 0) to (1, 1), which maps an input of
            // 0.5 to 0.5, and a single Vignette image.
            var lowStats = UI("LowStatsEffect", gui, typeof(Animator));
            Set(lowStats.AddComponent<LowStatsManager>(), ("valueCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1))),
                ("images", new[] { UI("Vignette", lowStats).AddComponent<Image>() }));
            // PlayerStats is taken from the player, not added, and receives only the Health and
            // Hunger parent transforms. The twenty icons under those parents come from the loop
            // above.
            Set(player.GetComponent<PlayerStats>(), ("healthParent", health.transform), ("hungerParent", hunger.transform),
                ("healthText", Text("HealthText", stats, "")), ("hungerText", Text("HungerText", stats, "")),
                ("oxygenText", Text("OxygenText", stats, "")), ("oxygenBar", UI("OxygenBar", stats).AddComponent<Image>()),
                ("oxygenAlert", UI("OxygenAlert", stats).AddComponent<Animator>()), ("lowStatsEfectUI", lowStats));
            // PlayerController, also already on the player, gets the Sprint object and its Bar
            // image.
            var sprint = UI("Sprint", gui);
            Set(player.GetComponent<PlayerController>(), ("sprintUI", sprint), ("bar", UI("Bar", sprint).AddComponent<Image>()));
            var skills = UI("Skills", gui);
            // The four skill texts start at "0". Set receives a new empty AudioClip as the
            // notification sound.
            Set(player.GetComponent<PlayerSkills>(), ("notificationSound", new AudioClip()),
                ("blacksmithingText", Text("Blacksmithing", skills, "0")), ("alchemyText", Text("Alchemy", skills, "0")),
                ("technologyText", Text("Technology", skills, "0")), ("managementText", Text("Management", skills, "0")));
            // AutoRunButton gets its green and red lights, its selected icon and its hint as plain
            // child objects.
            var autoRun = UI("AutoRun", gui);
            Set(autoRun.AddComponent<AutoRunButton>(), ("greenLight", UI("Green", autoRun)), ("redLight", UI("Red", autoRun)),
                ("selectedIcon", UI("Selected", autoRun)), ("hintInfo", UI("Hint", autoRun)), ("clickSound", new AudioClip()));
            var day = UI("Day", gui);
            Set(day.AddComponent<DayCounter>(), ("dayText", Text("Text", day, "")));
            HelpControls(gui);
        }

        /// <summary>The player's inventory: the first nine slots are the hotbar.</summary>
        static void Slots(GameObject gui, GameObject player)
        {
            // Inventory and PlayerInventoryNavigation both sit on the Inventory object. Inventory
            // reaches the slots through the Slots transform it is given.
            var inventory = UI("Inventory", gui);
            var slots = UI("Slots", inventory);
            // Adding one to i makes the names run from Slot1 to Slot21.
            for (int i = 0; i < 21; i++) SlotUI<Slot>("Slot" + (i + 1), slots);
            // DropPoint is a new child of the player, placed by At at 0, 0, 1, and Inventory gets
            // its transform as dropItemPosition.
            Set(inventory.AddComponent<Inventory>(), ("slotsParent", slots.transform),
                ("dropItemPosition", At(Go("DropPoint", player), 0, 0, 1).transform));
            // The selected colour is (1, 0.8, 0, 1), a full-alpha mix of red and partial green,
            // against white for normal slots.
            Set(inventory.AddComponent<PlayerInventoryNavigation>(), ("normalColor", Color.white), ("selectedColor", new Color(1, 0.8f, 0, 1)));
        }

        /// <summary>
        /// Builds one slot with Icon, Amount and Border children and adds the Slot subtype T. The
        /// player inventory, the chest, armor and backpack containers all reuse this layout with
        /// their own slot class.
        /// </summary>
        static GameObject SlotUI<T>(string name, GameObject parent) where T : Slot
        {
            var slot = UI(name, parent);
            Set(slot.AddComponent<T>(), ("icon", UI("Icon", slot).AddComponent<RawImage>()), ("amountText", Text("Amount", slot, "")),
                ("border", UI("Border", slot).AddComponent<Image>()));
            return slot;
        }

        /// <summary>The notice windows, each with its texts, and the dialogue window.</summary>
        static void Notices(GameObject canvas)
        {
            // Notification, HelpNotification, TutorialNotification, AreaNotification,
            // BaseNotification and QuestNotification all sit on the single Notices object. Each
            // one except TutorialNotification points at its own window child.
            var notices = UI("Notices", canvas);
            var window = UI("Notification", notices);
            // The notification icons are looked up by name through Art and stored in fields named
            // after each icon.
            Set(notices.AddComponent<Notification>(), ("notificationWindow", window), ("notificationText", Text("Text", window, "")),
                ("notificationIcon", UI("Icon", window).AddComponent<RawImage>()), ("Quest", Art("QuestIcon")), ("Hammer", Art("HammerIcon")),
                ("Cancel", Art("CancelIcon")), ("yellowBook", Art("YellowBook")), ("greenBook", Art("GreenBook")), ("redBook", Art("RedBook")),
                ("blueBook", Art("BlueBook")));
            // The window variable is reused for each notice. PlayerNotification alone sits on its
            // own window rather than on notices.
            window = UI("PlayerSays", notices);
            Set(window.AddComponent<PlayerNotification>(), ("window", window), ("text", Text("Text", window, "")));
            // HelpNotification starts with an empty message list.
            Set(notices.AddComponent<HelpNotification>(), ("helpMessages", new List<TutorialManager.TutorialMessage>()));
            notices.AddComponent<TutorialNotification>();
            window = UI("AreaNotification", notices);
            Set(notices.AddComponent<AreaNotification>(), ("window", window), ("titleText", Text("Title", window, "")),
                ("areaName", Text("Name", window, "")));
            // Both raid windows are direct children of notices, each with its own Text.
            // BaseNotification gets two new empty AudioClips for the start and end of a raid.
            var attack = UI("RaidWarning", notices);
            var time = UI("RaidTime", notices);
            Set(notices.AddComponent<BaseNotification>(), ("attackWindow", attack), ("attackText", Text("Text", attack, "")),
                ("timeWindow", time), ("timeText", Text("Text", time, "")), ("raidStartSound", new AudioClip()), ("raidEndSound", new AudioClip()));
            window = UI("QuestNotification", notices);
            Set(notices.AddComponent<QuestNotification>(), ("window", window), ("typeText", Text("Type", window, "")),
                ("questName", Text("Name", window, "")));

            // The Dialogue window hangs from the canvas rather than from notices, and
            // DialogueManager sits on the window itself.
            window = UI("Dialogue", canvas);
            var manager = Set(window.AddComponent<DialogueManager>(), ("dialogueWindow", window), ("nameText", Text("Name", window, "")),
                ("sentenceText", Text("Sentence", window, "")));
            var next = UI("Continue", window, typeof(Image), typeof(Button));
            // Set returns the DialogueManager it filled, so the Continue button calls
            // DisplayNextSentence on this window's own manager.
            next.GetComponent<Button>().onClick.AddListener(manager.DisplayNextSentence);
        }

        /// <summary>The tutorial windows the scripts show by name, each with its text and close button.</summary>
        static void Tutorials(GameObject canvas)
        {
            // Builds four click-to-close tutorial windows in a loop and one timed map hint. It
            // collects a TutorialMessage for each and gives the full list to TutorialManager at
            // the end.
            var tutorials = UI("Tutorial", canvas);
            var messages = new List<TutorialManager.TutorialMessage>();
            // Each tuple gives the window name, the tutorial text id and the show delay. Only
            // Start01 waits, for 0.5, and the other three use 0.
            foreach (var (name, id, delay) in new[] { ("Start01", 1, 0.5f), ("Start02", 2, 0f), ("Journal", 3, 0f), ("Skills", 4, 0f) })
            {
                var window = UI(name, tutorials);
                // The id picks the window's tutorial text in LangReader and is also stored as the
                // message's id below. Every close hint uses id 5.
                Set(Text("Text", window, "").gameObject.AddComponent<LangReader>(), ("langType", LangType.Tutorial), ("id", id));
                var close = UI("Close", window);
                Set(Text("Hint", close, "").gameObject.AddComponent<LangReader>(), ("langType", LangType.Tutorial), ("id", 5));
                Set(close.AddComponent<CloseTutorialWindow>(), ("borderImage", UI("Border", close).AddComponent<Image>()),
                    ("barImage", UI("Bar", close).AddComponent<Image>()), ("closeWindowAudio", new AudioClip()), ("selectButtonAudio", new AudioClip()));
                // Each window is switched off after its texts and close button are wired.
                window.SetActive(false);
                // useSpecialID is set to true and id matches the LangReader id. For example,
                // Journal carries id 3 in both places.
                messages.Add(new TutorialManager.TutorialMessage { name = name, window = window, delayTime = delay, useSpecialID = true, id = id });
            }
            // The map hint leaves the player free and hides on its timer; its clip ends by switching the window off.
            var map = UI("Map", tutorials, typeof(Animator), typeof(UnactiveEffect));
            // The map hint's text uses tutorial id 6, the same id its message carries below.
            Set(Text("Text", map, "").gameObject.AddComponent<LangReader>(), ("langType", LangType.Tutorial), ("id", 6));
            // TimeHideTutorialWindow knows the window as "Map" and gets a hide time of 10 with a
            // bar image.
            Set(map.AddComponent<TimeHideTutorialWindow>(), ("windowName", "Map"), ("timeToHide", 10f), ("bar", UI("Bar", map).AddComponent<Image>()));
            // The "hide" clip gets an event at 0.3 that calls Unactive, the same hookup the
            // crafting table window uses in Panels.
            StandIn.AddAnimationEvent(map.GetComponent<Animator>(), "hide", 0.3f, "Unactive");
            map.SetActive(false);
            // The map hint's message leaves delayTime at its default and sets independentWindow to
            // true.
            messages.Add(new TutorialManager.TutorialMessage { name = "Map", window = map, useSpecialID = true, id = 6, independentWindow = true });
            // TutorialManager is added last, so the list it receives already holds all five
            // messages.
            Set(tutorials.AddComponent<TutorialManager>(), ("sound", new AudioClip()), ("messages", messages));
        }

        /// <summary>The minimap with the quest and extra-marker pointers, and the compass.</summary>
        static void Minimap(GameObject gui)
        {
            // MapWindow later finds this object by the path Canvas/PlayerGUI/Minimap, so the three
            // names along that path have to stay as they are.
            var minimap = UI("Minimap", gui);
            var questCenter = UI("QuestPointerCenter", minimap);
            var extraCenter = UI("ExtraPointerCenter", minimap);
            // Each pointer is a child of its own center object and starts inactive. MiniMapTarget
            // gets both the centers' transforms and the pointers.
            Set(minimap.AddComponent<MiniMapTarget>(), ("questPointerCenter", questCenter.transform), ("questPointer", Inactive(UI("QuestPointer", questCenter))),
                ("extraPointerCenter", extraCenter.transform), ("extraPointer", Inactive(UI("ExtraPointer", extraCenter))));
            // Camera.main must carry a ThirdPersonCamera. That camera gets the HUD's compass image
            // and the minimap's north pointer and icon as RectTransforms.
            Set(Camera.main.GetComponent<ThirdPersonCamera>(), ("compassPointer", UI("Compass", gui).AddComponent<Image>()),
                ("northMinimapPointer", (RectTransform)UI("NorthPointer", minimap).transform), ("northMinimapIcon", (RectTransform)UI("NorthIcon", minimap).transform));
        }

        /// <summary>
        /// The interaction object (targeting by mouse or gamepad, the hover labels) with the
        /// progress ring, the pop-ups and the panels shown over the world.
        /// </summary>
        static void Interaction(GameObject canvas)
        {
            // Interaction holds the info, hover-label, mouse, gamepad and cursor scripts on one
            // object. The labels are its children.
            var interaction = UI("Interaction", canvas);
            var slotInfo = UI("SlotInfo", interaction);
            Text("Text", slotInfo, "");
            // The interaction camera is the main camera's first child, so the main camera needs at
            // least one child when this runs.
            Set(interaction.AddComponent<InteractionInfo>(), ("interactionCamera", Camera.main.transform.GetChild(0).gameObject));
            Set(interaction.AddComponent<NotificationInteraction>(), ("interactionGameObject", (RectTransform)Text("Label", interaction, "").transform),
                ("barInfo", (RectTransform)Text("BarLabel", interaction, "").transform), ("slotInfo", (RectTransform)slotInfo.transform));
            interaction.AddComponent<MouseInteraction>();
            // GamepadInteraction gets a radius of 1.5.
            Set(interaction.AddComponent<GamepadInteraction>(), ("radius", 1.5f));
            Set(interaction.AddComponent<CursorInteraction>(), ("normalCursor", Art("Cursor")), ("interactionCursor", Art("InteractionCursor")));
            // SlotInfo is hidden only after its Text exists and NotificationInteraction has its
            // transform.
            slotInfo.SetActive(false);

            var circle = UI("CircleWait", canvas);
            var circleUI = UI("Circle", circle);
            // CircleWait gets the Circle transform and its Bar image, and the Circle is then
            // hidden.
            Set(circle.AddComponent<CircleWait>(), ("circleUI", (RectTransform)circleUI.transform), ("circleBar", UI("Bar", circleUI).AddComponent<Image>()));
            circleUI.SetActive(false);
            Set(UI("PopUps", canvas).AddComponent<PopUpManager>(), ("popUpPrefab", StandIn.GetPrefab("PopUp")));

            // BossBar starts inactive inside Boss, and BossManager gets both the bar object and
            // its Bar image.
            var boss = UI("Boss", canvas);
            var bossBar = Inactive(UI("BossBar", boss));
            Set(boss.AddComponent<BossManager>(), ("bossBarUI", bossBar), ("bossBar", UI("Bar", bossBar).AddComponent<Image>()));
            var cave = UI("CaveExit", canvas);
            var caveButton = UI("Button", cave);
            Set(caveButton.AddComponent<InstantCaveExitButton>(), ("normalButton", UI("Normal", caveButton)), ("selectedButton", UI("Selected", caveButton)));
            Set(cave.AddComponent<CaveInstantExitManager>(), ("caveButtonUI", caveButton));
            // The cave exit button is hidden after both its own script and CaveInstantExitManager
            // have been wired to it.
            caveButton.SetActive(false);
            var repair = UI("RepairQuest", canvas);
            var repairUI = UI("Panel", repair);
            // RepairQuestManagerUI and OxygenFilter each get their own panel and Slots parent.
            // Both take the RepairQuestSlot prefab for their rows.
            Set(repair.AddComponent<RepairQuestManagerUI>(), ("UI", repairUI), ("slotParent", UI("Slots", repairUI).transform),
                ("slotPrefab", StandIn.GetPrefab("RepairQuestSlot")));
            var filter = UI("OxygenFilter", canvas);
            var filterUI = UI("Panel", filter);
            Set(filter.AddComponent<OxygenFilter>(), ("UI", filterUI), ("slotParent", UI("Slots", filterUI).transform),
                ("slotPrefab", StandIn.GetPrefab("RepairQuestSlot")));
            filterUI.SetActive(false);
        }

        /// <summary>
        /// Creates a Required container holding count RequiredSlot rows, named Required1 upward,
        /// each with an Icon and an Amount. It returns the container so the caller can pass its
        /// transform on. Panels calls it with 4.
        /// </summary>
        static GameObject RequiredSlots(GameObject parent, int count)
        {
            var required = UI("Required", parent);
            for (int i = 0; i < count; i++)
            {
                var slot = UI("Required" + (i + 1), required);
                Set(slot.AddComponent<RequiredSlot>(), ("icon", UI("Icon", slot).AddComponent<RawImage>()), ("amount", Text("Amount", slot, "")));
            }
            return required;
        }

        /// <summary>The windows that interactions open: the crafting table, the chest, the building list.</summary>
        static void Panels(GameObject canvas, GameObject player)
        {
            // Builds the crafting table window, the chest window and the building list, wires
            // their buttons to the scripts, and hides each window afterward.
            var table = UI("Table", canvas);
            // The table window gets an Animator and UnactiveEffect, and its "hide" clip ends by
            // calling Unactive at 0.3.
            var tableUI = UI("Window", table, typeof(Animator), typeof(UnactiveEffect));
            StandIn.AddAnimationEvent(tableUI.GetComponent<Animator>(), "hide", 0.3f, "Unactive");
            var menu = table.AddComponent<TableMenu>();
            var description1 = UI("Description", tableUI);
            var description2 = UI("Details", tableUI);
            var quick = UI("QuickCraft", tableUI);
            // Three quick-craft windows are made, each with four required slots, an icon, and a
            // Craft button bound to that window's own QuickCraftWindow. Each is hidden right after
            // it is built.
            for (int i = 0; i < 3; i++)
            {
                var window = UI("QuickCraft" + (i + 1), quick);
                var quickCraft = Set(window.AddComponent<QuickCraftWindow>(), ("requiredParent", RequiredSlots(window, 4).transform),
                    ("icon", UI("Icon", window).AddComponent<RawImage>()));
                PanelButton("Craft", window, quickCraft.Craft);
                window.SetActive(false);
            }
            // The slider is created before Set so that the same instance can be given to TableMenu
            // and have its listener added.
            var slider = Widget<Slider>("Amount", tableUI);
            Set(menu, ("tableUI", tableUI), ("tableSlotPrefab", StandIn.GetPrefab("TableSlot")), ("slotParent", UI("Recipes", tableUI).transform),
                ("requiredParent", RequiredSlots(tableUI, 4).transform), ("pagesText", Text("Pages", tableUI, "")), ("nameTop", Text("Name", tableUI, "")),
                ("icon", UI("Icon", tableUI).AddComponent<RawImage>()), ("description_parent01", description1),
                ("description", Text("Text", description1, "")), ("description_parent02", description2),
                ("description_top", Text("Top", description2, "")), ("description_bottom", Text("Bottom", description2, "")),
                ("technologyPoints", Text("Technology", tableUI, "")), ("blacksmithingPoints", Text("Blacksmithing", tableUI, "")),
                ("alchemyPoints", Text("Alchemy", tableUI, "")), ("amountSlider", slider), ("amountText", Text("AmountText", tableUI, "")),
                ("QuickCraftWindowsParent", quick.transform), ("craftSound", new AudioClip()), ("cancelSound", new AudioClip()), ("passSound", new AudioClip()));
            // The slider's new value is discarded. The listener just calls RefreshQuantityText on
            // the same menu.
            slider.onValueChanged.AddListener(_ => menu.RefreshQuantityText());
            var craft = UI("Craft", tableUI);
            Set(craft.AddComponent<TableCraft>(), ("border", UI("Border", craft).AddComponent<Image>()), ("text", Text("Label", craft, "Craft")));
            // Up, Down and Close are PanelButtons on the table window bound to TableMenu's
            // methods.
            PanelButton("Up", tableUI, menu.MoveUp);
            PanelButton("Down", tableUI, menu.MoveDown);
            PanelButton("Close", tableUI, menu.CloseWindow);
            tableUI.SetActive(false);

            var chest = UI("Chest", canvas);
            // Passing true puts a ChestInventory on the Chest object, with a Window container of
            // twelve slots under it.
            var chestInventory = Container<Slot>(chest, chest, "Window", 12, true);
            chestInventory.containerUI.SetActive(false);

            var building = UI("Building", canvas);
            var list = UI("List", building);
            // The slots are filled before the list shows, so they sit beside it, where their texts can be found.
            Set(building.AddComponent<CraftingMenu>(), ("menuUI", list), ("craftingSlotPrefab", StandIn.GetPrefab("CraftingSlot")),
                ("slotsParent", UI("Slots", building).transform));
            // The list is hidden only after CraftingMenu has it as menuUI.
            list.SetActive(false);
        }

        /// <summary>The quest a game starts from, the quest manager's StartQuestId: 1, or a later quest for a test of the story.</summary>
        public static int StartQuestId = 1;

        /// <summary>The quest manager, made last: its Awake sets up the first step at once.</summary>
        static void Quests(GameObject canvas)
        {
            // PlayerGUI is found by name under the canvas, so this needs a canvas built by Hud.
            var window = UI("Quest", canvas.transform.Find("PlayerGUI").gameObject);
            // QuestManager sits on a new top-level GameObject and gets an empty QuestEvent array.
            // StartQuestId is read as Set is called, so changing it afterward does not reach this
            // manager.
            Set(new GameObject("QuestManager").AddComponent<QuestManager>(), ("StartQuestId", StartQuestId), ("questSound", new AudioClip()), ("currentQuestMain", window),
                ("questName", Text("QuestName", window, "")), ("subquestName", Text("SubquestName", window, "")),
                ("questEvents", new QuestEvent[0]));
        }
    }
}
