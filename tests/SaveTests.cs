/*
 * These tests drive the game through the StandIn host. They start a new game, save or load from
 * the pause menu or the main menu, and then read the JSON written to this test's own temporary
 * data folder to compare it with the live game state. SaveFile, ImageFile and Read locate and
 * parse what the game wrote, while OpenList, Slots and Use wrap the input sequences that reach
 * menus and world objects. PlayNewGame must run first, because the pause menu and world objects
 * exist only once Main has loaded.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : TestGame
    {
        /// <summary>
        /// Ends with a slash so callers can append paths such as "Main/Save" or "Save/NewSave".
        /// </summary>
        const string Pause = "Canvas/PauseMenu/PauseGUI/";

        /// <summary>
        /// Saves sit under this test's own dataPath, which the base class creates fresh, so names
        /// like save.json never collide between tests.
        /// </summary>
        string SaveFile(string name) => Path.Combine(dataPath, "Saves", name);

        string ImageFile(string name) => Path.Combine(dataPath, "Images", name);

        /// <summary>
        /// Reads the whole file on every call, so each read after a save sees the latest write,
        /// provided the save has had its 0.2 seconds to run.
        /// </summary>
        static DataContainer Read(string path) => JsonUtility.FromJson<DataContainer>(File.ReadAllText(path));

        /// <summary>Opens the pause menu and its save (or load) list.</summary>
        static void OpenList(string list)
        {
            // A short Escape press opens the pause menu, and another press closes it; Hold
            // finishes with a Step, so the menu is ready for the click.
            Hold("Escape", 0.05f);
            Click(Pause + "Main/" + list);
        }

        /// <summary>
        /// GetComponentsInChildren skips inactive objects by default, so only visible slots are
        /// counted.
        /// </summary>
        static GameObject[] Slots(string list) =>
            Find(Pause + list + "/Slots").GetComponentsInChildren<SaveSlot>().Select(s => s.gameObject).ToArray();

        [Fact]
        public void PauseMenuSavesOverwritesAndDeletesSlots()
        {
            PlayNewGame();
            OpenList("Save");
            Assert.Empty(Slots("Save"));
            Click(Pause + "Save/NewSave");
            StandIn.Run(0.2f);
            Assert.False(PauseMenu.instance.pause);
            Assert.Contains("Game Saved", string.Join(" ", Notification.instance.messages.Select(m => m.text)));

            // The first manual save takes the unnumbered names save.json and Save_img.png.
            var save = Read(SaveFile("save.json"));
            Assert.Equal(("Ada", "Save_img.png", false), (save.saveInfo.playerName, save.saveInfo.imagePath, save.saveInfo.autosave));
            Assert.True(File.Exists(ImageFile("Save_img.png")));
            Assert.Equal(100, save.playerData.health);
            Assert.Equal(1, save.currentTime.day);
            Assert.All(new object[] { save.statsData, save.inventoryItems, save.armorItems, save.backpackItems, save.oxygenData, save.destroyedItems,
                save.dugTrees, save.spokenMessages }, Assert.NotNull);
            Assert.All(new System.Collections.IEnumerable[] { save.questContainer.questsData, save.switchInteractions, save.giveInteractions,
                save.mapMarkersData, save.teleportMachineData, save.gateInteractionData, save.filterDatas, save.buildingBaseData,
                save.craftingContainer.CookingPotsData, save.chestsData, save.spawnersData, save.bossSpawnerData, save.displayedGuiMessages }, Assert.NotEmpty);

            // Walking forward for a second moves the player, so the overwrite can be told apart by
            // the larger z in its position.
            Hold("W", 1f);
            OpenList("Save");
            var slot = Assert.Single(Slots("Save"));
            // A slot shows the player name, a space, then the saved dateTime.
            Assert.Equal("Ada " + save.saveInfo.dateTime, slot.GetComponent<SaveSlot>().description.text);
            // Clicking an existing slot overwrites it in place: the same image name is kept and
            // the Saves folder still holds one file.
            Click(slot);
            StandIn.Run(0.2f);
            var overwritten = Read(SaveFile("save.json"));
            Assert.True(overwritten.playerData.position.z > save.playerData.position.z + 1f);
            Assert.Equal("Save_img.png", overwritten.saveInfo.imagePath);
            Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Saves")));

            OpenList("Save");
            Click(Pause + "Save/NewSave");
            StandIn.Run(0.2f);
            // A second new save gets a number, giving save1.json with Save_img1.png.
            Assert.Equal("Save_img1.png", Read(SaveFile("save1.json")).saveInfo.imagePath);
            OpenList("Save");
            Assert.Equal(2, Slots("Save").Length);
            // The Delete button inside the save.json slot removes both that save and its image,
            // leaving only the save1.json slot.
            Click(Slots("Save").First(s => s.GetComponent<SaveSlot>().path.EndsWith("save.json")).transform.Find("Delete").gameObject);
            Assert.False(File.Exists(SaveFile("save.json")));
            Assert.False(File.Exists(ImageFile("Save_img.png")));
            Assert.Equal(SaveFile("save1.json"), Assert.Single(Slots("Save")).GetComponent<SaveSlot>().path);
            // With the Saves folder gone the overwrite fails, and says nothing of a saved game.
            Directory.Delete(Path.Combine(dataPath, "Saves"), true);
            // Cleared so the empty check below sees only what the failed overwrite posted.
            Notification.instance.messages.Clear();
            Click(Assert.Single(Slots("Save")));
            StandIn.Run(0.2f);
            Assert.Empty(Notification.instance.messages);
        }

        /// <summary>Goes up to a world object, points at it and presses the interact key.</summary>
        static void Use(string path)
        {
            var target = Find(path);
            // Stands the player 2 units toward negative z from the target, then waits for the
            // position to settle before pointing.
            PlayerController.instance.transform.position = target.transform.position + new Vector3(0, 0, -2);
            StandIn.Run(0.5f);
            StandIn.Point(target);
            // One frame lets the pointing take effect before F is pressed.
            StandIn.Step();
            Hold("F", 0.05f);
        }

        [Fact]
        public void ASavedGameLoadsBackFromThePauseMenuAndTheMainMenu()
        {
            PlayNewGame();
            // A furnace built beside the forest's battery smelts an ore from the first slot.
            Inventory.instance.AddItemToInventory(Resources.Load<Item>("Items/IronOre"), 1);
            Use("Forest/FurnaceBlueprint");
            // The furnace is placed at (30,0,-17), 3 units ahead of where the player stands,
            // through the building menu opened and closed with B.
            PlayerController.instance.transform.position = new Vector3(30, 0, -20);
            StandIn.Run(1.5f);
            Hold("B", 0.05f);
            PlaceFirstBuilding(Camera.main.WorldToScreenPoint(new Vector3(30, 0, -17)));
            Hold("B", 0.05f);
            StandIn.Run(1f);
            Use("BuiltItems/Furnace(Clone)");
            // Using the furnace took the ore, so the inventory is now empty.
            Assert.Empty(Inventory.instance.items);
            Use("Forest/Scrap");
            Use("Forest/Engineer");
            while (StandIn.Find("Canvas/Dialogue") != null) Click("Canvas/Dialogue/Continue");
            Use("Forest/Camp/Base/CampSwitch");
            Use("Forest/OldChest");
            StandIn.Drag(Find("Canvas/Chest/Window/Slots/Slot1"), Find("Canvas/PlayerGUI/Inventory/Slots/Slot5"));
            Hold("Escape", 0.05f);
            Hold("Escape", 0.05f);
            Use("Forest/OldBattery");
            Use("Forest/Generator");
            StandIn.Run(480f, 1f);
            // Sleeping moves the game to day 2, which AssertRestored later expects, and writes the
            // autosave slot.
            Use("Forest/Bed");
            StandIn.Run(1f);
            PlayerController.instance.transform.position = new Vector3(-40, 0, 11);
            StandIn.Run(1f);
            OpenList("Save");
            Click(Pause + "Save/NewSave");
            StandIn.Run(0.2f);
            // The bed's autosave already holds save.json, so this manual save is numbered
            // save1.json.
            var saved = Read(SaveFile("save1.json"));
            // canTake shows that the furnace has finished smelting the ore.
            Assert.True(saved.craftingContainer.furnacesData.Single().canTake);
            // What the game no longer has is left out: a built item, a base and an item.
            var edited = Read(SaveFile("save1.json"));
            // The entry with ID -1 is inserted at index 0, which shifts the real furnace to index
            // 1, so furnacesData[0].indexID is set to 1 to keep pointing at it. Because
            // AssertRestored compares against the unedited saved copy, the loaded game must drop
            // every -1 entry.
            edited.craftingContainer.builtItemsData.Insert(0, new BuiltItemData { craftingItemID = -1 });
            edited.craftingContainer.furnacesData[0].indexID = 1;
            edited.craftingContainer.activeBases.Add(-1);
            edited.inventoryItems.Add(new InventoryItemData { itemID = -1, amount = 1, slotID = 9 });
            File.WriteAllText(SaveFile("save1.json"), JsonUtility.ToJson(edited));

            OpenList("Load");
            Click(Slots("Load").Single(s => s.GetComponent<SaveSlot>().path.EndsWith("save1.json")));
            StandIn.Run(1.5f);
            // Loading passes through the Load scene before reaching Main.
            Assert.Equal("Load", StandIn.ActiveScene);
            RunUntilScene("Main");
            StandIn.Run(1f);
            AssertRestored(saved);
            // Saved again, the loaded spawner keeps its enemy's type.
            var enemyTag = saved.spawnersData.Single().enemyTag;
            // Non-empty, so the equality after the resave means something.
            Assert.NotEmpty(enemyTag);
            OpenList("Save");
            Click(Slots("Save").Single(s => s.GetComponent<SaveSlot>().path.EndsWith("save1.json")));
            StandIn.Run(0.2f);
            saved = Read(SaveFile("save1.json"));
            Assert.Equal(enemyTag, saved.spawnersData.Single().enemyTag);

            Hold("Escape", 0.05f);
            Click(Pause + "Main/Exit");
            Click(Pause + "Exit/ExitToMenu");
            RunUntilScene("Menu");
            Click("Canvas/Main/MainMenu/Load");
            var slots = Find("Canvas/Main/LoadMenu/Slots").GetComponentsInChildren<LoadSlotMenu>();
            // Searching for a space from index 3 skips the one after "2." and finds the one after
            // the name. For "2. Ada <date>", IndexOf returns 6, and Substring(0, 7) gives "2. Ada
            // ". The autosave is listed first.
            Assert.Equal(new[] { "1. Autosave ", "2. Ada " }, slots.Select(s => s.description.text.Substring(0, s.description.text.IndexOf(' ', 3) + 1)));
            Click(slots[1].gameObject);
            RunUntilScene("Main");
            StandIn.Run(1f);
            AssertRestored(saved);
            // The ready ingot survived both loads: using the furnace yields exactly one IronIngot.
            Use("BuiltItems/Furnace(Clone)");
            Assert.Equal(1, Inventory.instance.items.Where(i => i.item.name == "IronIngot").Sum(i => i.amount));
        }

        /// <summary>
        /// Both overloads format entries identically as id x amount @ slot, so a live inventory
        /// compares with saved data in order and content.
        /// </summary>
        static string Items(System.Collections.Generic.IEnumerable<InventoryItem> items) =>
            string.Join(",", items.Select(i => i.item.id + "x" + i.amount + "@" + i.slotID));

        static string Items(System.Collections.Generic.IEnumerable<InventoryItemData> items) =>
            string.Join(",", items.Select(i => i.itemID + "x" + i.amount + "@" + i.slotID));

        /// <summary>The loaded game is as it was saved: the player, the items, the quest, the world objects, the day and the built furnace with its ingot ready.</summary>
        static void AssertRestored(DataContainer saved)
        {
            // Positions are compared within 0.01 rather than for exact equality.
            Assert.True(Vector3.Distance(saved.playerData.position, PlayerController.instance.transform.position) < 0.01f);
            Assert.Equal("Ada", GameplayManager.playerName);
            Assert.Equal(Items(saved.inventoryItems), Items(Inventory.instance.items));
            // The scrap picked up before saving stays gone after loading.
            Assert.Null(StandIn.Find("Forest/Scrap"));
            Assert.Equal(saved.questContainer.questItems, QuestInventory.instance.questItems.Select(i => i.id));
            Assert.Equal(saved.questContainer.questsData.SelectMany(q => q.subquestsData.Select(d => d.isDone)),
                QuestManager.instance.quests.SelectMany(q => q.subquests.Select(d => d.isDone)));
            Assert.Contains("Turn on the generator", Look("Canvas/PlayerGUI/Quest"));
            Assert.True(Find("Forest/Generator/Battery").activeSelf);
            Assert.True(Find("Forest/Camp/Base").GetComponent<BuildingBase>().isActive);
            Assert.True(Map.instance.markersParent.Find("Camp").GetComponent<MapMarker>().IsActive);
            var chest = Find("Forest/OldChest");
            // The chest's saved entry is matched by its position.
            Assert.Equal(Items(saved.chestsData.Single(c => c.pos == chest.transform.position).items), Items(chest.GetComponent<CustomItemContainer>().items));
            Assert.Equal(2, DayNightCycle.instance.day);
            Assert.Equal(1, AchievementsStats.instance.SurvivedDays);
            // The clock may have moved on by up to 0.002 since loading.
            Assert.InRange(DayNightCycle.instance.currentTime, saved.currentTime.time, saved.currentTime.time + 0.002f);
            var furnace = Find("BuiltItems/Furnace(Clone)").transform;
            Assert.True(Vector3.Distance(saved.craftingContainer.builtItemsData.Single().position, furnace.position) < 0.01f);
            Assert.Same(Resources.Load<CraftingItem>("CraftingItems/Furnace"), furnace.GetComponent<BuiltItem>().craftingItem);
            Assert.True(furnace.Find("ReadyIcon").gameObject.activeSelf);
        }

        /// <summary>The autosave slot, once the autosave's background write has had time to finish.</summary>
        DataContainer Autosave()
        {
            // Waits 300 ms of real time so the background write can finish before the file is
            // read.
            System.Threading.Thread.Sleep(300);
            // In these tests the autosave is the only file in Saves.
            var save = Read(Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Saves"))));
            Assert.True(save.saveInfo.autosave);
            // Autosaves carry no screenshot path.
            Assert.True(string.IsNullOrEmpty(save.saveInfo.imagePath));
            return save;
        }

        /// <summary>
        /// Sleeping starts the next day: the bed's autosave writes the autosave slot at once, the
        /// next-day autosave overwrites it once no chase, interaction or pause holds it, and a
        /// teleport overwrites it only when the last autosave is more than 30 seconds old.
        /// </summary>
        [Fact]
        public void AutosavesWriteTheAutosaveSlotWhenNothingStopsThem()
        {
            PlayNewGame();
            StandIn.Run(480f, 1f);
            Use("Forest/Bed");
            StandIn.Run(0.5f);
            var bed = Autosave();
            Assert.Equal(2, bed.currentTime.day);
            // Standing 4 units from the spawner sets off a chase, and the autosave file stays as
            // the bed wrote it.
            PlayerController.instance.transform.position = Find("Forest/Spawner").transform.position + new Vector3(0, 0, -4);
            StandIn.Run(2f);
            Assert.NotEmpty(SpawnerManager.instance.chasingEnemies);
            Assert.Equal(bed.playerData.position, Autosave().playerData.position);
            Use("Forest/OldChest");
            // The chase is over, but the open chest still holds the autosave back.
            Assert.Empty(SpawnerManager.instance.chasingEnemies);
            StandIn.Run(2f);
            Assert.Equal(bed.playerData.position, Autosave().playerData.position);
            Hold("Escape", 0.05f);
            Assert.True(PauseMenu.instance.pause);
            StandIn.Run(2f);
            Assert.Equal(bed.playerData.position, Autosave().playerData.position);
            Hold("Escape", 0.05f);
            // Once the game is unpaused and nothing holds it, the next-day autosave writes the
            // player's current position.
            StandIn.Run(1.5f);
            var nextDay = Autosave();
            Assert.True(Vector3.Distance(PlayerController.instance.transform.position, nextDay.playerData.position) < 0.01f);
            Assert.NotEqual(bed.playerData.position, nextDay.playerData.position);

            // More than 30 seconds pass, so the cave entrance's teleport may autosave.
            StandIn.Run(31f, 0.25f);
            Use("Forest/CaveEntrance");
            StandIn.Run(0.5f);
            Assert.True(Autosave().currentTime.inside);
            Use("Forest/CaveInside/CaveExit");
            StandIn.Run(0.5f);
            // The exit comes within 30 seconds of the last autosave, so the file still says inside
            // while the game itself is now outside.
            Assert.True(Autosave().currentTime.inside);
            Assert.False(DayNightCycle.instance.inside);
        }

        /// <summary>The exporter is a tool a developer drops into any scene: on its Start it writes the crafting items for translation.</summary>
        [Fact]
        public void TheExporterWritesEveryCraftingItem()
        {
            new GameObject("JsonExporter", typeof(JsonExportert.JsonExporter));
            // One frame runs the exporter's Start, which writes dane4.json into the data folder.
            StandIn.Step();
            var json = File.ReadAllText(Path.Combine(dataPath, "dane4.json"));
            var items = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToList();
            // More than one item, so the order check below has something to test.
            Assert.True(items.Count > 1);
            var exported = JsonUtility.FromJson<JsonExportert.JsonExporter.ItemContainerJson>(json).items;
            // Entries follow the Resources.LoadAll order, and each en field is the item's name, ";
            // ", then its description.
            Assert.Equal(items.Select(i => (i.id, i.name + "; " + i.description)), exported.Select(e => (e.id, e.en)));
        }
    }
}
