/*
 * Play-mode tests for the story quests, the journal, notices and object interactions, each
 * starting from a new game. Use sets the player beside an object and holds the left mouse button
 * on it. Talk clicks through the engineer's dialogue and collects each line. Shown samples an
 * object's text every 1/60 s and keeps each distinct reading in order, so a whole sequence of
 * notices can be checked. Holds reads the quest inventory, and Give adds items loaded from
 * Resources.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuestTests : TestGame
    {
        const string Quest = "Canvas/PlayerGUI/Quest";
        const string Journal = "Canvas/PlayerMenu/MainWindow/Journal/";

        /// <summary>Goes up to a world object (the player is set beside it), points at it and clicks it, held for a time.</summary>
        static void Use(string path, float seconds = 0.1f)
        {
            var target = Find(path);
            var at = target.transform.position;
            PlayerController.instance.transform.position = new Vector3(at.x, 0, at.z - 2);
            StandIn.Run(0.5f);
            StandIn.Point(target);
            StandIn.Step();
            // The hold time can be raised, as the filter study below needs 2.5 s.
            Hold("Mouse0", seconds);
        }

        /// <summary>Talks to the engineer and clicks through the dialogue; returns the lines shown.</summary>
        static string Talk()
        {
            Use("Engineer");
            string lines = "";
            // This loop ends only once the dialogue panel closes after its last line.
            while (StandIn.Find("Canvas/Dialogue") != null)
            {
                lines += Label("Canvas/Dialogue/Name") + ": " + Label("Canvas/Dialogue/Sentence") + "\n";
                Click("Canvas/Dialogue/Continue");
            }
            return lines;
        }

        /// <summary>What an object shows over some seconds, each change once, in order.</summary>
        static string Shown(string path, float seconds)
        {
            // Starts with an empty entry so the first reading counts as a change. An absent object
            // reads as empty, so a notice that vanishes and returns with the same text is listed
            // twice, and the empty entries are dropped at the end.
            var seen = new List<string> { "" };
            for (float t = 0; t < seconds; t += 1f / 60f)
            {
                StandIn.Step();
                var go = StandIn.Find(path);
                string now = go == null ? "" : Host.Program.Look(go);
                if (now != seen[seen.Count - 1]) seen.Add(now);
            }
            return string.Join("\n", seen.Where(x => x != ""));
        }

        /// <summary>
        /// Matches quest items by name only.
        /// </summary>
        static bool Holds(string item) => QuestInventory.instance.questItems.Any(i => i.name == item);

        /// <summary>
        /// Loads the item asset from Resources under Items/ by name.
        /// </summary>
        static void Give(string item, int amount) => Inventory.instance.AddItemToInventory(Resources.Load<Item>("Items/" + item), amount);

        [Fact]
        public void TheFirstQuestsCompleteStepByStep()
        {
            PlayNewGame();
            Assert.Contains("Awakening | Talk to the engineer", Look(Quest));

            string lines = Talk();
            Assert.StartsWith("Engineer: You're finally awake.", lines);
            Assert.Contains("Player: Where are we?", lines);
            Assert.True(Holds("Keycard"));
            // Over 4.1 s the keycard notice and then Quest Updated must appear, in that order.
            Assert.Equal("Notification (active) + Keycard\nNotification (active) Quest Updated", Shown("Canvas/Notices/Notification", 4.1f));
            Assert.Contains("Find an old battery", Look(Quest));

            Use("OldBattery");
            Assert.True(Holds("OldBattery"));
            Assert.Contains("Put the battery into the generator", Look(Quest));
            Use("Generator");
            Assert.False(Holds("OldBattery"));
            Assert.Contains("Turn on the generator", Look(Quest));
            Use("Switch");
            Assert.Contains("A Safe Place | Find the abandoned camp", Look(Quest));
            // The completed and new quest notices come one after the other within 8.1 s.
            Assert.Equal("QuestNotification (active) Quest Completed | Awakening\nQuestNotification (active) New Quest | A Safe Place",
                Shown("Canvas/Notices/QuestNotification", 8.1f));
            Use("CampSwitch");
            Assert.Contains("Find a blueprint", Look(Quest));
            Use("Blueprint");
            Assert.Contains("Build it in the camp", Look(Quest));

            Hold("B", 0.1f);
            // B opens building mode, the first building is placed at the screen's centre, and B
            // closes it again.
            PlaceFirstBuilding(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Hold("B", 0.1f);
            Assert.Contains("Report to the engineer", Look(Quest));

            lines = Talk();
            Assert.Contains("Give me the keycard", lines);
            Assert.False(Holds("Keycard"));
            Assert.True(StandIn.Find("Canvas/QuickFade") != null);
            Assert.Contains("Into the Depths | Meet the engineer at the camp", Look(Quest));
        }

        [Fact]
        public void TheLastQuestRepairsTheFilterAndEndsTheStory()
        {
            // The new game starts at quest 3.
            Host.Scenes.StartQuestId = 3;
            PlayNewGame();
            Talk();
            Assert.Contains("Into the Depths | Open the mine gate", Look(Quest));
            Give("IronIngot", 1);
            Use("GateLock");
            Assert.Contains("Repair the oxygen filter", Look(Quest));

            // The filter: studied with the button held, then fed the items it lists.
            Assert.False(Oxygen.instance.hasOxygen(new Vector3(0, -3, 0)));
            Use("MineCampSwitch");
            Assert.False(Find("MineCampSwitch").GetComponent<BaseInteraction>().isActive);
            Give("Scrap", 3);
            Give("Wire", 1);
            // Holding for 2.5 s studies the filter and lists 0/3 scrap and 0/1 wire. Pressing 1
            // and using the filter, then 2 and using it, feeds both items and raises the oxygen
            // level to 1.
            Use("Forest/OxygenFilter", 2.5f);
            Assert.Contains("0/3 | 0/1", Look("Canvas/RepairQuest"));
            Hold("1", 0.1f);
            Use("Forest/OxygenFilter");
            Hold("2", 0.1f);
            Use("Forest/OxygenFilter");
            Assert.Equal(1, Oxygen.instance.currentLevel);
            Assert.True(Oxygen.instance.hasOxygen(new Vector3(0, -3, 0)));
            Use("MineCampSwitch");
            Assert.True(Find("MineCampSwitch").GetComponent<BaseInteraction>().isActive);
            Assert.Contains("Wait for the air to clear", Look(Quest));

            // Runs 40 percent of a day's length before sleeping.
            StandIn.Run(DayNightCycle.instance.dayLength * 0.4f, 4f);
            Use("Bed");
            StandIn.Run(2f);
            Assert.Contains("Defeat the guardian", Look(Quest));

            // The guardian wakes when the player comes near; the spear's hits land on it.
            Give("Spear", 1);
            Hold("1", 0.1f);
            PlayerController.instance.transform.position = new Vector3(70, 0, -50);
            StandIn.Run(1f);
            var boss = Find("Forest/Boss").GetComponent<HitDetector>();
            // Lands up to 20 hits of 20 on the boss, stopping once it deactivates.
            for (int i = 0; i < 20 && boss.gameObject.activeInHierarchy; i++)
            {
                boss.HitCollision(boss.transform.position, 20);
                StandIn.Run(0.3f);
            }
            StandIn.Run(3f);
            Assert.Contains("Take the teleport part", Look(Quest));
            Use("TeleportPart");
            Assert.Contains("Place the teleport part", Look(Quest));
            Use("TeleportSocket");
            Assert.False(Holds("TeleportPart"));
            Assert.Null(QuestManager.instance.currentQuest);
            // Split(' ', 3)[2] drops the object name and the (active) marker that come before the
            // text.
            Assert.Equal("Quest Completed | Into the Depths", Look("Canvas/Notices/QuestNotification").Split(' ', 3)[2]);
        }

        /// <summary>Opens the journal, then the done quest's dialogues; returns what each shows.</summary>
        static (string quests, string dialogues) ReadJournal()
        {
            Hold("J", 0.1f);
            string quests = Look(Journal + "Quests");
            // Opens the first finished quest to list its steps, then opens the dialogues list. The
            // second J closes the journal.
            Click(Find(Journal + "Quests/DoneQuests").transform.GetChild(0).gameObject);
            quests += "\n" + Look(Journal + "Quests/Subquests");
            Click(Journal + "Quests/DialoguesButton");
            string dialogues = Look(Journal + "Dialogues/List");
            Hold("J", 0.1f);
            return (quests, dialogues);
        }

        [Fact]
        public void TheJournalListsQuestsStepsItemsAndDialoguesInTheLanguage()
        {
            PlayNewGame();
            Talk();
            foreach (var step in new[] { "OldBattery", "Generator", "Switch" }) Use(step);

            var (quests, dialogues) = ReadJournal();
            Assert.Equal("Quests (active) A Safe Place | Awakening | A Safe Place | Find the abandoned camp | Keycard\n" +
                "Subquests (active) Talk to the engineer | Find an old battery | Put the battery into the generator | Turn on the generator", quests);
            Assert.StartsWith("List (active) Engineer | You're finally awake. You were lucky to survive the crash. | Player | Where are we? | Engineer", dialogues);

            Hold("Escape", 0.1f);
            Click("Canvas/PauseMenu/PauseGUI/Main/Settings");
            Click("Canvas/PauseMenu/PauseGUI/Settings/VideoMenu");
            // Language index 1 switches the texts to Polish, which the second reading of the
            // journal checks.
            Find("Canvas/PauseMenu/PauseGUI/Settings/Video/Language").GetComponent<TMP_Dropdown>().value = 1;
            Click("Canvas/PauseMenu/PauseGUI/Settings/Back");
            Click("Canvas/PauseMenu/PauseGUI/Main/Resume");
            (quests, dialogues) = ReadJournal();
            Assert.StartsWith("Quests (active) Bezpieczne miejsce | Przebudzenie | Bezpieczne miejsce | Znajdź opuszczony obóz | Karta dostępu\n" +
                "Subquests (active) Porozmawiaj z inżynierem | Znajdź starą baterię", quests);
            Assert.StartsWith("List (active) Inżynier | Wreszcie się obudziłeś.", dialogues);
            Assert.Contains("| Gracz | Gdzie jesteśmy? |", dialogues);
        }

        [Fact]
        public void NoticesQueueShowOnceNameTheAreaAndTheHoveredMarker()
        {
            PlayNewGame();
            Use("Scrap");
            Use("OldBattery");
            // The scrap pickup shows +2 Scrap, followed by the battery notice.
            Assert.Equal("Notification (active) +2 Scrap\nNotification (active) + Old Battery", Shown("Canvas/Notices/Notification", 4f));

            Use("Generator");
            Use("Generator");
            // Two uses of the generator must show the line only once, and it is gone after three
            // seconds.
            Assert.Equal("PlayerSays (active) Nothing interesting...", Shown("Canvas/Notices/PlayerSays", 3f));
            Assert.Null(StandIn.Find("Canvas/Notices/PlayerSays"));

            PlayerController.instance.transform.position = new Vector3(-30, 0, -30);
            StandIn.Step();
            Assert.Equal("AreaNotification (active) New area discovered | Mine", Look("Canvas/Notices/AreaNotification"));

            Hold("M", 0.1f);
            const string Map = "Canvas/PlayerMenu/MainWindow/Map/";
            foreach (var (marker, text) in new[] { ("Mine", "Mine"), ("Camp", "Undiscovered Area") })
            {
                StandIn.PointerEnter(Find(Map + "Content/Markers/" + marker));
                Assert.Equal(text, Label(Map + "Top"));
            }
        }

        [Fact]
        public void TheEndOfThePrologueLoadsItsScene()
        {
            PlayNewGame();
            Use("EndProlog");
            // Using the end-of-prologue object marks the player dead and loads the EndProlog
            // scene.
            Assert.True(PlayerStats.instance.isDead);
            RunUntilScene("EndProlog");
        }

        [Fact]
        public void BooksSignsAndOtherObjectsShowTheirText()
        {
            PlayNewGame();
            // Technology starts at 19, so one book brings it to 20, and the twenty-books
            // achievement is then checked through Steamworks.
            PlayerSkills.instance.technology = 19;
            foreach (var (path, name) in new[] { ("Book", "Book"), ("SeedMaker", "Seed Maker"), ("CanMaker", "Can Maker"), ("Drill", "Drill"),
                ("Refinery", "Refinery"), ("Turret", "Turret"), ("CampSwitch", "Switch"), ("EndProlog", "End of Prologue") })
                Assert.Equal(name, Find(path).GetComponent<Interactable>().GetName());
            Use("Book");
            Assert.Equal(20, PlayerSkills.instance.technology);
            Assert.Equal("20", Label("Canvas/PlayerGUI/Skills/Technology"));
            Assert.Equal("Notification (active) +1 Technology", Look("Canvas/Notices/Notification"));
            // A read book is removed from the Forest.
            Assert.Null(StandIn.Find("Forest/Book"));
            SteamUserStats.GetAchievement("ACH_COLLECT_20_RED_BOOKS", out bool achieved);
            Assert.True(achieved);

            Use("Sign");
            Assert.Equal("Sign", Label("Canvas/Interaction/Label"));
            Use("Rubbish");
            Assert.Equal("Hmmm, Old Crate...", Label("Canvas/Notices/PlayerSays/Text"));
        }
    }
}
