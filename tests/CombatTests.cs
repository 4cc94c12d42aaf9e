/*
 * Plays the game through StandIn and checks fight mode, a spawned enemy's patrol and chase, a boss
 * fight, a camp raid and the achievement thresholds. Each test starts with PlayNewGame, drives the
 * game with held keys, pointer targets and timed runs, and reads the results from singletons such
 * as PlayerController.instance, Inventory.instance and AchievementsStats.instance. The helpers
 * work on that same state. Strike walks the player to a target and swings. PopUps reads the texts
 * under Canvas/PopUps, where hit numbers and "Blocked!" appear. Drops counts pickups, and Stored
 * asks the current platform's API whether an achievement is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CombatTests : TestGame
    {
        /// <summary>
        /// Read through PlayerController.instance on every access rather than cached, so each test
        /// gets the player of the game it started.
        /// </summary>
        static Transform Player => PlayerController.instance.transform;

        /// <summary>
        /// Reads the flag from the platform API rather than from AchievementsStats. A true result
        /// therefore means the unlock was passed on: to Galaxy stats when GameInfoManager.Platform
        /// is GOG, otherwise to Steam user stats.
        /// </summary>
        static bool Stored(Achievement achievement)
        {
            bool achieved = false;
            uint time = 0;
            // The Galaxy call needs the unlock time by ref. Its value is thrown away.
            if (GameInfoManager.Platform == GamePlatform.GOG) Galaxy.Api.GalaxyInstance.Stats().GetAchievement(achievement.ToString(), ref achieved, ref time);
            else Steamworks.SteamUserStats.GetAchievement(achievement.ToString(), out achieved);
            return achieved;
        }

        /// <summary>
        /// The texts are compared whole, so a damage pop-up of 10 must read exactly "10".
        /// </summary>
        static string[] PopUps() => Find("Canvas/PopUps").GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).ToArray();

        /// <summary>
        /// Tests take this count before and after a kill, and a higher count afterwards means loot
        /// was dropped.
        /// </summary>
        static int Drops() => UnityEngine.Object.FindObjectsOfType<TakeItem>().Length;

        /// <summary>Walks up to the target with the pointer on it and, standing there, swings with the left button.</summary>
        static void Strike(GameObject target)
        {
            // Each pass holds one key for 0.05, for at most 200 passes, until the player is within
            // 1.5 of the target. The key follows the larger world offset: d = (3, 0, -1) gives D,
            // and d = (0, 0, -4) gives S. If the cap runs out, the swing still happens and the
            // caller's assertions catch the miss.
            for (int i = 0; i < 200 && (target.transform.position - Player.position).magnitude > 1.5f; i++)
            {
                Vector3 d = target.transform.position - Player.position;
                // Pointed again on every pass because the target may move.
                StandIn.Point(target);
                Hold(Mathf.Abs(d.x) > Mathf.Abs(d.z) ? (d.x > 0 ? "D" : "A") : d.z > 0 ? "W" : "S", 0.05f);
            }
            Hold("Mouse0", 0.05f);
            // Gives the swing time to land and show its pop-up before the caller checks health.
            StandIn.Run(0.8f);
        }

        /// <summary>A left click on a world object: the pointer over its screen point.</summary>
        static void Use(string path)
        {
            StandIn.Point(Find(path));
            Hold("Mouse0", 0.05f);
        }

        static void EnterFightMode(params (string item, int damaged)[] weapons)
        {
            // The third value given to AddItemToInventory is the item's damaged value. The first
            // test depends on a Machete given 1 being gone after a single hit, while a Spear given
            // 100 lasts.
            foreach (var (item, damaged) in weapons) Inventory.instance.AddItemToInventory(Resources.Load<Item>("Items/" + item), 1, damaged);
            Hold("R", 0.1f);
            Assert.True(FightMode.instance.isActive);
        }

        [Fact]
        public void FightModeHitsWearsTheWeaponOutTakesTheNextOneAndTheShieldBlocks()
        {
            PlayNewGame();
            // With an empty inventory, R leaves fight mode off. EnterFightMode first adds weapons
            // and then expects R to turn it on.
            Hold("R", 0.1f);
            Assert.False(FightMode.instance.isActive);

            EnterFightMode(("Machete", 1), ("Spear", 100));
            Assert.True(Find("Player/Shield").activeSelf);
            // Spawned 5 ahead of the player and facing them, so it attacks the raised shield.
            var enemy = ObjectPooler.instance.SpawnPermanent("Enemy", Player.position + Player.forward * 5f, Quaternion.LookRotation(-Player.forward));
            // Runs in 0.5 chunks, at most 40 of them, until a block shows.
            for (int i = 0; i < 40 && !PopUps().Contains("Blocked!"); i++) StandIn.Run(0.5f);
            Assert.Contains("Blocked!", PopUps());
            // Each hit that got through shows "1", so health may drop by at most one per such
            // pop-up: three of them allow 97.
            Assert.True(PlayerStats.instance.currentHealth >= 100 - PopUps().Count(p => p == "1"));

            // 19 puts the coming kill exactly on 20, the ACH_KILL_20 threshold checked below.
            AchievementsStats.instance.DestroyedRobots = 19;
            int drops = Drops();
            Strike(enemy);
            // The Machete's hit shows 10 and leaves the enemy at 30. That hit uses up its damaged
            // value of 1, so the Spear is equipped and the Machete leaves the inventory.
            Assert.Equal(30, enemy.GetComponent<AgentStats>().currentHealth);
            Assert.Contains("10", PopUps());
            Assert.Equal("Spear", EquipItem.instance.currentItem.name);
            Assert.DoesNotContain(Inventory.instance.items, x => x.item.name == "Machete");
            Strike(enemy);
            Strike(enemy);
            // Compared with == because UnityEngine.Object's == treats a destroyed object as null.
            // Assert.Null tests only the reference.
            Assert.True(enemy == null);
            Assert.True(Drops() > drops);
            Assert.Equal(20, AchievementsStats.instance.DestroyedRobots);
            Assert.True(Stored(Achievement.ACH_KILL_20));
            // The Spear is now the only item left, and the two hits wore it below 100.
            Assert.True(Inventory.instance.items.Single().damaged < 100);

            Hold("R", 0.1f);
            Assert.False(FightMode.instance.isActive);
            // Looked up through the player's transform because the Shield is now expected to be
            // inactive. In Unity, Transform.Find also returns inactive children.
            Assert.False(Find("Player").transform.Find("Shield").gameObject.activeSelf);
        }

        [Fact]
        public void SpawnedEnemyPatrolsChasesShootsAndResetsWhenThePlayerLeaves()
        {
            PlayNewGame();
            // The player stands 18 south of the spawner, which is near enough to spawn one enemy.
            var spawner = Find("Forest/Spawner").transform.position;
            Player.position = spawner + new Vector3(0, 0, -18);
            StandIn.Run(1f);
            var enemy = UnityEngine.Object.FindObjectsOfType<WheelAgentAI>().Single();
            // Assert.Equal uses Vector3.Equals, which compares floats exactly, not with the 1e-5
            // tolerance of ==.
            Assert.Equal(spawner, enemy.transform.position);
            // Left alone for 16, the enemy must move off its spawn point without chasing, that is,
            // patrol.
            StandIn.Run(16f);
            Assert.False(enemy.chasePlayer);
            Assert.NotEqual(spawner, enemy.transform.position);

            // 11 from the enemy is close enough to start a chase and an attack.
            Player.position = enemy.transform.position + new Vector3(0, 0, 11);
            StandIn.Run(6f);
            Assert.True(enemy.chasePlayer);
            Assert.True(enemy.attacking);
            Assert.Contains(enemy.gameObject, SpawnerManager.instance.chasingEnemies);
            // No weapon is held in this test, so every pop-up must be a number, and any other text
            // makes int.Parse throw. Health must fall by exactly the sum: hits of 2 and 3 leave
            // 95.
            var hits = PopUps().Select(int.Parse).ToArray();
            Assert.NotEmpty(hits);
            Assert.All(hits, h => Assert.InRange(h, 1, 4));
            Assert.Equal(100 - hits.Sum(), PlayerStats.instance.currentHealth);

            // Moving the player far away must disable the chasing enemy, put it back on its spawn
            // point and clear the chase list.
            Player.position = Vector3.zero;
            StandIn.Run(1f);
            Assert.False(enemy.gameObject.activeSelf);
            Assert.Equal(spawner, enemy.transform.position);
            Assert.Empty(SpawnerManager.instance.chasingEnemies);
        }

        [Fact]
        public void BossFightShowsItsBarAndItsDeathDropsLootSavesItAndEndsTheKillStep()
        {
            PlayNewGame();
            var quests = QuestManager.instance.quests;
            // Marks the first two quests done, makes the third current and completes its first
            // four subquests. SetNewQuest then lands on the kill subquest.
            quests[0].isDone = quests[1].isDone = true;
            QuestManager.instance.currentQuest = quests[2];
            for (int i = 0; i < 4; i++) quests[2].subquests[i].isDone = true;
            QuestCheck.SetNewQuest();
            var kill = QuestManager.instance.CurrentSubquest;
            Assert.IsType<SubquestKill>(kill);
            // Loading a living boss with id 1 must not change the current subquest.
            LoadManager.LoadBossSpawners(new List<BossSpawnerData> { new BossSpawnerData { bossID = 1, isDead = false } });
            Assert.Same(kill, QuestManager.instance.CurrentSubquest);

            // Near the boss at (70, 0, -48), five of running brings up the boss bar and costs the
            // player health.
            Player.position = new Vector3(70, 0, -48);
            StandIn.Run(5f);
            var boss = Find("Forest/Boss");
            Assert.True(Find("Canvas/Boss/BossBar").activeSelf);
            Assert.True(PlayerStats.instance.currentHealth < 100);

            EnterFightMode(("Spear", 100));
            int drops = Drops();
            Strike(boss);
            // One Spear hit leaves 0.85 of the bar, checked to 3 decimals. If every hit takes the
            // same 0.15, six more remove 0.90 and the last of them kills the boss.
            Assert.Equal(0.85f, Find("Canvas/Boss/BossBar/Bar").GetComponent<Image>().fillAmount, 3);
            for (int i = 0; i < 6; i++) Strike(boss);
            Assert.False(boss.activeSelf);
            // StandIn.Find must give null because the bar is gone, not just hidden.
            Assert.Null(StandIn.Find("Canvas/Boss/BossBar"));
            Assert.True(Drops() > drops);
            // The save data must record the boss as dead, and its kill completes the current step,
            // so the quest moves on.
            Assert.True(SaveManager.GetBossSpawnerData().Single().isDead);
            Assert.True(kill.isDone);
            Assert.NotSame(kill, QuestManager.instance.CurrentSubquest);
        }

        [Fact]
        public void CampActivatesRunsItsRaidTimerAndItsRaidIsFoughtByTheTurret()
        {
            PlayNewGame();
            DayNightCycle.instance.day = 2;
            const string Camp = "Forest/Camp/Base/";
            var building = Find("Forest/Camp/Base").GetComponent<BuildingBase>();
            // At (30, 0, -30) the player is inside the camp. Entering it activates the base,
            // stores ACH_FIRST_BASE, shows its map marker and turns on the green light.
            Player.position = new Vector3(30, 0, -30);
            StandIn.Run(1.2f);
            Assert.True(building.isActive);
            Assert.True(Stored(Achievement.ACH_FIRST_BASE));
            Assert.True(Find("Forest/Camp").GetComponent<AreaTriggerBase>().mapMarker.IsActive);
            Assert.True(Find(Camp + "BaseLights/Green").activeSelf);
            EnterFightMode(("Spear", 100)); // the spear in hand adds no time of its own
            float time = building.TimeInsideBase;
            StandIn.Run(2f);
            // While the player is inside, TimeInsideBase grows by the run time, 2 ± 0.1.
            Assert.InRange(building.TimeInsideBase, time + 1.9f, time + 2.1f);
            Hold("R", 0.1f);

            Player.position = Vector3.zero;
            // The first second lets the player leave the camp. Only the time sampled after it must
            // stay exactly the same.
            StandIn.Run(1f);
            time = building.TimeInsideBase;
            StandIn.Run(2f);
            Assert.Equal(time, building.TimeInsideBase);

            // A saved time of 725 puts the camp in its yellow stage: yellow lights and raid
            // indicator on, green off.
            building.Load(new BuildingBaseData { id = 1, timeInsideBase = 725f });
            Player.position = new Vector3(30, 0, -30);
            StandIn.Run(2f);
            Assert.True(Find(Camp + "BaseLights/Yellow").activeSelf);
            Assert.False(Find(Camp + "BaseLights").transform.Find("Green").gameObject.activeSelf);
            Assert.True(Find(Camp + "RaidIndicator/Yellow").activeSelf);
            Use(Camp + "Machines/Repeller");
            Assert.True(building.HasActiveRepeller);

            int robots = AchievementsStats.instance.DestroyedRobots;
            // Runs in steps of 0.05, for at most 200 seconds, until the raid starts. Exactly one
            // raider must then exist.
            for (int i = 0; i < 200 && !building.RaidSpawner.IsSpawning; i++) StandIn.Run(1f, 0.05f);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<RaidAgentAI>());
            StandIn.Run(1f, 0.05f);
            Assert.True(Find(Camp + "BaseLights/Red").activeSelf);
            // Waits at most 120 more for the raid to end. The raider must count as one more
            // destroyed robot, while the player survives and the lights return to green.
            for (int i = 0; i < 120 && building.RaidSpawner.IsSpawning; i++) StandIn.Run(1f, 0.05f);
            Assert.False(building.RaidSpawner.IsSpawning);
            Assert.Equal(robots + 1, AchievementsStats.instance.DestroyedRobots);
            StandIn.Run(1f);
            Assert.True(Find(Camp + "BaseLights/Green").activeSelf);
            Assert.True(PlayerStats.instance.currentHealth > 0);
        }

        [Fact]
        public void EachThresholdSetsItsStoreAchievementUnlessBlocked()
        {
            PlayNewGame();
            var stats = AchievementsStats.instance;
            // Each row gives a stat setter, its threshold and the achievement expected once that
            // threshold is reached.
            var thresholds = new (Action<int> set, int value, Achievement achievement)[]
            {
                (v => stats.CutTrees = v, 20, Achievement.ACH_CUT_20_TREES), (v => stats.CutTrees = v, 50, Achievement.ACH_CUT_50_TREES),
                (v => stats.CutTrees = v, 100, Achievement.ACH_CUT_100_TREES), (v => stats.DugTrees = v, 10, Achievement.ACH_10_DIG),
                (v => stats.DugTreasures = v, 10, Achievement.ACH_FIND_10_TREASURES), (v => stats.CollectedMushrooms = v, 10, Achievement.ACH_COLLECT_10_MUSHROOMS),
                (v => stats.CollectedScrap = v, 50, Achievement.ACH_COLLECT_50_SCRAP), (v => stats.CollectedScrap = v, 100, Achievement.ACH_COLLECT_100_SCRAP),
                (v => stats.CollectedElectroscrap = v, 50, Achievement.ACH_COLLECT_50_ELECTROSCRAP),
                (v => stats.CollectedElectroscrap = v, 100, Achievement.ACH_COLLECT_100_ELECTROSCRAP),
                (v => stats.CollectedHerbs = v, 10, Achievement.ACH_COLLECT_10_HERBS), (v => stats.DestroyedRobots = v, 50, Achievement.ACH_KILL_50),
                (v => stats.DestroyedRobots = v, 100, Achievement.ACH_KILL_100), (v => stats.SurvivedDays = v, 10, Achievement.ACH_SURVIVE_10_DAYS),
                (v => stats.SurvivedDays = v, 20, Achievement.ACH_SURVIVE_20_DAYS), (v => stats.SurvivedDays = v, 40, Achievement.ACH_SURVIVE_40_DAYS),
            };

            // With GAME_EDITOR set to 1, no threshold may store its achievement. The variable
            // belongs to the whole process, so finally clears it even when an assertion fails.
            Environment.SetEnvironmentVariable("GAME_EDITOR", "1");
            try
            {
                foreach (var (set, value, achievement) in thresholds) set(value);
                Assert.DoesNotContain(thresholds, t => Stored(t.achievement));
            }
            finally { Environment.SetEnvironmentVariable("GAME_EDITOR", null); }

            // Each threshold is approached from one below. CutTrees was left at 100 by the blocked
            // pass, so setting 19 lowers it again: ACH_CUT_20_TREES must stay unset at 19 and be
            // set at 20.
            foreach (var (set, value, achievement) in thresholds)
            {
                set(value - 1);
                Assert.False(Stored(achievement));
                set(value);
                // The message names the achievement whose threshold failed.
                Assert.True(Stored(achievement), achievement.ToString());
            }
        }
    }
}
