/*
 * Registers a named factory for each prefab the main scene and the item assets ask for, plus the
 * helpers that assemble them. Model makes a bare object with a MeshRenderer; Usable turns an
 * object into a layer-12 interactable and loads its InteractableItem; Building adds BuiltItem on
 * top of Usable; Enemy, Shooter, WheelEnemy and RaidEnemy layer up the enemy parts. ItemPrefabs
 * must have registered the five buildings before its last loop calls GetPrefab on them, and
 * PoolPrefabs must have run before Pools reads the same tags. Each factory builds a fresh
 * hierarchy from new objects.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The prefabs the item assets name: held models, weapons, plants, armor meshes, backpack
        /// items, and the buildings with their previews. Registered before any asset loads, since an
        /// asset keeps the prefab it found when first loaded.
        /// </summary>
        static void ItemPrefabs()
        {
            // These three are only a MeshRenderer object under their own name.
            foreach (var name in new[] { "HeldItem", "BuildingGun", "Sprout" }) ModelPrefab(name);
            StandIn.RegisterPrefab("Radar", () => Model("Radar", typeof(ItemRadar)));
            // Each lambda captures its own foreach variable, so Machete and Spear each build under
            // their own name; since C# 5 every foreach iteration gets a fresh variable, and the
            // later loops rely on the same rule.
            foreach (var name in new[] { "Machete", "Spear" })
                StandIn.RegisterPrefab(name, () =>
                {
                    var weapon = Model(name, typeof(BoxCollider), typeof(Rigidbody), typeof(WeaponDetector));
                    // With gravity off, the weapon's Rigidbody does not drop when the prefab is
                    // placed.
                    Set(weapon.GetComponent<Rigidbody>(), ("useGravity", false));
                    return weapon;
                });
            foreach (var name in new[] { "CarrotPlant", "TomatoPlant", "MushroomPlant" })
                StandIn.RegisterPrefab(name, () =>
                {
                    var plant = Model(name);
                    // Each plant keeps a separate Model child with its own MeshRenderer, alongside
                    // the one Model puts on the root.
                    Go("Model", plant, typeof(MeshRenderer));
                    return plant;
                });
            foreach (var name in new[] { "HelmetMesh", "JacketMesh", "TrousersMesh", "BootsMesh" })
                StandIn.RegisterPrefab(name, () => new GameObject(name, typeof(SkinnedMeshRenderer)));
            StandIn.RegisterPrefab("BackpackLamp", () =>
            {
                var lamp = Model("BackpackLamp", typeof(ChangeMaterial), typeof(LampManager));
                Set(lamp.GetComponent<ChangeMaterial>(), ("normalMaterial", new Material()), ("specialMaterial", new Material()));
                // Backpack matches one of the two light tags the LightManager is given in Player.
                Set(lamp.GetComponent<LampManager>(), ("tag", "Backpack"));
                // The Light hangs under Target, and lampRigidbody is Target's body, so the light
                // follows that body rather than the lamp root.
                var target = Go("Target", lamp, typeof(Rigidbody));
                Set(lamp.AddComponent<BackpackLamp>(), ("refreshPositionInventory", Go("InventoryPose", lamp).transform),
                    ("refreshPositionChest", Go("ChestPose", lamp).transform), ("targetObject", target),
                    ("lampRigidbody", target.GetComponent<Rigidbody>()), ("lamp", Go("Light", target, typeof(Light))));
                return lamp;
            });
            StandIn.RegisterPrefab("Pouch", () =>
            {
                var pouch = Model("Pouch", typeof(ChangeMaterial));
                Set(pouch.GetComponent<ChangeMaterial>(), ("normalMaterial", new Material()), ("specialMaterial", new Material()));
                return pouch;
            });
            // Each preview is a bare Model named with the Preview suffix, registered under that
            // same name.
            foreach (var name in new[] { "Workbench", "Chest", "GardenBed", "Furnace", "Campfire" })
                StandIn.RegisterPrefab(name + "Preview", () => Model(name + "Preview"));
            // Building passes the name as the InteractableItem key, so Usable loads
            // InteractableItems/Workbench for the TableInteraction.
            StandIn.RegisterPrefab("Workbench", () => Building("Workbench", "Workbench", typeof(TableInteraction)));
            StandIn.RegisterPrefab("Chest", () =>
            {
                // Only the chest among the buildings gets a CustomItemContainer, next to its
                // Animator and ChestInteraction.
                var chest = Building("Chest", "Chest", typeof(Animator), typeof(CustomItemContainer), typeof(ChestInteraction));
                Set(chest.GetComponent<ChestInteraction>(), ("canSetTag", true), ("openSound", new AudioClip()));
                return chest;
            });
            StandIn.RegisterPrefab("GardenBed", () =>
            {
                var bed = Building("GardenBed", "GardenBed", typeof(FarmInteraction));
                // The empty bucket is loaded from Resources when this factory runs, and the water
                // icon starts inactive.
                Set(bed.GetComponent<FarmInteraction>(), ("growPosition", Go("GrowPosition", bed).transform),
                    ("emptyBucket", Resources.Load<Item>("Items/EmptyBucket")), ("waterIcon", Inactive(Go("WaterIcon", bed))),
                    ("splashSounds", new[] { new AudioClip() }), ("plantSound", new AudioClip()));
                return bed;
            });
            StandIn.RegisterPrefab("Furnace", () =>
            {
                // The furnace needs 1 energy from its EnergyUser; the world places a Battery near
                // it for that.
                var furnace = Building("Furnace", "Furnace", typeof(Animator), typeof(SpriteRenderer), typeof(EnergyUser), typeof(FurnaceInteraction));
                Set(furnace.GetComponent<EnergyUser>(), ("requiredEnergy", 1));
                // The bolt icon stays active while the ready icon starts inactive.
                Set(furnace.GetComponent<FurnaceInteraction>(), ("boltIcon", Go("BoltIcon", furnace)), ("readyIcon", Inactive(Go("ReadyIcon", furnace, typeof(SpriteRenderer)))),
                    ("smokeEffect", Go("Smoke", furnace).AddComponent<ParticleSystem>()));
                return furnace;
            });
            StandIn.RegisterPrefab("Campfire", () =>
            {
                var fire = Building("Campfire", "Campfire", typeof(CookingInteraction));
                // Both icons, the water and the soup are plain children, left active.
                Set(fire.GetComponent<CookingInteraction>(), ("oneIcon", Go("OneIcon", fire)), ("twoIcon", Go("TwoIcon", fire)),
                    ("smokeEffect", Go("Smoke", fire).AddComponent<ParticleSystem>()), ("splashEffect", Go("Splash", fire).AddComponent<ParticleSystem>()),
                    ("water", Go("Water", fire)), ("soup", Go("Soup", fire)), ("splashSounds", new[] { new AudioClip() }));
                return fire;
            });
            // The buildings name their CraftingItem, which names them back: set once both exist.
            foreach (var name in new[] { "Workbench", "Chest", "GardenBed", "Furnace", "Campfire" })
                Set(StandIn.GetPrefab(name).GetComponent<BuiltItem>(), ("craftingItem", Resources.Load<CraftingItem>("CraftingItems/" + name)));
        }

        /// <summary>A model with blank art; registered as a prefab when made outside a builder.</summary>
        static GameObject Model(string name, params Type[] components)
        {
            // Every Model starts with a MeshRenderer; the extra types are added one at a time in
            // the order given.
            var go = new GameObject(name, typeof(MeshRenderer));
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>
        /// Shorthand for a factory that makes a Model with no extra components under the same name.
        /// </summary>
        static void ModelPrefab(string name) => StandIn.RegisterPrefab(name, () => Model(name));

        /// <summary>A placed building: an interactable with its InteractableItem, marked with BuiltItem.</summary>
        static GameObject Building(string name, string item, params Type[] components)
        {
            // With a null parent the building is a scene root; BuiltItem is added after Usable's
            // loop, so it is not given an InteractableItem there.
            var building = Usable(name, null, item, components);
            building.AddComponent<BuiltItem>();
            return building;
        }

        /// <summary>
        /// A world interactable on layer 12 (Interaction): its collider, a blank model with its
        /// outline (off), a sound source, and the scripts, given their InteractableItem.
        /// </summary>
        static GameObject Usable(string name, GameObject parent, string item, params Type[] components)
        {
            var go = Go(name, parent, typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource));
            // Layer 12 is the one the ItemRadarManager's Interaction mask selects in Managers.
            go.layer = 12;
            // The default box is 1 unit high, so centring it 0.5 up makes it rest on the pivot
            // instead of straddling it.
            Set(go.GetComponent<BoxCollider>(), ("center", new Vector3(0, 0.5f, 0)));
            // Set returns the Outline, so the enabled flag is cleared on the component just
            // configured.
            Set(go.AddComponent<Outline>(), ("outlineMaterial", new Material())).enabled = false;
            foreach (var type in components)
            {
                var c = go.AddComponent(type);
                // Only components that are Interactable get the asset, and only when a name is
                // given; Drop passes null, so its TakeItem gets none. A name containing a slash is
                // used as the full Resources path, as with Quests/Npcs/Engineer, while a bare name
                // such as Chest becomes InteractableItems/Chest.
                if (c is Interactable i && item != null)
                    i.interactableItem = Resources.Load<InteractableItem>(item.Contains("/") ? item : "InteractableItems/" + item);
            }
            return go;
        }

        /// <summary>The ObjectPooler's prefabs by pool tag: effects, timer bars, drops and enemies; and the cable.</summary>
        static void PoolPrefabs()
        {
            // The four effect prefabs are bare ParticleSystem objects, pooled under the same names
            // in Pools.
            foreach (var name in new[] { "Sparks", "CircleDustEffect", "Poof", "Gears" })
                StandIn.RegisterPrefab(name, () => new GameObject(name, typeof(ParticleSystem)));
            StandIn.RegisterPrefab("TimerBar", () =>
            {
                var bar = new GameObject("TimerBar");
                // The bar Image is added to a child named Bar, and TimerBar holds that Image.
                Set(bar.AddComponent<TimerBar>(), ("bar", UI("Bar", bar).AddComponent<Image>()));
                return bar;
            });
            StandIn.RegisterPrefab("Cable", () => Model("Cable"));
            // The two drops differ only in the bubble flag.
            StandIn.RegisterPrefab("DropCrafting", () => Drop("DropCrafting", false));
            StandIn.RegisterPrefab("DropBubble", () => Drop("DropBubble", true));
            // Enemy and Walker differ only in the legs; the two raid kinds differ only in health,
            // 30 against 60.
            StandIn.RegisterPrefab("Enemy", () => WheelEnemy("Enemy", false));
            StandIn.RegisterPrefab("Walker", () => WheelEnemy("Walker", true));
            StandIn.RegisterPrefab("EnemyRaid", () => RaidEnemy("EnemyRaid", 30));
            StandIn.RegisterPrefab("EnemyRaidHeavy", () => RaidEnemy("EnemyRaidHeavy", 60));
        }

        /// <summary>A dropped pickup: its TakeItem with its collider on child 0, the sprite below it.</summary>
        static GameObject Drop(string name, bool bubble)
        {
            var drop = new GameObject(name);
            // The pickup lives on an Item child, which carries both Usable's BoxCollider and the
            // SphereCollider passed here; the drop root itself has no components.
            var item = Usable("Item", drop, null, typeof(SphereCollider), typeof(TakeItem));
            Set(item.GetComponent<TakeItem>(), ("getItemName", true), ("itemPackage", new ItemPackage()), ("pickUpSound", new AudioClip()));
            // The sprite sits two levels down, at Item/Graphic/Sprite.
            Go("Sprite", Go("Graphic", item), typeof(SpriteRenderer));
            if (bubble)
            {
                // Only the bubble drop is tagged AutoPickUp and given an Amount text.
                item.tag = "AutoPickUp";
                Go("Amount", item, typeof(TextMeshPro));
            }
            return drop;
        }

        /// <summary>An enemy's loot: an inactive child that drops its items where the enemy dies.</summary>
        static GameObject Loot(GameObject enemy)
        {
            // The loot child is deactivated as soon as it is made, before its generator is added.
            var loot = Inactive(Go("EnemyLoot", enemy));
            // Every enemy and the boss share this table: Scrap and Electroscrap, with a minimum of
            // 1 and a maximum of 3.
            Set(loot.AddComponent<EnemyLootGenerator>(), ("lootItems", new System.Collections.Generic.List<Item>
                { Resources.Load<Item>("Items/Scrap"), Resources.Load<Item>("Items/Electroscrap") }), ("minLootAmount", 1), ("maxLootAmount", 3));
            return loot;
        }

        /// <summary>An enemy that can be hit: layer 10, stats with its loot, hit detector and outline (off).</summary>
        static GameObject Enemy(string name, int health, params Type[] components)
        {
            // Enemies are built as scene roots directly, without Go, since they have no parent.
            var enemy = new GameObject(name, typeof(CapsuleCollider), typeof(MeshRenderer), typeof(Animator), typeof(AudioSource), typeof(NavMeshAgent));
            enemy.layer = 10;
            // AgentStats is handed the loot child, so Loot runs only after the root exists.
            Set(enemy.AddComponent<AgentStats>(), ("maxHealth", health), ("dropItems", Loot(enemy)));
            Set(enemy.AddComponent<HitDetector>(), ("normalMaterial", new Material()), ("hitMaterial", new Material()),
                ("hitsSounds", new[] { new AudioClip() }), ("render", enemy.GetComponent<MeshRenderer>()), ("colorChangeTime", 0.1f));
            Set(enemy.AddComponent<Outline>(), ("outlineMaterial", new Material())).enabled = false;
            // The caller's extra types are added last, after stats, hit detector and outline.
            foreach (var type in components) enemy.AddComponent(type);
            return enemy;
        }

        /// <summary>
        /// Every shooter gets these values: attack starts at 8 and ends at 10, view radius 12,
        /// ignore radius 15. The view mask sets bits 11 and 13, 2048 + 8192 = 10240, and 11 is the
        /// player's layer.
        /// </summary>
        static AgentAI Agent(AgentAI ai, Transform shot) => Set(ai, ("startAttackDistance", 8f), ("endAttackDistance", 10f), ("shotPosition", shot),
            ("viewRadius", 12f), ("ignoreRadius", 15f), ("viewMask", (LayerMask)(1 << 11 | 1 << 13)));

        /// <summary>A shooting enemy: its muzzle with the shot particle and the shot animation event.</summary>
        static GameObject Shooter(string name, int health, Type ai, params Type[] components)
        {
            // The AI type goes first, then WheelAgentFight and EnemyFootstep, then any extra
            // types.
            var types = new System.Collections.Generic.List<Type> { ai, typeof(WheelAgentFight), typeof(EnemyFootstep) };
            types.AddRange(components);
            var enemy = Enemy(name, health, types.ToArray());
            var shot = Go("ShotPosition", enemy);
            shot.transform.localPosition = new Vector3(0, 1, 0.5f);
            // The AI is looked up by the type that was passed, then given the shared distances and
            // the muzzle transform.
            Agent((AgentAI)enemy.GetComponent(ai), shot.transform);
            // The shot particle hangs under the muzzle, and its AttackInfo is marked as an enemy
            // shot.
            var particle = Go("Shot", shot, typeof(ParticleSystem), typeof(AttackInfo));
            Set(particle.GetComponent<AttackInfo>(), ("enemyShot", true));
            // Each shot deals 5 damage, with an attack time of 1.5 and a turn speed of 5.
            Set(enemy.GetComponent<WheelAgentFight>(), ("shotSound", new AudioClip()), ("shotParticle", particle.GetComponent<ParticleSystem>()),
                ("attackTime", 1.5f), ("damage", 5), ("rotationSpeed", 5f));
            Set(enemy.GetComponent<EnemyFootstep>(), ("footsteps", new[] { new AudioClip() }));
            // The shot clip sends ShotEvent at 0.2.
            StandIn.AddAnimationEvent(enemy.GetComponent<Animator>(), "shot", 0.2f, "ShotEvent");
            return enemy;
        }

        /// <summary>The spawner's enemies: a wheel robot; the walker moves on two stepping legs.</summary>
        static GameObject WheelEnemy(string name, bool legs)
        {
            // Both spawner kinds have 40 health; only the walker gets legs.
            var enemy = Shooter(name, 40, typeof(WheelAgentAI));
            if (legs)
            {
                // The local function captures enemy, so both legs hang under the same root, each
                // with its own FootTarget and RestPoint children.
                LegController Leg(string side)
                {
                    var leg = Go(side + "Leg", enemy);
                    return Set(leg.AddComponent<LegController>(), ("footTarget", Go("FootTarget", leg).transform), ("restPoint", Go("RestPoint", leg).transform));
                }
                Set(enemy.AddComponent<WalkerLegController>(), ("leg01", Leg("Left")), ("leg02", Leg("Right")));
            }
            return enemy;
        }

        /// <summary>A raid enemy of the base raids, by pool tag.</summary>
        static GameObject RaidEnemy(string name, int health) => Shooter(name, health, typeof(RaidAgentAI));
    }
}
