using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prefabs the Main scene and the item assets name.</summary>
        static void MainPrefabs()
        {
            ItemPrefabs();
            PoolPrefabs();
            HudPrefabs();
            MenuListPrefabs();
        }

        /// <summary>
        /// Main: the game world, the player and the HUD. Objects wake in the order they are made:
        /// the save registry and the managers first, the quest manager last, after the minimap, the
        /// repair panel and the NPC its first step sets up.
        /// </summary>
        static void MainScene()
        {
            new GameObject("SaveSystemRefContainer", typeof(SaveSystemRefContainer));
            Managers();
            var player = Player();
            var canvas = Hud(player);
            Menus(canvas, player);
            // Updated after the pointer's interaction, so the click that places a building does not also use it.
            Set(new GameObject("BuildingMode").AddComponent<BuildingMode>(), ("groundMask", (LayerMask)LayerMask.GetMask("Ground")),
                ("builtItemsParent", new GameObject("BuiltItems").transform));
            // The save is applied in SaveSystem.Start: after the player's and the HUD's Start have set their
            // starting values, before the world's (the biome sets, the bases) start from the loaded state.
            new GameObject("SaveSystem", typeof(SaveSystem));
            World();
            Quests(canvas);
        }

        /// <summary>The managers the scripts look up by their instance, with their inspector fields.</summary>
        static void Managers()
        {
            new GameObject("GameStarterManager", typeof(GameStarterManager));
            new GameObject("ControlMapsManager", typeof(ControlMapsManager));
            Set(new GameObject("ControllerSettings").AddComponent<ControllerSettings>(), ("useGamepad", Environment.GetEnvironmentVariable("GAME_GAMEPAD") == "1"));
            new GameObject("ActiveManager", typeof(ActiveManager));
            new GameObject("AutoSaveManager", typeof(AutoSaveManager));
            new GameObject("AchievementsStats", typeof(AchievementsStats));
            new GameObject("HelpBoxManager", typeof(HelpBoxManager));
            new GameObject("SpawnerManager", typeof(SpawnerManager));
            new GameObject("VegetationManager", typeof(VegetationManager));
            new GameObject("BossRaidManager", typeof(BossRaidManager));
            new GameObject("ConsoleManager", typeof(ConsoleManager));

            var sun = Go("Sun", null, typeof(Light));
            sun.transform.rotation = Quaternion.Euler(50, -30, 0);
            Set(new GameObject("DayNightCycle").AddComponent<DayNightCycle>(), ("sun", sun));

            var levels = new[] { -2f, -4f, -6f }.Select(h => new Oxygen.OxygenLevel { height = h }).ToArray();
            Set(new GameObject("Oxygen").AddComponent<Oxygen>(), ("oxygenLevels", levels),
                ("highQualityFog", Go("HighQualityFog", null)), ("lowQualityFog", Go("LowQualityFog", null)));

            DifficultyLevelAsset Profile(string name) => Resources.Load<DifficultyLevelAsset>("DifficultyLevels/" + name);
            Set(new GameObject("GameplayProfileManager").AddComponent<GameplayProfileManager>(), ("peaceful", Profile("Peaceful")),
                ("easy", Profile("Easy")), ("normal", Profile("Normal")), ("hard", Profile("Hard")), ("defaultProfile", Profile("Normal")));
            new GameObject("LootManager", typeof(LootManager));
            Set(new GameObject("ObjectPooler").AddComponent<ObjectPooler>(), ("pools", Pools()));
            Set(new GameObject("ConnectionMap").AddComponent<ConnectionMap>(), ("cablePrefab", StandIn.GetPrefab("Cable")));
            Set(new GameObject("CraftingPooler").AddComponent<CraftingPooler>(), ("size", 2));
            new GameObject("BlueprintManager", typeof(BlueprintManager));
            new GameObject("QuestInventory", typeof(QuestInventory));
            new GameObject("DropManager", typeof(DropManager));
            Set(new GameObject("CookingManager").AddComponent<CookingManager>(), ("defaultFood", Resources.Load<Item>("Items/Soup")));
            Set(new GameObject("BuildingGun").AddComponent<BuildingGun>(), ("buildingGun", Resources.Load<Item>("Items/BuildingGun")));
            Set(new GameObject("ItemRadarManager").AddComponent<ItemRadarManager>(), ("layerMask", (LayerMask)LayerMask.GetMask("Interaction")),
                ("radarParticle", Go("RadarParticle", null)));
        }

        /// <summary>A scene object under parent (null for a root).</summary>
        static GameObject Go(string name, GameObject parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject At(GameObject go, float x, float y, float z)
        {
            go.transform.position = new Vector3(x, y, z);
            return go;
        }
    }
}
