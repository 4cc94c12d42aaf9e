/*
 * Drives the running game through input as a player would (pointing, holding keys, dragging slots
 * and letting time pass) and then checks inventory counts, notices, UI labels and scene objects
 * for pickups, containers, crafting, equipment, machines and farming. The helpers at the top wrap
 * the common steps. Walk moves the player and runs frames, Use points at an object and presses F,
 * and Select presses a number key for a zero-based hotbar slot. Count, Notices and Shown read the
 * state that the assertions compare. Every test begins with PlayNewGame and then adds items
 * straight into the inventory, so later steps start from known amounts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemTests : TestGame
    {
        /// <summary>Puts the mouse over a world object, as the player points at it, and runs a frame.</summary>
        static void Point(GameObject target)
        {
            StandIn.Point(target);
            // The frame after pointing gives the hover outline and label a chance to update before
            // the caller reads them.
            StandIn.Step();
        }

        /// <summary>Points at a world object and presses the interact key.</summary>
        static void Use(string path)
        {
            Point(Find(path));
            // Holding F for 0.05 seconds keeps the key down across a frame, so the press is seen;
            // every Use call goes through this same point-then-press path.
            Hold("F", 0.05f);
        }

        /// <summary>Puts the player at a place and lets the camera follow.</summary>
        static void Walk(float x, float z)
        {
            // The position is set directly, so no walking or collision happens and Y is always 0.
            // The 1.5 seconds of frames after it let the camera and anything that depends on the
            // player's position catch up.
            PlayerController.instance.transform.position = new Vector3(x, 0, z);
            StandIn.Run(1.5f);
        }

        /// <summary>
        /// Joins every current notification text with " | ", so a test can use Contains to find one
        /// message among several, such as "+2 Scrap".
        /// </summary>
        static string Notices() => string.Join(" | ", Notification.instance.messages.Select(m => m.text));

        /// <summary>
        /// Sums the amount over every stack whose item name matches, so separate stacks read as one
        /// total; an item that is not held gives 0, because Sum of an empty sequence is 0.
        /// </summary>
        static int Count(string item) => Inventory.instance.items.Where(i => i.item.name == item).Sum(i => i.amount);

        static Item Asset(string path) => Resources.Load<Item>(path);

        /// <summary>
        /// Reads the child's own activeSelf flag, not activeInHierarchy. The child must exist,
        /// because transform.Find returns null for an unknown name and the call then throws.
        /// </summary>
        static bool Shown(string path, string child) => Find(path).transform.Find(child).gameObject.activeSelf;

        [Fact]
        public void PointingOutlinesAndNamesAnObjectAndTheInteractKeyPicksItUp()
        {
            PlayNewGame();
            var scrap = Find("Forest/Scrap");
            Point(scrap);
            StandIn.Step();
            Assert.True(scrap.GetComponent<Outline>().enabled);
            // The label shows the item name with the pile size in brackets; this pile holds 2,
            // which the count after pickup confirms.
            Assert.Equal("Scrap (2)", Label("Canvas/Interaction/Label"));

            Hold("F", 0.05f);
            Assert.Equal(2, Count("Scrap"));
            Assert.Null(StandIn.Find("Forest/Scrap"));
            // CollectedScrap rises by one per pickup, not per unit: taking two units gives a stat
            // of 1.
            Assert.Equal(1, AchievementsStats.instance.CollectedScrap);
            Assert.Contains("+2 Scrap", Notices());
            Assert.Null(InteractionInfo.instance.currentInteraction);
            // The label may be null once nothing is targeted, so both null and empty count as
            // cleared.
            Assert.Equal("", Label("Canvas/Interaction/Label") ?? "");

            // With a gamepad there is no pointing. Standing at (3.2, 5.3) must select the Rubbish
            // by position and outline it rather than the nearby Sign, and the label uses the
            // interactable's own GetName.
            ControllerSettings.instance.useGamepad = true;
            Walk(3.2f, 5.3f);
            Assert.True(Find("Forest/Rubbish").GetComponent<Outline>().enabled);
            Assert.False(Find("Forest/Sign").GetComponent<Outline>().enabled);
            Assert.Equal(Find("Forest/Rubbish").GetComponent<Interactable>().GetName(), Label("Canvas/Interaction/Label"));
        }
    
        [Fact]
        public void WalkingOverABubbleTakesItAndAFullInventoryTakesWhatFits()
        {
            PlayNewGame();
            // The bubble of 3 Scrap sits 1.5 units ahead on Z. Holding W for 0.6 seconds walks the
            // player over it, and the whole bubble is taken without pressing F.
            DropManager.instance.DropBubble(Asset("Items/Scrap"), 3, new Vector3(0, 0, 1.5f));
            Hold("W", 0.6f);
            Assert.Equal(3, Count("Scrap"));

            // 190 Wire and 16 Scrap, on top of the 3 Scrap already taken, leave room for just one
            // more unit. The 2-unit pile gives 1, Scrap reaches 16 + 3 + 1 = 20, and the pile
            // keeps 1.
            Inventory.instance.AddItemToInventory(Asset("Items/Wire"), 190);
            Inventory.instance.AddItemToInventory(Asset("Items/Scrap"), 16);
            Walk(2, 1);
            Use("Forest/Scrap");
            Assert.Equal(20, Count("Scrap"));
            Assert.Equal(1, Find("Forest/Scrap").GetComponent<TakeItem>().itemPackage.amount);
            Assert.Contains("+1 Scrap", Notices());
            // A second press with no room left only posts "Full Inventory" and leaves the pile in
            // the scene.
            Hold("F", 0.05f);
            Assert.Contains("Full Inventory", Notices());
            Assert.NotNull(StandIn.Find("Forest/Scrap"));
        }

        [Fact]
        public void TheHotbarPutsTheSlotItemInHandAndEatingFoodAddsWhatTheMenuSays()
        {
            PlayNewGame();
            // The machete lands in hotbar slot 0 and the tomatoes in slot 1. Key "1" selects slot
            // 0 and puts the machete model under RightHand, while key "3" selects an empty slot
            // and clears the hand.
            Inventory.instance.AddItemToInventory(Asset("Items/Machete"), 1);
            Inventory.instance.AddItemToInventory(Asset("Items/Tomato"), 3);
            var hand = PlayerController.instance.transform.Find("RightHand");
            Hold("1", 0.05f);
            Assert.Equal(0, PlayerInventoryNavigation.instance.selectedSlotID);
            Assert.Equal("Machete", hand.GetChild(0).name.Replace("(Clone)", ""));
            Hold("3", 0.05f);
            Assert.Equal(0, hand.childCount);

            Hold("Tab", 0.05f);
            // Hovering Slot2, which holds the tomatoes, makes the character panel show what one
            // tomato would add: +4 food and +2 health.
            StandIn.PointerEnter(Find("Canvas/PlayerGUI/Inventory/Slots/Slot2"));
            StandIn.Step();
            Assert.Equal("+4", Label("Canvas/PlayerMenu/MainWindow/Character/Info/Food/Food"));
            Assert.Equal("+2", Label("Canvas/PlayerMenu/MainWindow/Character/Info/Food/Health"));
            StandIn.PointerExit(Find("Canvas/PlayerGUI/Inventory/Slots/Slot2"));
            Hold("Tab", 0.05f);

            var stats = PlayerStats.instance;
            // Setting both stats to 50 gives a known base. Eating one tomato with key "2" and
            // Mouse1 takes Tomato from 3 to 2, and the test accepts 53 to 54 hunger and 51 to 52
            // health against the advertised +4 and +2.
            stats.currentHunger = 50;
            stats.currentHealth = 50;
            Hold("2", 0.05f);
            Assert.Equal(1, hand.childCount);
            Hold("Mouse1", 0.05f);
            Assert.Equal(2, Count("Tomato"));
            Assert.InRange(stats.currentHunger, 53, 54);
            Assert.InRange(stats.currentHealth, 51, 52);
        }
    
        [Fact]
        public void AChestShowsItsLootMovesItemsBothWaysAndKeepsThemWhenClosed()
        {
            // Slot names in the UI are one-based while slotID is zero-based: Slot1 reads slotID 0
            // and Slot12 reads slotID 11, as the asserts below use them.
            const string Chest = "Canvas/Chest/Window/Slots/Slot", Bag = "Canvas/PlayerGUI/Inventory/Slots/Slot";
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/Wire"), 2);
            var chest = Find("Forest/OldChest").GetComponent<CustomItemContainer>();
            Assert.NotEmpty(chest.items);
            Walk(-4, 6);
            Use("Forest/OldChest");
            Assert.Equal(Find("Forest/OldChest"), InteractionInfo.instance.currentInteraction);
            // Assert.Same checks that the chest's UI slot refers to the very InventoryItem object
            // the chest holds.
            var loot = chest.items.First(i => i.slotID == 0);
            Assert.Same(loot, Find(Chest + "1").GetComponent<Slot>().inventoryItem);

            // The two drags go in opposite directions: chest slot 1 into bag slot 5, and the Wire
            // in bag slot 1 into chest slot 12.
            StandIn.Drag(Find(Chest + "1"), Find(Bag + "5"));
            StandIn.Drag(Find(Bag + "1"), Find(Chest + "12"));
            StandIn.Step();
            Assert.Same(loot.item, Find(Bag + "5").GetComponent<Slot>().inventoryItem.item);
            Assert.True(Find(Chest + "1").GetComponent<Slot>().empty);
            Assert.Equal("Wire", chest.items.Single(i => i.slotID == 11).item.name);
            // Both Wire units moved with the drag, so the bag's count drops from 2 to 0.
            Assert.Equal(0, Count("Wire"));

            // Escape closes the chest window and clears the current interaction.
            Hold("Escape", 0.05f);
            Assert.Null(InteractionInfo.instance.currentInteraction);
            Assert.Null(StandIn.Find("Canvas/Chest/Window"));
            Hold("Escape", 0.05f); // the same key paused the game: resume
            Use("Forest/OldChest");
            // Reopening the chest shows the 2 Wire still in slot 12, so the contents outlast the
            // window.
            Assert.Equal("2", Label(Chest + "12/Amount"));
        }
    
        [Fact]
        public void TheWorkbenchListsRecipesCraftsQuickCraftsAndDropsWhatDoesNotFit()
        {
            const string Table = "Canvas/Table/Window/";
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/Scrap"), 4);
            Inventory.instance.AddItemToInventory(Asset("Items/Electroscrap"), 1);
            Inventory.instance.AddItemToInventory(Asset("Items/IronIngot"), 2);
            Walk(5, 5);
            Use("Forest/Book");
            // Reading the book brings technology to 1, which the Item Radar recipe below asks for;
            // the skills tutorial this opens must be closed before moving on.
            Assert.Equal(1, PlayerSkills.instance.technology);
            CloseTutorial("Skills");

            Walk(20, -16);
            Use("Forest/Workbench");
            var recipes = Find(Table + "Recipes").transform;
            // The workbench lists 5 recipes and opens on Wire.
            Assert.Equal(5, recipes.childCount);
            Assert.Equal("Wire", Label(Table + "Name"));
            // Recipe 3 is the Item Radar. Its first requirement shows 0 of 2 held, its second
            // shows 4 of 2 (matching the 4 Scrap added), and it needs technology 1.
            Click(recipes.GetChild(3).gameObject);
            Assert.Equal("Item Radar", Label(Table + "Name"));
            Assert.Equal("0 / 2", Label(Table + "Required/Required1/Amount"));
            Assert.Equal("4 / 2", Label(Table + "Required/Required2/Amount"));
            Assert.Equal("1", Label(Table + "Technology"));

            // Quick craft turns the single Electroscrap into 1 Wire, so the first requirement
            // reads 1 / 2, and a full craft still fails with a notice and no Radar.
            Click(Table + "QuickCraft/QuickCraft1/Craft");
            Assert.Equal(1, Count("Wire"));
            Assert.Equal(0, Count("Electroscrap"));
            Assert.Equal("1 / 2", Label(Table + "Required/Required1/Amount"));
            Click(Table + "Craft");
            Assert.Contains("You can't craft it", Notices());
            Assert.Equal(0, Count("Radar"));

            // 300 Oil fills the bag. Crafting recipe 2 then takes 2 of the 4 Scrap, and the
            // EmptyBucket turns up in the world as a TakeItem rather than in the bag.
            Inventory.instance.AddItemToInventory(Asset("Items/Oil"), 300);
            Click(recipes.GetChild(2).gameObject);
            Click(Table + "Craft");
            Assert.Equal(2, Count("Scrap"));
            Assert.Contains(Object.FindObjectsOfType<TakeItem>(), t => t.itemPackage.item == Asset("Items/EmptyBucket"));
            Click(Table + "Close");
            // Half a second of frames lets the window close before it is looked up again.
            StandIn.Run(0.5f);
            Assert.Null(StandIn.Find(Table));
            Assert.Null(InteractionInfo.instance.currentInteraction);

            Walk(31, -16);
            Use("Forest/Forge");
            // The same window now lists the forge's 3 recipes, and recipe 1 crafts one Helmet from
            // what is left.
            Assert.Equal(3, recipes.childCount);
            Click(recipes.GetChild(1).gameObject);
            Click(Table + "Craft");
            Assert.Equal(1, Count("Helmet"));
            Click(Table + "Close");
            Use("Forest/AlchemyTable");
            // The alchemy table is used right after the forge, from the same spot, and opens on
            // Herbal Tea.
            Assert.Equal("Herbal Tea", Label(Table + "Name"));
        }
    
        /// <summary>
        /// Hotbar slots are zero-based and the number keys one-based: Select(0) presses "1" and
        /// Select(4) presses "5".
        /// </summary>
        static void Select(int slot) => Hold((slot + 1).ToString(), 0.05f);

        [Fact]
        public void ThePotTheCanMakerAndTheSeedMakerTurnOneUnitEachIntoTheirProduct()
        {
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/Carrot"), 6);
            Inventory.instance.AddItemToInventory(Asset("Items/Tomato"), 5);
            Inventory.instance.AddItemToInventory(Asset("Items/Wire"), 1);
            Walk(28, -16);
            // Slot 4 is empty, which gives "Select Item", and slot 2 holds Wire, which gives
            // "Wrong Item". Slots 0 and 1 hold Carrot and Tomato.
            Select(4);
            Use("Forest/Campfire");
            Assert.Contains("Select Item", Notices());
            Select(2);
            Use("Forest/Campfire");
            Assert.Contains("Wrong Item", Notices());
            // Two carrots and one tomato go into the pot one use at a time. The pot then holds
            // three entries of amount 1, and Carrot falls from 6 to 4.
            Select(0);
            Use("Forest/Campfire");
            Use("Forest/Campfire");
            Select(1);
            Use("Forest/Campfire");
            var pot = Find("Forest/Campfire").GetComponent<CookingInteraction>();
            Assert.Equal(new[] { 1, 1, 1 }, pot.items.Select(i => i.amount));
            Assert.Equal(4, Count("Carrot"));
            // A use with the pot filled starts cooking but gives nothing yet; after 20 seconds the
            // next use hands out the stew and empties the pot.
            Use("Forest/Campfire");
            Assert.Equal(0, Count("VegetableStew"));
            StandIn.Run(20f);
            Use("Forest/Campfire");
            Assert.Equal(1, Count("VegetableStew"));
            Assert.Empty(pot.items);

            Walk(-12, 8);
            // Slot 1 is still selected, so three uses put three tomatoes in (Tomato goes from 5 −
            // 1 = 4 down to 1), and the fourth use takes out one SmallCan.
            for (int i = 0; i < 3; i++) Use("Forest/CanMaker");
            var canMaker = Find("Forest/CanMaker").GetComponent<CanMakerInteraction>();
            Assert.Equal(new[] { 1, 1, 1 }, canMaker.Save().itemsData.Select(i => i.amount));
            Assert.Equal(1, Count("Tomato"));
            Use("Forest/CanMaker");
            Assert.Equal(1, Count("SmallCan"));

            Walk(-10, 8);
            Select(0);
            // One Carrot becomes 3 CarrotSeeds, so Carrot goes from 4 to 3; the Wire in slot 2 is
            // refused.
            Use("Forest/SeedMaker");
            Assert.Equal(3, Count("CarrotSeeds"));
            Assert.Equal(3, Count("Carrot"));
            Select(2);
            Use("Forest/SeedMaker");
            Assert.Contains("Wrong Item", Notices());
        }
    
        [Fact]
        public void WearingArmorAndABackpackItemChangesDefenseAndTheModel()
        {
            const string Window = "Canvas/PlayerMenu/MainWindow/Character/", Bag = "Canvas/PlayerGUI/Inventory/Slots/Slot";
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Resources.Load<Item>("Armor/Helmet"), 1);
            Inventory.instance.AddItemToInventory(Resources.Load<Item>("Armor/Jacket"), 1);
            Inventory.instance.AddItemToInventory(Resources.Load<Item>("BackpackItems/BackpackLamp"), 1);
            var player = PlayerController.instance.transform;
            Hold("Tab", 0.05f);

            // The helmet dropped on the second armor slot is refused and stays in bag slot 1. It
            // then fits slot 1, the jacket fits slot 2, and the lamp fits the backpack slot.
            StandIn.Drag(Find(Bag + "1"), Find(Window + "Armor/Slots/Slot2"));
            Assert.Empty(PlayerArmor.instance.armorInventory.items);
            StandIn.Drag(Find(Bag + "1"), Find(Window + "Armor/Slots/Slot1"));
            StandIn.Drag(Find(Bag + "2"), Find(Window + "Armor/Slots/Slot2"));
            StandIn.Drag(Find(Bag + "3"), Find(Window + "Backpack/Slots/Slot1"));
            StandIn.Step();
            // With both pieces on, Defense reads 15 and the bag is empty. The Hat mesh is hidden,
            // two ArmorInfo models sit under Body, and the lamp adds one player light named
            // Backpack.
            Assert.Equal("15", Label(Window + "Defense"));
            Assert.Empty(Inventory.instance.items);
            Assert.False(player.Find("Hat").GetComponent<SkinnedMeshRenderer>().enabled);
            Assert.Equal(2, player.Find("Body").GetComponentsInChildren<ArmorInfo>().Length);
            Assert.NotNull(PlayerBackpackExtensions.instance.itemParent.GetComponentInChildren<BackpackLamp>());
            Assert.Equal("Backpack", Assert.Single(LightManager.instance.playerLights));

            // Hovering the jacket's slot shows its own defense of 10. Dragging the lamp back to
            // the bag removes its light.
            StandIn.PointerEnter(Find(Window + "Armor/Slots/Slot2"));
            StandIn.Step();
            Assert.Equal("Jacket", Label(Window + "Info/Name"));
            Assert.Equal("10", Label(Window + "Info/Armor/Defense"));
            StandIn.Drag(Find(Window + "Backpack/Slots/Slot1"), Find(Bag + "1"));
            StandIn.Step();
            Assert.Empty(LightManager.instance.playerLights);
        }
    
        [Fact]
        public void TakingABlueprintUnlocksItsBuildingAndTheGunPlacesIt()
        {
            PlayNewGame();
            // Taking the blueprint adds this exact Workbench asset to the known blueprints and
            // removes the pickup from the scene.
            var workbench = Resources.Load<CraftingItem>("CraftingItems/Workbench");
            Walk(22, 28);
            Use("Forest/Blueprint");
            Assert.Contains(workbench, BlueprintManager.instance.blueprints);
            Assert.Null(StandIn.Find("Forest/Blueprint"));

            // B puts the BuildingGun in hand, and the world point (24, 0, 26) is turned into a
            // screen point for placing.
            Hold("B", 0.05f);
            Assert.Equal("BuildingGun", PlayerController.instance.transform.Find("RightHand").GetChild(0).name.Replace("(Clone)", ""));
            PlaceFirstBuilding(Camera.main.WorldToScreenPoint(new Vector3(24, 0, 26)));
            var built = Find("BuiltItems").transform;
            Assert.Equal(1, built.childCount);
            // Exactly one built item appears under BuiltItems, and it refers to the same Workbench
            // asset.
            Assert.Same(workbench, built.GetChild(0).GetComponent<BuiltItem>().craftingItem);
            Assert.Single(BuildingMode.instance.builtItems);
        }

        [Fact]
        public void AnEmptyBucketFillsAtTheWellAndTheTankFillsAndEmpties()
        {
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/EmptyBucket"), 1);
            // UI Slot1 holds the bucket, and its item is compared by reference against the loaded
            // assets.
            var slot = Find("Canvas/PlayerGUI/Inventory/Slots/Slot1").GetComponent<Slot>();
            Walk(-6, 8);
            Use("Forest/Well");
            Assert.Same(Asset("Items/WaterBucket"), slot.inventoryItem.item);

            Walk(-14, 8);
            // The tank takes the water: the bucket empties and Level1 shows. Using it again
            // refills the bucket, Level0 shows, and Level1 is no longer found.
            Use("Forest/Tank");
            Assert.Same(Asset("Items/EmptyBucket"), slot.inventoryItem.item);
            Assert.True(Find("Forest/Tank/Level1").activeSelf);
            Use("Forest/Tank");
            Assert.Same(Asset("Items/WaterBucket"), slot.inventoryItem.item);
            Assert.True(Find("Forest/Tank/Level0").activeSelf);
            Assert.Null(StandIn.Find("Forest/Tank/Level1"));
        }

        [Fact]
        public void HoldingTheRadarOutlinesNearbyPickups()
        {
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/Radar"), 1);
            var outline = Find("Forest/Scrap").GetComponent<Outline>();
            // Mouse1 is held for a full second with the radar in the bag, and the scrap is
            // outlined; after release, one frame is enough for the outline to go off.
            StandIn.PressKey("Mouse1");
            StandIn.Run(1f);
            Assert.True(outline.enabled);
            StandIn.ReleaseKey("Mouse1");
            StandIn.Step();
            Assert.False(outline.enabled);
        }
    
        [Fact]
        public void BatteriesPowerTheFurnaceRefineryDrillLampAndWaterer()
        {
            const string Machines = "Forest/Camp/Base/Machines/";
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Asset("Items/IronOre"), 1);
            Inventory.instance.AddItemToInventory(Asset("Items/MythrilOre"), 1);
            // Before any machine is used, the refinery's Ready, the repeller's Particle and the
            // lamp's Light are all hidden.
            foreach (var (machine, part) in new[] { ("Refinery", "Ready"), ("Repeller", "Particle"), ("Lamp", "Light") })
                Assert.False(Shown(Machines + machine, part));
            Walk(25, -16);
            // The furnace's BoltIcon starts hidden, and smelting takes the iron ore with a "-1
            // Iron Ore" notice.
            Assert.False(Shown("Forest/Furnace", "BoltIcon"));
            Use("Forest/Furnace");
            Assert.Equal(0, Count("IronOre"));
            Assert.Contains("-1 Iron Ore", Notices());
            // With the battery at 0, the smelt still finishes after 20.5 seconds and the ingot is
            // taken. 1.5 seconds later the BoltIcon shows, and the furnace then leaves the Mythril
            // Ore in slot 1 untouched.
            Find("Forest/Battery").GetComponent<Battery>().amount = 0; // run down
            StandIn.Run(20.5f);
            Assert.True(Find("Forest/Furnace/ReadyIcon").activeSelf);
            Use("Forest/Furnace");
            Assert.Equal(1, Count("IronIngot"));
            StandIn.Run(1.5f);
            Assert.True(Shown("Forest/Furnace", "BoltIcon"));
            Select(1);
            Use("Forest/Furnace");
            Assert.Equal(1, Count("MythrilOre"));

            Walk(25, -29);
            Use("Forest/Oil");
            Select(2);
            Use(Machines + "Refinery");
            Use(Machines + "Drill");
            Assert.Equal(1, Count("Oil"));
            // After the refinery and the drill are used, one Oil is left in the bag, and 50.5
            // seconds later the refinery gives 1 Fuel.
            StandIn.Run(50.5f);
            Use(Machines + "Refinery");
            Assert.Equal(1, Count("Fuel"));
            // The drill's output is the single TakeItem named "Item". Its item and amount are read
            // before pickup, so the count can be checked whatever it holds.
            var drop = Object.FindObjectsOfType<TakeItem>().Single(t => t.name == "Item");
            var (item, amount) = (drop.itemPackage.item.name, drop.itemPackage.amount);
            Point(drop.gameObject);
            Hold("F", 0.05f);
            Assert.Equal(amount, Count(item));

            Walk(35, -28);
            Use(Machines + "Lamp");
            // Using the lamp turns its Light on, and the watering machine reports energy with its
            // Bolt icon hidden.
            Assert.True(Find(Machines + "Lamp/Light").activeSelf);
            Assert.True(Find(Machines + "WateringMachine").GetComponent<WateringMachineInteraction>().hasEnergy);
            Assert.False(Shown(Machines + "WateringMachine", "Bolt"));
        }
    
        [Fact]
        public void SeedsPlantedAndWateredByBucketOrMachineGrowIntoFoodForTheHarvest()
        {
            const string Bed = "BuiltItems/GardenBed(Clone)";
            PlayNewGame();
            Inventory.instance.AddItemToInventory(Resources.Load<Item>("FarmItems/CarrotSeeds"), 2);
            Inventory.instance.AddItemToInventory(Asset("Items/WaterBucket"), 1);
            Walk(33, -30);
            // Taking the garden bed blueprint and then planting one seed in the scene's own bed
            // takes seeds from 2 to 1.
            Use("Forest/GardenBedBlueprint");
            Select(0);
            Use("Forest/GardenBed");
            Assert.Equal(1, Count("CarrotSeeds"));

            Walk(24, -16);
            Hold("B", 0.05f);
            PlaceFirstBuilding(Camera.main.WorldToScreenPoint(new Vector3(24, 0, -14)));
            Hold("B", 0.05f);
            Select(0);
            Use(Bed);
            Assert.Equal(0, Count("CarrotSeeds"));
            // Planting the last seed puts a Sprout under the new bed, and 10.5 seconds later its
            // WaterIcon shows.
            Assert.NotNull(StandIn.Find(Bed + "/Sprout(Clone)"));
            StandIn.Run(10.5f);
            Assert.True(Shown(Bed, "WaterIcon"));

            // Select(1) is UI Slot2. Watering uses the WaterBucket there, leaves an EmptyBucket
            // and hides the WaterIcon.
            Select(1);
            Use(Bed);
            Assert.Same(Asset("Items/EmptyBucket"), Find("Canvas/PlayerGUI/Inventory/Slots/Slot2").GetComponent<Slot>().inventoryItem.item);
            Assert.False(Shown(Bed, "WaterIcon"));
            // 29 seconds after watering the bed only says "Still growing"; 1.5 seconds more, 30.5
            // in all, and a use harvests 1 Carrot.
            StandIn.Run(29f);
            Use(Bed);
            Assert.Equal(0, Count("Carrot"));
            Assert.Contains("Still growing", Notices());
            StandIn.Run(1.5f);
            Use(Bed);
            Assert.Equal(1, Count("Carrot"));
            // The first bed, never watered by hand, also yields a Carrot, for 2 in all.
            Walk(33, -30);
            Use("Forest/GardenBed");
            Assert.Equal(2, Count("Carrot"));
        }
    }
}
