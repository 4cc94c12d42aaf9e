// Stand-in for the Rewired input library: a small working replacement (the library is not available here). The entry point: players, actions and the user data store, built from the embedded InputConfig.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Set up on first use from the input configuration; saved maps are loaded then if the file exists.
    /// The engine's reset drops everything, so the next use sets it up again.
    /// </summary>
    public static class ReInput
    {
        private static bool initialized;
        private static InputConfigData config;
        private static List<InputAction> actions;
        private static List<Player> playerList;
        private static UserDataStore store;
        private static readonly List<InputMapper> runningMappers = new List<InputMapper>();
        private static readonly HashSet<string> reportedActions = new HashSet<string>();
        private static readonly PlayerHelper playerHelper = new PlayerHelper();
        private static readonly MappingHelper mappingHelper = new MappingHelper();

        public static PlayerHelper players { get { Initialize(); return playerHelper; } }
        public static MappingHelper mapping { get { Initialize(); return mappingHelper; } }
        public static UserDataStore userDataStore { get { Initialize(); return store; } }

        public sealed class PlayerHelper
        {
            internal PlayerHelper() { }

            public Player GetPlayer(int playerId)
            {
                Initialize();
                return playerId >= 0 && playerId < playerList.Count ? playerList[playerId] : null;
            }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper() { }

            public InputAction GetAction(string actionName)
            {
                Initialize();
                return actions.Find(a => a.name == actionName);
            }
        }

        /// <summary>
        /// In this stub the setup runs the first time any member needs it. In Rewired, a Rewired
        /// Input Manager object in the scene sets the players and actions up from its own data.
        /// </summary>
        private static void Initialize()
        {
            if (initialized)
                return;
            initialized = true;

            config = ReadConfig();
            actions = config.actions
                .Select(a => new InputAction(a.id, a.name, (InputActionType)Enum.Parse(typeof(InputActionType), a.type)))
                .ToList();
            playerList = new List<Player>();
            for (int i = 0; i < config.players.Count; i++)
            {
                var player = new Player(i, config.players[i]);
                foreach (MapData mapData in config.keyboardMaps)
                {
                    var map = new ControllerMap(ControllerType.Keyboard, 0,
                        config.categories.IndexOf(mapData.category), mapData.category,
                        config.layouts.IndexOf(mapData.layout), mapData.layout);
                    map.SetBindings(mapData.bindings);
                    player.maps.Add(map);
                }
                playerList.Add(player);
            }

            StandIn.BeforeUpdate -= Tick;
            StandIn.BeforeUpdate += Tick;
            StandIn.OnReset -= Reset;
            StandIn.OnReset += Reset;

            // This stub always creates a file store and loads it during setup. In Rewired, the
            // user data store is a component placed on the Rewired Input Manager, and the property
            // is null when none is attached.
            store = new UserDataStore_File();
            if (File.Exists(UserDataStore_File.FilePath))
                store.Load();
        }

        private static InputConfigData ReadConfig()
        {
            var assembly = typeof(ReInput).Assembly;
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("InputConfig.json"));
            if (resource == null)
                throw new InvalidOperationException("Rewired: the embedded InputConfig.json is missing.");
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
                return JsonConvert.DeserializeObject<InputConfigData>(reader.ReadToEnd());
        }

        private static void Reset()
        {
            foreach (InputMapper mapper in runningMappers)
                mapper.running = false;
            runningMappers.Clear();
            reportedActions.Clear();
            config = null;
            actions = null;
            playerList = null;
            store = null;
            initialized = false;
        }

        /// <summary>Once per frame, before the scripts' Update: running input mappers look at the keys.</summary>
        private static void Tick()
        {
            foreach (InputMapper mapper in runningMappers.ToArray())
                mapper.Poll();
        }

        internal static void AddRunningMapper(InputMapper mapper)
        {
            Initialize();
            if (!runningMappers.Contains(mapper))
                runningMappers.Add(mapper);
        }

        internal static void RemoveRunningMapper(InputMapper mapper)
        {
            runningMappers.Remove(mapper);
        }

        internal static IEnumerable<Player> AllPlayers()
        {
            Initialize();
            return playerList;
        }

        /// <summary>The action of that name; an unknown name is logged once and gives null.</summary>
        internal static InputAction FindAction(string actionName)
        {
            Initialize();
            InputAction action = actions.Find(a => a.name == actionName);
            if (action == null && reportedActions.Add(actionName ?? ""))
                Debug.Log("Rewired: the action \"" + actionName + "\" does not exist.");
            return action;
        }

        internal static InputAction FindAction(int actionId)
        {
            Initialize();
            return actions.Find(a => a.id == actionId);
        }

        internal static List<BindingData> DefaultBindings(string categoryName, string layoutName)
        {
            Initialize();
            MapData data = config.keyboardMaps.Find(m => m.category == categoryName && m.layout == layoutName);
            return data != null ? data.bindings : new List<BindingData>();
        }
    }
}
