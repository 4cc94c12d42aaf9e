/*
 * Lays out the main scene's world in code: ground slabs with a stepped pit, four biome roots
 * handed to an ObjectActivator, then the quest objects, machines, base camp, places and enemies,
 * most of them under the Forest root. World runs after the player and the HUD, because Marker
 * takes the Map found in the scene and fails without one. Places finds the ObjectActivator made at
 * the start of World to reach the Desert root. The helpers Ground, Trigger and Add keep the shared
 * layer, collider and component setup in one place, and Pools turns the tags PoolPrefabs
 * registered into ObjectPooler pools.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The world: the ground, the biome sets, and one of each world object. The quest objects
        /// match the quest data (NPC 501, battery giver 1, switch 1, base 1, gate 1, filter 1, boss 1).
        /// </summary>
        static void World()
        {
            // The ground leaves the mine's pit open (x 46 to 56, z 49 to 64.5).
            foreach (var (x, z, size) in new[] { (0f, -151f, 400f), (0f, 264.5f, 400f), (-77f, 56.75f, 246f), (128f, 56.75f, 144f) })
                Ground("Ground", "Ground", x, z, size);
            // Path, water and camp floor are small squares whose tags pick the footstep sound;
            // Ground lifts them 0.01 above the main ground.
            Ground("Path", "Path", 0, -6, 4);
            Ground("Water", "WaterSound", -6, -6, 4);
            Ground("CampFloor", "MetalSound", 30, -20, 6);
            // The pit: steps of 0.25 lead down from its north side to its floor at -3, below the oxygen line.
            for (int i = 1; i <= 12; i++)
            {
                // Step i has its top at -0.25i. Steps 1 to 11 are 0.5 deep strips centred at z
                // 64.75 - 0.5i, so step 1 covers 64 to 64.5 and step 11 covers 59 to 59.5. Step 12
                // is the 10 by 10 floor centred at z 54, covering 49 to 59 with its top at -3. At
                // x 51 every step spans x 46 to 56.
                var pit = At(Go("Pit", null, typeof(BoxCollider)), 51, -0.25f * i, i < 12 ? 64.75f - 0.5f * i : 54);
                pit.tag = "Ground";
                // The pit uses layer 8 and the Ground tag, like the slabs around it.
                pit.layer = 8;
                Set(pit.GetComponent<BoxCollider>(), ("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(10, 1, i < 12 ? 0.5f : 10)));
            }
            var forest = Go("Forest", null);
            // The entries are in the order Forest, Desert, RedDesert, Swamp; Places takes index 1
            // as the Desert root.
            Set(new GameObject("ObjectActivator").AddComponent<ObjectActivator>(), ("biomes", new[]
            {
                new BiomeActivator { biomeType = BiomeType.Forest, biomeObjects = forest },
                new BiomeActivator { biomeType = BiomeType.Desert, biomeObjects = Go("Desert", null) },
                new BiomeActivator { biomeType = BiomeType.RedDesert, biomeObjects = Go("RedDesert", null) },
                new BiomeActivator { biomeType = BiomeType.Swamp, biomeObjects = Go("Swamp", null) },
            }));

            // The name contains a slash, so Usable loads Quests/Npcs/Engineer as it stands rather
            // than under InteractableItems.
            var npc = At(Usable("Engineer", forest, "Quests/Npcs/Engineer", typeof(Animator), typeof(NpcInteraction)), 10, 0, 10);
            Set(npc.GetComponent<NpcInteraction>(), ("mark", Inactive(Go("Mark", npc))));
            // Order matters: Machines instantiates the building prefabs ItemPrefabs registered,
            // BaseCamp and Places call Marker, and Places reads the ObjectActivator made above.
            QuestObjects(forest);
            Machines(forest);
            BaseCamp(forest);
            Places(forest);
            Enemies(forest);
        }

        /// <summary>A flat piece of ground on layer 8 whose tag gives the footstep sound; the pieces lie a little above the ground.</summary>
        static void Ground(string name, string tag, float x, float z, float size)
        {
            // Main ground sits at y 0 and any other tag at 0.01, so an overlapping square lies on
            // top. The box is centred half a unit down, so its top is at the object's y; a size of
            // 4 spans 2 each way.
            var ground = At(Go(name, null, typeof(BoxCollider)), x, tag == "Ground" ? 0 : 0.01f, z);
            ground.tag = tag;
            ground.layer = 8;
            Set(ground.GetComponent<BoxCollider>(), ("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(size, 1, size)));
        }

        static Item ItemAsset(string path) => Resources.Load<Item>(path);

        /// <summary>
        /// Reuses the component if the object already has one, as it does when Usable was given
        /// that type, otherwise adds it; then sets the fields and returns it.
        /// </summary>
        static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component => Set(go.GetComponent<T>() ?? go.AddComponent<T>(), fields);

        /// <summary>The objects the quest steps name: the quest items, the generator and its switch, the blueprint, the gate and the filter.</summary>
        static void QuestObjects(GameObject forest)
        {
            // Both quest items use the OldCrate interactable asset and carry their quest Item with
            // an empty help list.
            Add<TakeQuestItem>(At(Usable("OldBattery", forest, "OldCrate", typeof(TakeQuestItem)), 14, 0, 8), ("getItemName", true),
                ("item", ItemAsset("Quests/Items/OldBattery")), ("showHelp", new string[0]), ("pickUpSound", new AudioClip()));
            Add<TakeQuestItem>(At(Usable("TeleportPart", forest, "OldCrate", typeof(TakeQuestItem)), 60, 0, 60), ("getItemName", true),
                ("item", ItemAsset("Quests/Items/TeleportPart")), ("showHelp", new string[0]), ("pickUpSound", new AudioClip()));

            // Giving OldBattery to the generator shows its Battery child and hides Socket; the
            // switch stands two units away at the same z.
            var generator = At(Usable("Generator", forest, "Generator", typeof(GiveQuestShow)), 16, 0, 14);
            Add<GiveQuestShow>(generator, ("id", 1), ("requiredItem", ItemAsset("Quests/Items/OldBattery")), ("addSound", new AudioClip()),
                ("mark", Inactive(Go("Mark", generator))), ("showObject", Go("Battery", generator)), ("hideObject", Go("Socket", generator)),
                ("giveQuestEvents", new GiveQuestShow.GiveQuestEvent[0]));
            // The door is a plain object with its own Animator; the switch holds it and the
            // trigger names Switch and Open.
            var door = Go("Door", forest, typeof(Animator));
            var lever = At(Usable("Switch", forest, "Switch", typeof(Animator), typeof(SwitchDoor)), 18, 0, 14);
            Add<SwitchDoor>(lever, ("switch_id", 1), ("door", door), ("triggerSwitch", "Switch"), ("triggerDoor", "Open"),
                ("switchSound", new AudioClip()), ("mark", Inactive(Go("Mark", lever))));

            // A blueprint for each building: the workbench's is the one the quest asks for.
            foreach (var (building, x, z) in new[] { ("Workbench", 22f, 30f), ("Chest", 0f, 8f), ("Furnace", 24f, -18f), ("GardenBed", 31f, -31f), ("Campfire", -18f, 14f) })
                Add<TakeBlueprint>(At(Usable(building == "Workbench" ? "Blueprint" : building + "Blueprint", forest, "OldCrate", typeof(TakeBlueprint)), x, 0, z),
                    ("craftingItem", Resources.Load<CraftingItem>("CraftingItems/" + building)), ("showHelp", new string[0]), ("pickUpSound", new AudioClip()));

            // The gate takes a single requirement, the GateRequired component Add returns for the
            // GateLock, which asks for an IronIngot.
            var gate = At(Usable("Gate", forest, "Gate", typeof(GateInteraction)), 40, 0, 40);
            var slot = At(Usable("GateLock", forest, "Gate", typeof(GateRequired)), 42, 0, 40);
            var required = Add<GateRequired>(slot, ("mark", Inactive(Go("Mark", slot))), ("requiredItem", ItemAsset("Items/IronIngot")),
                ("addAudio", new AudioClip()));
            Add<GateInteraction>(gate, ("GateID", 1), ("gateAnimator", Go("Doors", gate).AddComponent<Animator>()),
                ("gateRequireds", new[] { required }), ("smokeParticle", Go("Smoke", gate).AddComponent<ParticleSystem>()));

            // The filter needs 3 Scrap and 1 Wire, with a research time of 2.
            var filter = At(Usable("OxygenFilter", forest, "OxygenFilter", typeof(FilterInteraction)), 45, 0, 50);
            Add<FilterInteraction>(filter, ("id", 1), ("addSound", new AudioClip()), ("notifSound", new AudioClip()), ("mark", Inactive(Go("Mark", filter))),
                ("particles", Go("Particles", filter)), ("researchTime", 2f), ("requiredItems", new List<FilterRequired>
                {
                    new FilterRequired { item = ItemAsset("Items/Scrap"), requiredAmount = 3 },
                    new FilterRequired { item = ItemAsset("Items/Wire"), requiredAmount = 1 },
                }));
            // The mine's camp lies below the first oxygen line: it can be switched on once the filter is repaired.
            var mineCamp = At(Usable("MineCampSwitch", forest, "Switch", typeof(Animator), typeof(BaseInteraction)), 48, -3, 50);
            // Base 2 stands at (48, -3, 50), inside the pit's floor (x 46 to 56, z 49 to 59) and
            // level with its top at -3; it is centred on its own transform with radius 10.
            Add<BaseInteraction>(mineCamp, ("baseID", 2), ("baseCenter", mineCamp.transform), ("radius", 10f),
                ("baseLamp", Go("Lamp", mineCamp, typeof(Animator))), ("sign", Go("Sign", mineCamp)), ("switchSound", new AudioClip()));

            // The second GiveQuestShow, id 2, takes the TeleportPart picked up at (60, 0, 60) and
            // shows the Part child; it is given no hide object.
            var socket = At(Usable("TeleportSocket", forest, "TeleportSocket", typeof(GiveQuestShow)), 52, 0, 10);
            Add<GiveQuestShow>(socket, ("id", 2), ("requiredItem", ItemAsset("Quests/Items/TeleportPart")), ("addSound", new AudioClip()),
                ("mark", Inactive(Go("Mark", socket))), ("showObject", Go("Part", socket)), ("giveQuestEvents", new GiveQuestShow.GiveQuestEvent[0]));
        }

        /// <summary>The world's machines, crafting places and pickups, one of each kind.</summary>
        static void Machines(GameObject forest)
        {
            // The garden bed lies within the watering machine's 5 units.
            foreach (var (name, x, z) in new[] { ("Workbench", 20f, -14f), ("Chest", 22f, -14f), ("GardenBed", 33f, -28f), ("Furnace", 26f, -14f), ("Campfire", 28f, -14f) })
                At(Object.Instantiate(StandIn.GetPrefab(name), forest.transform), x, 0, z).name = name;
            // Forge and Alchemy tables are built in place rather than from a prefab, two units
            // apart at z -14, and told apart by their TableItemType.
            foreach (var (name, type, x) in new[] { ("Forge", TableItemType.Forge, 30f), ("AlchemyTable", TableItemType.Alchemy, 32f) })
                Add<TableInteraction>(At(Usable(name, forest, name, typeof(TableInteraction)), x, 0, -14), ("type", type));
            // The furnace's battery, within the 5 units EnergyUser searches.
            Add<Battery>(At(Usable("Battery", forest, "Battery", typeof(Battery)), 27.5f, 0, -17), ("amount", 50));
            // Unlike the Chest prefab, this chest uses the Chest interactable asset directly and
            // gets a LootGenerator set to the Forest biome.
            var chest = At(Usable("OldChest", forest, "Chest", typeof(Animator), typeof(CustomItemContainer), typeof(LootGenerator), typeof(ChestInteraction)), -4, 0, 8);
            Add<LootGenerator>(chest, ("biomeType", BiomeType.Forest));
            Add<ChestInteraction>(chest, ("openSound", new AudioClip()));

            // The splash effect is a child of Forest, not of the well.
            Add<WellInteraction>(At(Usable("Well", forest, "Well", typeof(WellInteraction)), -6, 0, 10), ("waterSound", new AudioClip()),
                ("splashEffect", Go("Splash", forest).AddComponent<ParticleSystem>()), ("waterBucket", ItemAsset("Items/WaterBucket")));
            // The bed's icon is a 2 by 2 texture from Art, and it is set to renew health.
            Add<BedInteraction>(At(Usable("Bed", forest, "Bed", typeof(BedInteraction)), -8, 0, 12), ("icon", Art("BedIcon")), ("renewHealth", true));
            Add<SignInteraction>(At(Usable("Sign", forest, "Sign", typeof(SignInteraction)), 2, 0, 6));
            Add<PointlessInteraction>(At(Usable("Rubbish", forest, "OldCrate", typeof(PointlessInteraction)), 4, 0, 6), ("sayName", true));
            Add<BookInteraction>(At(Usable("Book", forest, "Book", typeof(BookInteraction)), 6, 0, 6), ("skillType", BookInteraction.SkillType.Technology));
            Add<SeedMakerInteraction>(At(Usable("SeedMaker", forest, "SeedMaker", typeof(SeedMakerInteraction)), -10, 0, 10), ("addAudio", new AudioClip()));
            var canMaker = At(Usable("CanMaker", forest, "CanMaker", typeof(CanMakerInteraction)), -12, 0, 10);
            // Status icons, can items and can graphics are each three entries, the last two
            // ordered Small, Medium, Large.
            Add<CanMakerInteraction>(canMaker, ("statusIcons", new[] { Go("Empty", canMaker), Go("Working", canMaker), Go("Ready", canMaker) }),
                ("soundClip", new AudioClip()), ("canItems", new[] { ItemAsset("Items/SmallCan"), ItemAsset("Items/MediumCan"), ItemAsset("Items/LargeCan") }),
                ("canGraphics", new[] { Go("Small", canMaker), Go("Medium", canMaker), Go("Large", canMaker) }));
            var tank = At(Usable("Tank", forest, "Tank", typeof(TankInteraction)), -14, 0, 10);
            // Five water level icons, Level0 to Level4; the tank's addItem is the WaterBucket the
            // well hands out and its takeItem the EmptyBucket the garden bed uses.
            Add<TankInteraction>(tank, ("waterLevelIcons", new[] { Go("Level0", tank), Go("Level1", tank), Go("Level2", tank), Go("Level3", tank), Go("Level4", tank) }),
                ("addItem", ItemAsset("Items/WaterBucket")), ("takeItem", ItemAsset("Items/EmptyBucket")), ("soundClip", new AudioClip()));
            // The pickups: the scrap, and what a machine, a recipe or the pot takes that no loot or machine gives.
            foreach (var (item, x, z) in new[] { ("Scrap", 3f, 3f), ("Oil", 27f, -29f), ("Carrot", 22f, -11f), ("Tomato", 24f, -11f), ("RedHerb", -2f, 12f), ("BlueHerb", 0f, 12f),
                ("MythrilOre", 16f, -11f), ("Meteorite", 18f, -11f) })
                Add<TakeItem>(At(Usable(item, forest, "OldCrate", typeof(TakeItem)), x, 0, z), ("getItemName", true), ("pickUpSound", new AudioClip()),
                    ("itemPackage", new ItemPackage { item = ItemAsset("Items/" + item), amount = 2, damaged = 100 }));
            // EndProlog stands apart at (80, 0, 80) and takes no fields.
            At(Usable("EndProlog", forest, "EndProlog", typeof(EndPrologInteraction)), 80, 0, 80);
        }

        /// <summary>A marker on the big map for a world place (a teleport machine, a base, an area).</summary>
        static MapMarker Marker(string name, int id, Transform world, TeleportMachineInteraction machine = null, BuildingBase camp = null)
        {
            // Takes the first Map found, so one must already be in the scene; with none the empty
            // array index throws.
            var map = Object.FindObjectsOfType<Map>()[0];
            var marker = UI(name, map.markersParent.gameObject, typeof(RawImage));
            // Where the map puts a world point, as it does the player's marker.
            var position = world.position - map.worldCenter.position;
            // World x becomes marker x and world z becomes marker y: a point 10 east and 20 north
            // of worldCenter lands at (10, 20) times MapScale.
            marker.transform.localPosition = new Vector3(position.x * map.MapScale, position.z * map.MapScale, 0);
            // lastPositionMap starts as the same world transform, and each marker made here is set
            // to the Forest biome.
            return Set(marker.AddComponent<MapMarker>(), ("activeIcon", Art("MarkerActive")), ("unactiveIcon", Art("MarkerInactive")), ("id", id),
                ("name", name), ("worldPos", world), ("lastPositionMap", world), ("biomeType", BiomeType.Forest),
                ("teleportMachine", machine), ("buildingBase", camp));
        }

        static GameObject Trigger(string name, GameObject parent, float radius, params System.Type[] components)
        {
            var trigger = Go(name, parent, typeof(SphereCollider));
            // Triggers use layer 9: a trigger sphere of the given radius, followed by the given
            // scripts.
            trigger.layer = 9;
            Set(trigger.GetComponent<SphereCollider>(), ("isTrigger", true), ("radius", radius));
            foreach (var type in components) trigger.AddComponent(type);
            return trigger;
        }

        /// <summary>
        /// The base camp: its trigger with the raid timer, the base with its raid spawner, the camp
        /// switch, lamps and raid indicator, and the powered machines with their batteries.
        /// </summary>
        static void BaseCamp(GameObject forest)
        {
            // The camp trigger's radius 15 matches the base radius below, and both are centred on
            // (30, 0, -20) since Base is a child at local zero.
            var area = At(Trigger("Camp", forest, 15, typeof(AreaTriggerBase)), 30, 0, -20);
            var camp = Go("Base", area);
            var baseLights = Go("BaseLights", camp);
            var lightBase = Set(baseLights.AddComponent<LightBase>(), ("greenLight", Go("Green", baseLights)), ("yellowLight", Inactive(Go("Yellow", baseLights))),
                ("redLight", Inactive(Go("Red", baseLights))));
            // The base is given the LightBase made above, and LightBase is given the base right
            // after, so the two refer to each other.
            var building = Set(camp.AddComponent<BuildingBase>(), ("attackTime", 900f), ("baseID", 1), ("radius", 15f), ("grid", Go("Grid", camp)),
                ("lights", new[] { lightBase }));
            Set(lightBase, ("buildingBase", building));
            // One raid spawn point at (36, 0, -52), 32 units south of the camp centre.
            Set(camp.AddComponent<RaidSpawner>(), ("raidSettings", Resources.Load<RaidSettings>("RaidSettings/BaseRaid")),
                ("spawnPositions", new[] { At(Go("RaidSpawn", camp), 36, 0, -52).transform }));
            var indicator = Go("RaidIndicator", camp);
            Set(indicator.AddComponent<RaidIndicator>(), ("lightGreen", Go("Green", indicator)), ("lightYellow", Inactive(Go("Yellow", indicator))),
                ("lightRed", Inactive(Go("Red", indicator))));
            // The camp switch is parented under Base, but At sets its world position to (32, 0,
            // -18).
            var lamp = At(Usable("CampSwitch", camp, "Switch", typeof(Animator), typeof(BaseInteraction)), 32, 0, -18);
            Add<BaseInteraction>(lamp, ("baseID", 1), ("baseCenter", camp.transform), ("radius", 15f), ("baseLamp", Go("Lamp", lamp, typeof(Animator))),
                ("sign", Go("Sign", lamp)), ("switchSound", new AudioClip()));
            // Marker id 60 carries the camp's BuildingBase; the teleport machine's marker is 61
            // and the mine's 62.
            Set(area.GetComponent<AreaTriggerBase>(), ("mapMarker", Marker("Camp", 60, camp.transform, camp: building)));

            var machines = Go("Machines", camp);
            // The third battery powers the turret, which stands on the raiders' way in from their spawn point; the fourth the watering machine and the lamp.
            foreach (var (name, x, z) in new[] { ("Battery1", 26f, -24f), ("Battery2", 27f, -24f), ("Battery3", 28f, -44f), ("Battery4", 35f, -24f) })
                Add<Battery>(At(Usable(name, machines, "Battery", typeof(Battery)), x, 0, z), ("amount", 50));
            // Each powered machine gets Animator, SpriteRenderer and EnergyUser before its own
            // script, and the EnergyUser needs 1 energy, checked every 1.
            GameObject Powered(string name, float x, float z, params System.Type[] components)
            {
                var types = new List<System.Type> { typeof(Animator), typeof(SpriteRenderer), typeof(EnergyUser) };
                types.AddRange(components);
                var go = At(Usable(name, machines, name, types.ToArray()), x, 0, z);
                Add<EnergyUser>(go, ("requiredEnergy", 1), ("checkTime", 1f));
                return go;
            }
            // The drill at (24, -26) is about 2.83 from Battery1 at (26, -24), and the refinery at
            // (26, -26) is 2 from it.
            var drill = Powered("Drill", 24, -26, typeof(DrillInteraction));
            // The one loot point sits at (24, 0, -28), two units south of the drill.
            Add<DrillInteraction>(drill, ("boltIcon", Go("Bolt", drill)), ("Loot", new[] { ItemAsset("Items/IronOre"), ItemAsset("Items/Scrap") }),
                ("spawnLootPoints", new[] { At(Go("LootPoint", drill), 24, 0, -28).transform }), ("soundClip", new AudioClip()));
            var refinery = Powered("Refinery", 26, -26, typeof(RafineryInteraction));
            Add<RafineryInteraction>(refinery, ("boltIcon", Go("Bolt", refinery)), ("readyIcon", Inactive(Go("Ready", refinery))),
                ("requiredItem", ItemAsset("Items/Oil")), ("readyItem", ItemAsset("Items/Fuel")), ("soundClip", new AudioClip()));
            // Its view trigger (radius 8) stays clear of the camp trigger, which any trigger entering would set off.
            var turret = Powered("Turret", 30, -44, typeof(TurretInteraction));
            // The turret top, its raycast point and its shot particle all hang under the Top
            // child.
            var top = Go("Top", turret, typeof(MeshRenderer));
            var shot = Go("Shot", top, typeof(ParticleSystem), typeof(AttackInfo));
            // The turret is 24 units from the camp centre, more than the camp's 15 plus its own
            // view radius of 8, which is 23, so the two spheres do not meet; Battery3 stands 2
            // units from it.
            Add<TurretInteraction>(turret, ("damage", 10), ("viewRadius", 8f), ("rotationSpeed", 5f), ("shotTime", 1f), ("boltIcon", Go("Bolt", turret)),
                ("turretTop", top.transform), ("raycastPoint", Go("RaycastPoint", top).transform), ("shotParticle", shot.GetComponent<ParticleSystem>()),
                ("shotSounds", new[] { new AudioClip() }));
            var repeller = Powered("Repeller", 30, -26, typeof(RepellerInteraction));
            Add<RepellerInteraction>(repeller, ("particle", Inactive(Go("Particle", repeller))), ("boltIcon", Go("Bolt", repeller)), ("soundClip", new AudioClip()));
            var teleporter = Powered("BaseTeleporter", 32, -26, typeof(BaseTeleporterInteraction));
            Add<BaseTeleporterInteraction>(teleporter, ("boltIcon", Go("Bolt", teleporter)));
            // The watering machine is built without Powered, so it has no EnergyUser; its
            // requiredEnergy sits on its own script. It is about 2.24 from Battery4, as is the
            // lamp.
            var waterer = At(Usable("WateringMachine", machines, "WateringMachine", typeof(WateringMachineInteraction)), 34, 0, -26);
            Add<WateringMachineInteraction>(waterer, ("wateringRadius", 5f), ("waterParticle", Go("Water", waterer).AddComponent<ParticleSystem>()),
                ("boltIcon", Go("Bolt", waterer)), ("requiredEnergy", 1));
            // The lamp also skips Powered; the Glass child has a MeshRenderer, and the Light child
            // starts inactive.
            var lampPost = At(Usable("Lamp", machines, "Lamp", typeof(LampInteraction)), 36, 0, -26);
            Go("Glass", lampPost, typeof(MeshRenderer));
            Add<LampInteraction>(lampPost, ("requiredEnergy", 1), ("lightOn", new Material()), ("lightOff", new Material()), ("lightOb", Inactive(Go("Light", lampPost, typeof(Light)))));
        }

        /// <summary>Doors and the cave with its way out, the teleport machine, the area and tutorial triggers, a street light.</summary>
        static void Places(GameObject forest)
        {
            // The cave's inside lies far off at (200, 0, 200); entrance and exit each send the
            // player to the other side's anchor.
            var inside = At(Go("CaveInside", forest), 200, 0, 200);
            var outside = At(Go("CaveOutside", forest), -20, 0, 20);
            Add<TeleportInteraction>(At(Usable("CaveEntrance", forest, "Door", typeof(TeleportInteraction)), -20, 0, 22), ("targetPlace", inside.transform),
                ("inside", true), ("isDark", true), ("biomeType", BiomeType.Forest), ("teleportSound", new AudioClip()));
            // Leaving puts the player at CaveOutside (-20, 0, 20), two units from the entrance at
            // z 22.
            Add<TeleportInteraction>(At(Usable("CaveExit", inside, "Door", typeof(TeleportInteraction)), 202, 0, 200), ("targetPlace", outside.transform),
                ("inside", false), ("isDark", false), ("biomeType", BiomeType.Forest), ("teleportSound", new AudioClip()));

            // The machine and its area trigger share (50, 0, 10); the trigger's radius is 5.
            var machine = At(Usable("TeleportMachine", forest, "TeleportMachine", typeof(TeleportMachineInteraction)), 50, 0, 10);
            var teleport = Add<TeleportMachineInteraction>(machine, ("id", 1), ("activeSound", new AudioClip()), ("activeEffect", Inactive(Go("Effect", machine))));
            Set(At(Trigger("TeleportArea", forest, 5, typeof(AreaTrigger)), 50, 0, 10).GetComponent<AreaTrigger>(),
                ("mapMarker", Marker("TeleportMachine", 61, machine.transform, teleport)));

            // The road between the forest and the desert: a door in each biome.
            var desert = Object.FindObjectsOfType<ObjectActivator>()[0].biomes[1].biomeObjects;
            // The desert end is parented under the Desert biome root, not under Forest.
            var desertEnd = At(Go("DesertRoadEnd", desert), 300, 0, -300);
            var forestEnd = At(Go("ForestRoadEnd", forest), 0, 0, -40);
            // Each road door stands two units past the other door's target: DesertRoad at z -42
            // beside ForestRoadEnd at -40, ForestRoad at -302 beside DesertRoadEnd at -300.
            Add<TeleportInteraction>(At(Usable("DesertRoad", forest, "Door", typeof(TeleportInteraction)), 0, 0, -42), ("targetPlace", desertEnd.transform),
                ("biomeType", BiomeType.Desert), ("teleportSound", new AudioClip()));
            Add<TeleportInteraction>(At(Usable("ForestRoad", desert, "Door", typeof(TeleportInteraction)), 300, 0, -302), ("targetPlace", forestEnd.transform),
                ("biomeType", BiomeType.Forest), ("teleportSound", new AudioClip()));
            // The tutorial's radius 3 is set on TutorialTrigger; its SphereCollider keeps its
            // defaults.
            Set(At(Go("MapTutorial", forest, typeof(SphereCollider)), -30, 0, -24).AddComponent<TutorialTrigger>(), ("radius", 3f), ("windowName", "Map"));

            // The mine area trigger has radius 10, and the Mine marker is tied to the trigger's
            // own transform.
            var area = At(Trigger("MineArea", forest, 10, typeof(AreaTrigger)), -30, 0, -30);
            Set(area.GetComponent<AreaTrigger>(), ("mapMarker", Marker("Mine", 62, area.transform)));
            Set(At(Go("JournalTutorial", forest, typeof(SphereCollider)), 6, 0, 12).AddComponent<TutorialTrigger>(), ("radius", 3f), ("windowName", "Journal"));

            // This curve stays at 0 from 0.25 to 0.6, while the LightTag curve is already rising
            // again from 0.5.
            var streetLight = At(Go("StreetLight", forest, typeof(Light)), 8, 3, 0);
            Set(streetLight.AddComponent<LightIndividual>(), ("maxIntensity", 1f),
                ("lightIntensity", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.25f, 0), new Keyframe(0.6f, 0), new Keyframe(0.75f, 1))));
        }

        /// <summary>A spawner with the spawnable enemy kinds (the wheel robot and the walker), and the boss spawner with its boss.</summary>
        static void Enemies(GameObject forest)
        {
            // The spawner names the pool tags Enemy and Walker, the same tags PoolPrefabs
            // registers and Pools pools.
            Set(At(Go("Spawner", forest), -40, 0, 30).AddComponent<Spawner>(), ("patrolRadius", 6f), ("enemies", new[] { "Enemy", "Walker" }));
            // The boss is built here rather than through Enemy: same base components and layer 10,
            // but its own AI, fight and stats, and no Outline.
            var boss = At(Go("Boss", forest, typeof(CapsuleCollider), typeof(MeshRenderer), typeof(Animator), typeof(AudioSource), typeof(NavMeshAgent)), 70, 0, -60);
            boss.layer = 10;
            Set(boss.AddComponent<BossController.BallBossAI>(), ("restPoseCycleTime", 10f), ("restPoseTime", 3f), ("steamSounds", new[] { new AudioClip() }),
                ("unactiveDistance", 30f), ("activeDistance", 20f), ("startAttackDistance", 8f), ("endAttackDistance", 10f));
            var fire = Go("FirePositions", boss);
            Go("Fire1", fire);
            // Fire1 is the only child of FirePositions, and that parent transform is what the
            // fight script gets.
            Set(boss.AddComponent<BossController.BallBossFight>(), ("attackTime", 2f), ("fireAttackParticle", Go("Fire", boss, typeof(ParticleSystem))),
                ("fireAttackPositions", fire.transform), ("headBone", Go("Head", boss).transform), ("gunBone", Go("Gun", boss).transform),
                ("fireSounds", new[] { new AudioClip() }), ("rotationSpeed", 3f));
            Set(boss.AddComponent<BossStats>(), ("maxHealth", 100), ("dropItems", Loot(boss)));
            Set(boss.AddComponent<HitDetector>(), ("normalMaterial", new Material()), ("hitMaterial", new Material()),
                ("hitsSounds", new[] { new AudioClip() }), ("render", boss.GetComponent<MeshRenderer>()), ("colorChangeTime", 0.1f));
            // The boss starts inactive and is handed to the BossSpawner at the same spot, (70, 0,
            // -60).
            boss.SetActive(false);
            // The chase distance 20 matches the boss AI's activeDistance.
            Set(At(Go("BossSpawner", forest), 70, 0, -60).AddComponent<BossController.BossSpawner>(), ("BossID", 1), ("boss", boss),
                ("chaseDistance", 20f), ("reactionDistance", 14f));
        }

        /// <summary>
        /// Eleven pools, 30 objects in all, from Sparks 3 up to DropCrafting 5.
        /// </summary>
        static List<ObjectPooler.Pool> Pools()
        {
            var pools = new List<ObjectPooler.Pool>();
            foreach (var (tag, size) in new[] { ("Sparks", 3), ("CircleDustEffect", 3), ("Poof", 2), ("Gears", 2), ("TimerBar", 3), ("DropCrafting", 5),
                ("DropBubble", 3), ("Enemy", 2), ("Walker", 2), ("EnemyRaid", 3), ("EnemyRaidHeavy", 2) })
                pools.Add(new ObjectPooler.Pool { tag = tag, prefab = StandIn.GetPrefab(tag), size = size });
            return pools;
        }
    }
}
